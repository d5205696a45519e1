/*
 * Smite ball: Block uses damagePercent for extra proportional damage. When it hits a block-tagged
 * object it bursts particles and deactivates itself, and its block sound is a bomb.
 */
using UnityEngine;


public class Ball_Smite : Ball
{
    [Range(0f, 1f)]
    public float damagePercent = 0.3f;

    public override void OnCollisionEnter2D(Collision2D col)
    {
        base.OnCollisionEnter2D(col);

        if (col.gameObject.CompareTag("block"))
        {
            ParticleManager.Instance.ParticleBurst("Smite", 15, transform.position, Quaternion.identity, Vector3.one);
            gameObject.SetActive(false);
        }
    }

    protected override void CollisionBlockSound()
    {
        AudioManager.Instance.PlaySFX("bomb");
    }
}
