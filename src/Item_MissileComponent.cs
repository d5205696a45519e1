/*
 * Fires rows of pooled missiles upward. Fire starts a coroutine that, on each cycle, takes
 * fireCount missiles from the "BallMissile" pool and spreads them across 1.4 units. It then
 * registers them with GameManager and waits fireIntervalTime. Upgrade raises the level, which
 * alternates the fire rate and adds one missile every two levels. OnEnable resets level, count and
 * rate.
 */
using DG.Tweening;
using EZObjectPools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_MissileComponent : MonoBehaviour
{
    //발사간격
    public float firePerSecond = 1.5f;

    //발사 간격 보정용
    private float fireIntervalTime = 0.5f;

    private int damage = 1;

    private void OnEnable()
    {
        level = 1;
        fireCount = 1;
        firePerSecond = 1.5f;
        SetFirePerSecond(firePerSecond);
    }

    public void Fire()
    {
        StartCoroutine("FireMissile");
    }

    public void InActiveInvoke(float time)
    {
    }

    private void InActive()
    {
        StopCoroutine("FireMissile");
        Destroy(this);
    }

    [SerializeField]private int level = 1;
    [SerializeField]private int fireCount = 1;

    public void Upgrade()
    {
        level++;

        if (level % 2 == 1)
        {
            firePerSecond = 1.5f;
        }
        else 
        {
            firePerSecond = 2;
        }

        // Levels 1 and 2 fire one missile, 3 and 4 fire two, 5 and 6 fire three. Odd levels use
        // rate 1.5 and even levels use 2. fireCount first reaches 5 at level 9, which triggers the
        // achievement check below.
        fireCount = ((level-1) / 2) + 1;

        SetFirePerSecond(firePerSecond);

        // Achievement 을 위한 검사 더 빠른 미사일을 위한 fireCount가 5 이상일때
        if (!PlayerInfo.Instance.isAchievementfastMissile && fireCount >= 5)
        {
            PlayerInfo.Instance.SetFastMissile();
            SocialPlatformManager.Instance.CheckSuperDuperFastMisile();

        }
    }

    public void SetFirePerSecond(float FirePerSecond)
    {
        // The rate is floored at 1.5 shots per second, so the interval never exceeds about 0.67 s.
        // Rate 2 gives 0.5 s.
        FirePerSecond = Mathf.Max(1.5f, FirePerSecond);

        this.fireIntervalTime = 1 / FirePerSecond;
    }

    IEnumerator FireMissile()
    {
        //괜히 if넣지않고 바로 가져오면 ObejectPoolManager에서 에러남...
        EZObjectPool ballMissilePool = null;

        if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallMissile"))
        {
            ballMissilePool = ObjectPoolManager.Instance.objectPoolTable["BallMissile"];
        }

        // If the pool is not registered, the loop never runs and nothing fires.
        while (ballMissilePool != null)
        {
            GameObject spawnedMissile;

            float posPlus = 1.4f;
            float firstPosPlus = 0;
            if (fireCount == 1)
            {
                firstPosPlus = 0f;
            }
            else
            {
                // Missiles sit at the centers of fireCount equal slots across 1.4 units. For 2
                // missiles, posPlus is 0.7 and the start is -0.7, so they land at -0.35 and 0.35.
                // For 4 they land at ±0.175 and ±0.525.
                posPlus /= fireCount;
                firstPosPlus = -posPlus * (fireCount * 0.5f);
            }

            for (int i = 0; i < fireCount; i++)
            {
                float posX = 0f;

                if (fireCount != 1)
                {
                    posX = firstPosPlus + (i * posPlus);
                    posX += posPlus * 0.5f;
                }

                // The spawn is raised in proportion to the object's x scale, so a wider bar fires
                // from higher up.
                float posY = 0.2f * transform.localScale.x;

                if (ballMissilePool.TryGetNextObject(transform.position + new Vector3(posX, posY, 0),
                    Quaternion.identity, out spawnedMissile))
                {
                    Ball_Missile missile = spawnedMissile.GetComponent<Ball_Missile>();

                    missile.damage = damage;
                    missile.Fire(Vector3.up, false);

                    GameManager.Instance.AddGameObjectSet(spawnedMissile);
                }
            }

            // fireCount and the interval are read again on each cycle, so an Upgrade during the
            // wait applies to the next volley.
            yield return new WaitForSeconds(fireIntervalTime);
        }
    }
}
