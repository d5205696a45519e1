/*
 * Deactivates on its first collision, after the base collision logic has run, and bursts 8
 * explosion particles at edge when it hits a block. Its launches skip the slow factor and
 * GameManager registration, and it keeps its own sprite colour when enabled.
 */
using UnityEngine;
using DG.Tweening;

public class Ball_Missile : Ball
{
    public Transform edge;

    public override void OnCollisionEnter2D(Collision2D col)
    {
        base.OnCollisionEnter2D(col);
        if(col.gameObject.CompareTag("block"))
        {
            if(edge != null)
                ParticleManager.Instance.ParticleBurst("MissileExplosion", 8, edge.position, Quaternion.Euler(0,0,180), Vector3.one);
        }
        gameObject.SetActive(false);
    }

    public override void Fire(bool isIgnoreFire = false)
    {
        if(!isIgnoreFire && isFire ) return;
        isFire = true;
        Vector2 dir = new Vector2(Random.Range(-1f, 1f), Random.Range(0.1f, 1f));
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(dir.normalized * moveSpeed, ForceMode2D.Impulse);
    }

    public override void Fire(Vector3 dir, bool isIgnoreFire = false)
    {
        if(!isIgnoreFire && isFire ) return;
        isFire = true;
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(dir * moveSpeed, ForceMode2D.Impulse);
    }
    /// <summary>
    /// The empty override stops the base OnEnable from turning the sprite white.
    /// </summary>
    protected override void ColorReset()
    {
        //아무것도 하지 않는다!
    }
}
