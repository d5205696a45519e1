/*
 * Normal ball that adds itself to GameManager's normal ball set each time it is fired. It can
 * switch to a power-up state that doubles its damage, tints its sprite and plays a child particle
 * effect. Fire applies the power-up while GameManager.isItemPowerUP is set, and OnEnable returns
 * it to base damage for pooled reuse.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class Ball_Normal : Ball
{
    ParticleSystem ps;
    public bool isPowerUp;

    public SpriteRenderer spriteRenderer;

    public override void Awake()
    {
        base.Awake();

        // Cached once and may be null, so every use checks it.
        ps = GetComponentInChildren<ParticleSystem>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        this.isPowerUp = false;
        damage = 1;


        if (ps != null)
            ps.Stop();
    }

    public override void Fire(bool isIgnoreFire = false)
    {
        base.Fire(isIgnoreFire);

        GameManager.Instance.AddNormalBallSet(this);

        if (GameManager.Instance.isItemPowerUP)
        {
            PowerUp();
        }
    }
    public override void Fire(Vector3 dir, bool isIgnoreFire = false)
    {
        base.Fire(dir, isIgnoreFire);

        GameManager.Instance.AddNormalBallSet(this);

        if (GameManager.Instance.isItemPowerUP)
        {
            PowerUp();
        }
    }

    public void PowerUp()
    {
        if (ps != null)
            ps.Play();

        if (spriteRenderer != null)
            spriteRenderer.color = new Color(1, 1, 0.47f, 1);

        damage = 2;
        isPowerUp = true;
    }

    public void PowerDown()
    {
        if (ps != null)
            ps.Stop();

        if (spriteRenderer != null)
            spriteRenderer.color = Color.white;

        damage = 1;
        isPowerUp = false;
    }

}
