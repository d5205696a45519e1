/*
 * A destructible block whose counter drops on each hit and which, at zero, is marked dead rather
 * than removed. Ball hits subtract ball damage plus subtype effects such as proportional smite
 * damage or timed poison and leech ticks; any other collider subtracts 1. BlockDie scores once and
 * starts the camera resize. CameraPosition later calls InActiveBlock, which spawns balls through
 * the BallSpawner on this object, clears attached leech balls and deactivates the block. OnEnable
 * resets state so pooled blocks can be reused.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Rigidbody2D))]
public class Block : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigidbody2D;
    [HideInInspector]
    public Collider2D collider2D;
    [HideInInspector]
    public Transform transform;

    public int blockCount = 1;
    public int blockCountMax = 1;

    Text text;
    bool isDie;

    [HideInInspector]
    public BallSpawner ballSpawner;
    List<GameObject> leechList;

    public SpriteRenderer spriteRenderer;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        // InActiveBlock calls SpawnBall through this reference, so the BallSpawner must sit on the
        // same GameObject.
        ballSpawner = GetComponent<BallSpawner>();

        collider2D = GetComponent<Collider2D>();

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = new Color(1, 0.231f, 0.254f);
        }

        if (collider2D == null)
        {
            // Falls back to a child collider when the root has none.
            collider2D = GetComponentInChildren<Collider2D>();
        }
        rigidbody2D.isKinematic = true;

        text = GetComponentInChildren<Text>();

        leechList = new List<GameObject>();

        if (text != null)
        {
            text.text = "" + blockCount;
        }
    }

    private void OnEnable()
    {
        isDie = false;
        leechList.Clear();

        if (spriteRenderer != null)
            spriteRenderer.color = new Color(0.862f, 0.235f, 0.235f);

        if (text != null)
        {
            text.color = new Color(0.862f, 0.235f, 0.235f);
        }
        // Undoes the trigger set in BlockDie, so balls bounce off again.
        collider2D.isTrigger = false;
    }


    public void SetBlock(int blockCount)
    {
        this.blockCount = blockCount;
        // The max is the base for the damage color in ChanageColor, so both are reset together.
        blockCountMax = this.blockCount;
        if (text != null)
        {
            text.text = "" + blockCount;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Ball ball = col.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            DamageCheck(ball);
        }
        else
        {
            blockCount -= 1;
        }

        // Clamped so the text never shows a negative count; BlockDie itself ignores repeat calls.
        if (blockCount <= 0)
        {
            blockCount = 0;
            BlockDie();
        }

        if (text != null)
        {
            text.text = "" + blockCount;
        }
    }

    void DamageCheck(Ball ball)
    {
        // Base damage comes off first, and the smite share below is computed from what remains.
        blockCount -= ball.damage;

        if (ball is Ball_Poison)
        {
            Ball_Poison ballPoison = ball as Ball_Poison;
            AddDotDamage(ballPoison.poisonDamage, ballPoison.poisonTotalTime, ballPoison.poisonIntervalTime);
        }
        else if (ball is Ball_Leech)
        {
            leechList.Add(ball.gameObject);
            Ball_Leech ballLeech = ball as Ball_Leech;
            AddDotDamage(ballLeech.leechDamage, ballLeech.leechTotalTime, ballLeech.leechIntervalTime);
        }
        else if (ball is Ball_Smite)
        {
            Ball_Smite ballSmite = ball as Ball_Smite;

            // A truncated share of the remaining count, at least 1. Example: 20 left and ball
            // damage 1 gives 19, then 19 * 0.3 = 5.7 truncates to 5, leaving 14. With 2 left, 0.6
            // truncates to 0 and becomes 1.
            int damage = (int)(blockCount * ballSmite.damagePercent);
            damage = (damage == 0) ? 1 : damage;

            blockCount -= damage;

            UIManager.Instance.AddDamage(damage, Color.red);
        }
        else if (ball is Ball_SS)
        {

            UIManager.Instance.AddDamage(ball.damage, Color.red);
        }
        else if (ball is Ball_Grow)
        {

            UIManager.Instance.AddDamage(ball.damage, Color.green);
        }
        else
        {
            UIManager.Instance.AddDamage(ball.damage, Color.yellow);
        }
        HurtEffect();
    }

    void AddDotDamage(int damage, float time, float intervalTime)
    {
        StartCoroutine(DotDamageCoroutine(damage, time, intervalTime));
    }

    IEnumerator DotDamageCoroutine(int damage, float time, float intervalTime)
    {
        // Damage lands at once and again after each interval until the summed interval time
        // reaches the duration. Poison's 10 s and 0.3 s give about 34 ticks of 3. The loop also
        // ends when the block dies, and Unity stops it if the block is deactivated.
        float totalTime = 0;

        var wait = new WaitForSeconds(intervalTime);

        while (true)
        {
            if (totalTime >= time)
            {
                break;
            }

            blockCount -= damage;
            HurtEffect();

            if (blockCount <= 0)
            {
                blockCount = 0;
                BlockDie();
                break;
            }

            if (text != null)
            {
                text.text = "" + blockCount;
            }

            yield return wait;
            totalTime += intervalTime;
        }

        if (text != null)
        {
            text.text = "" + blockCount;
        }

    }

    void BlockDie()
    {
        // The dead flag makes scoring and the camera resize happen once per block life, even if
        // hits and ticks reach zero repeatedly.
        if (isDie == true)
        {
            return;
        }

        // The trigger lets balls pass through the dead block until it is deactivated.
        collider2D.isTrigger = true;
        isDie = true;

        GameManager.Instance.AddScore(1);
        SocialPlatformManager.Instance.CheckScoreAchievement();

        if (GameManager.Instance.cp != null)
        {
            // Starts CameraPosition.SizeChange, which at its end calls InActiveBlock on
            // StageManager.nextBlock.
            GameManager.Instance.cp.SetCameraSize();
        }

        if (GameManager.Instance.slow != null)
        {
            GameManager.Instance.slow.SizeUp();
        }
    }

    public void InActiveBlock()
    {
        GameObject obj;

        //비활성화 이펙트
        if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("DieBlock"))
            if(ObjectPoolManager.Instance.objectPoolTable["DieBlock"].TryGetNextObject(transform.position, transform.rotation, out obj))
            {
                obj.transform.localScale = Vector3.one;
                GameManager.Instance.AddGameObjectSet(obj);
            }

        ParticleManager.Instance.ParticleBurst("BlockBreak", 50, new Vector3(0, -1.05f,0), Quaternion.identity, Vector3.one);

        ballSpawner.SpawnBall();

        for (int i = 0; i < leechList.Count; i++)
        {
            // A leech that has since left this block, and may be back in play, is not removed.
            if (leechList[i].GetComponent<Ball_Leech>().leechBlock != gameObject)
                continue;
            GameManager.Instance.RemoveGameObjectSet(leechList[i]);
            leechList[i].SetActive(false);
        }

        gameObject.SetActive(false);
        
    }

    void HurtEffect()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = new Color(0f, 0f, 0f, 0f);
        }

        StartCoroutine(ChanageColor());
    }

    IEnumerator ChanageColor()
    {
        // Two frames of the invisible color set in HurtEffect make a short flash.
        yield return null;
        yield return null;

        // Fraction of the count already lost, blending red toward orange. Example: max 20 with 5
        // left gives t = 0.75.
        float t = 1 - ((float)blockCount / blockCountMax);

        Color color = Color.Lerp(new Color(1f, 0.231f, 0.254f), new Color(1f, 0.756f, 0.254f), t);

        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }

        if (text != null)
        {
            text.color = color;
        }
    }
}
