/*
 * Base for falling pickups. It caches its 2D body and collider, searching the children when the
 * root has no collider. Each enable makes the collider solid and sets gravity to 0.4. Contact with
 * a "brickbar"-tagged object turns the collider into a trigger.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [HideInInspector]
    public Collider2D collider2D;

    [HideInInspector]
    public Rigidbody2D rigidbody2D;

    public virtual void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();

        collider2D = GetComponent<Collider2D>();

        if (collider2D == null)
        {
            collider2D = GetComponentInChildren<Collider2D>();
        }
    }

    public virtual void OnEnable()
    {
        if (collider2D != null)
        {
            collider2D.isTrigger = false;
        }

        rigidbody2D.gravityScale = 0.4f;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        //Collider가 트리거되는 조건 brickbar는 Tag되어있는 친구들임. 바 종류임.
        if (col.gameObject.CompareTag("brickbar"))
        {
            collider2D.isTrigger = true;
        }
    }
    
    /// <summary>
    /// The factor 0.4 here and the 2.5 in UnSlow cancel out (0.4 × 2.5 = 1), so a matched pair of
    /// calls restores velocity and gravity.
    /// </summary>
    public void Slow()
    {
        rigidbody2D.velocity *= 0.4f; 
        rigidbody2D.gravityScale *= 0.4f;
    }

    public void UnSlow()
    {
        rigidbody2D.velocity *= 2.5f;
        rigidbody2D.gravityScale *= 2.5f;
    }
}
