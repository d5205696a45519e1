/*
 * Runs one reusable ball from enable to disable. OnEnable resets its physics, colour, scale and
 * height history and starts two polling coroutines. Fire launches it with gravity off and
 * registers it with GameManager. The collision callbacks play sounds, re-launch a ball stuck
 * bouncing at one height and push out one pressed against something. A fired ball that slows below
 * speed 1 fades and deactivates, and one shrunk below scale 0.2 is removed and deactivated.
 * Subclasses override the virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody2D))] 
public class Ball : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited properties; both are cached in Awake, so nothing may use them before
    /// Awake runs.
    /// </summary>
    [HideInInspector]
    public new Transform transform;
    [HideInInspector]
    public new Rigidbody2D rigidbody2D;
    public Collider2D collider2D;
    public float moveSpeed = 5f;
    public int damage = 1;

    /// <summary>
    /// Set by Fire and cleared in OnEnable; it blocks a second launch and gates the slow-stop
    /// check.
    /// </summary>
    protected bool isFire = false;
    public bool isSlow = false;

    //Collision
    protected float collisionTotalTime = 0f;
    protected float collisionIntervalTime = 0.3f;

    //방향 설정
    public List<float> heightSave = new List<float>();

    /// <summary>
    /// Scales velocity and gravity by a quarter; UnSlow multiplies both by 4, so a pair with
    /// nothing between restores speed, e.g. 8 to 2 to 8.
    /// </summary>
    public void Slow()
    {
        rigidbody2D.velocity *= 0.25f;
        isSlow = true;
        rigidbody2D.gravityScale *= 0.25f;
    }

    public void UnSlow()
    {
        rigidbody2D.velocity *= 4f;
        isSlow = false;
        rigidbody2D.gravityScale *= 4f;
    }

    private SpriteRenderer spriteRenderer;

    public virtual void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        heightSave = new List<float>();
    }

    /// <summary>
    /// Clears state left from an earlier activation, and restarts the coroutines that OnDisable
    /// stopped.
    /// </summary>
    public virtual void OnEnable()
    {
        rigidbody2D.gravityScale = 0.4f;
        rigidbody2D.angularVelocity = 0f;
        isFire = false;
        if(collider2D != null)
            collider2D.isTrigger = false;
        heightSave.Clear();
        transform.localScale = Vector3.one;
        ColorReset();
        StartCoroutine(CheckSize());
        StartCoroutine(SlowToInActive());
    }

    protected virtual void ColorReset()
    {
        if(spriteRenderer != null)
            spriteRenderer.color = Color.white;
    }

    private void OnDisable()
    {
        GameManager.Instance.RemoveBallSet(this);
        StopAllCoroutines();
    }

    //완전히 멈추면 2초 뒤에 InActive
    private IEnumerator SlowToInActive()
    {
        var wait = new WaitForSeconds(1);

        while(true)
        {
            if(isFire && rigidbody2D)
            {
                if(rigidbody2D.velocity.magnitude < 1)
                {
                    if(spriteRenderer != null)
                        spriteRenderer.DOColor(new Color(1,1,1,0), 1f);
                    break;
                }
            }
            yield return wait;
        }
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }

    public virtual void Fire(bool isIgnoreFire = false)
    {
        if(!isIgnoreFire && isFire ) return;
        isFire = true;
        // y is at least 0.1 before normalising, so every launch has an upward part; with moveSpeed
        // 5 a slowed ball gets an impulse of 1.25.
        Vector2 dir = new Vector2(Random.Range(-1f, 1f), Random.Range(0.1f, 1f));
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(dir.normalized * moveSpeed * (isSlow ? 0.25f : 1f), ForceMode2D.Impulse);
        GameManager.Instance.AddBallSet(this);
    }

    public virtual void Fire(Vector3 dir, bool isIgnoreFire = false)
    {
        if(!isIgnoreFire && isFire ) return;
        isFire = true;
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        // dir is not normalised here, so its length also scales the impulse.
        rigidbody2D.AddForce(dir * moveSpeed * (isSlow ? 0.25f : 1f), ForceMode2D.Impulse);
        GameManager.Instance.AddBallSet(this);
    }

    public void BallSpawn()
    {
        // Random pop of strength 1.5 to 4, mostly upward, on whatever gravity scale is current.
        Vector2 dir = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0.4f, 0.6f));
        if(rigidbody2D != null)
            rigidbody2D.AddForce(dir.normalized * Random.Range(1.5f,4f), ForceMode2D.Impulse);
    }

    public virtual void OnCollisionEnter2D(Collision2D col)
    {
        // Restarting the contact timer makes the anti-stick push count only contact since this
        // hit.
        collisionTotalTime = 0;
        if(col.gameObject.CompareTag("block"))
            CollisionBlockSound();
        else if(!col.gameObject.CompareTag("TopWall"))
        {
            // Keeps the last 7 hit heights; when all 6 neighbouring gaps are at most 0.2, e.g.
            // 1.0, 1.1, 1.05, 1.2, 1.15, 1.0, 1.1, the ball re-launches randomly past the isFire
            // guard.
            heightSave.Add(transform.position.y);
            if(heightSave.Count > 7)
            {
                heightSave.Remove(heightSave[0]);
                bool overlap = true;
                for(int i=1;i< heightSave.Count;i++)
                {
                    int preI = i-1;
                    if(Mathf.Abs(heightSave[i] - heightSave[preI]) > 0.2f)
                        overlap = false;
                }
                if(overlap)
                    Fire(true);
            }
        }
    }

    protected virtual void CollisionBlockSound()
    {
        AudioManager.Instance.PlaySFX("ball");
    }

    protected virtual void CollisionBarSound()
    {
        AudioManager.Instance.PlaySFX("ball");
    }

    public virtual void OnCollisionStay2D(Collision2D col)//고착방지
    {
        // With a 0.02 s fixed step, 15 stay callbacks reach 0.3 s and apply a unit impulse away
        // from the other object's origin.
        collisionTotalTime += Time.fixedDeltaTime;
        if(collisionTotalTime >= collisionIntervalTime)
        {
            Vector3 nextVec = transform.position - col.transform.position;
            collisionTotalTime = 0;
            rigidbody2D.AddForce(nextVec.normalized, ForceMode2D.Impulse);
        }
    }
    private IEnumerator CheckSize()//크기 작아지면 반환
    {
        var wait = new WaitForSeconds(Random.Range(0.5f,0.7f));

        while(true)
        {
            if(transform.localScale.x < 0.2f)
            {
                GameManager.Instance.RemoveGameObjectSet(this.gameObject);
                gameObject.SetActive(false);
            }
            yield return wait;
        }
    }

    public virtual void ReSizeOne()//기본 사이즈로
    {
        if(transform.localScale.x < 1f)
            transform.DOScale(1, 0.4f);
    }
}
