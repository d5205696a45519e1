/*
 * Spawns a batch of pooled balls at this object's position each time SpawnBall is called, and by
 * chance some falling pickups; Block.InActiveBlock calls it when a destroyed block is cleared.
 * Each ball's type comes from a weighted roll. Every spawned object is scaled to
 * GameManager.BiggerSize and registered with GameManager, and pickups get an upward impulse. The
 * bar-size pickup gets rarer as the shared brick bar grows. The other pickups appear only on calls
 * where GameManager.stageCount is even, and this method then increments that count.
 */
using UnityEngine;

public class BallSpawner : MonoBehaviour
{
    /// <summary>
    /// Number of pool draws per SpawnBall call; a draw that yields no object is skipped, so fewer
    /// balls can appear.
    /// </summary>
    public int spawnNormalBallCount = 10;
    public GameObject srcItemBar;

    private void Awake()
    {
        
    }

    //1~85 노멀 , 85~90 ball_SS, 90~95 ball_Grow 95 ~100 ball_Smite
    public void SpawnBall()
    {
        // Read once so every ball and pickup from this call gets the same uniform scale.
        float size = GameManager.Instance.BiggerSize;

        for (int i = 0; i < spawnNormalBallCount; i++)
        {
            // Float Random.Range includes both ends, so the roll lies in 1 to 101. Up to 85 gives
            // a normal ball (about 84 percent), above 85 to 90 BallSS, above 90 to 95 BallGrow,
            // and the rest BallSmite (about 6 percent). Example: 87.3 selects BallSS.
            float randNum = Random.Range(1f, 101f);

            GameObject obj = null;
            if (randNum <= 85f)
            {
                if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallNormal"))
                    ObjectPoolManager.Instance.objectPoolTable["BallNormal"].TryGetNextObject(transform.position, Quaternion.identity, out obj);
            }
            else if (randNum <= 90f)
            {
                if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallSS"))
                    ObjectPoolManager.Instance.objectPoolTable["BallSS"].TryGetNextObject(transform.position, Quaternion.identity, out obj);
            }
            else if (randNum <= 95f)
            {
                if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallGrow"))
                    ObjectPoolManager.Instance.objectPoolTable["BallGrow"].TryGetNextObject(transform.position, Quaternion.identity, out obj);
            }
            else
            {
                if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallSmite"))
                    ObjectPoolManager.Instance.objectPoolTable["BallSmite"].TryGetNextObject(transform.position, Quaternion.identity, out obj);
            }

            // A missing pool key or an exhausted pool leaves obj null, and the loop moves on
            // without a retry.
            if (obj == null)
            {
                continue;
            }

            obj.transform.localScale = new Vector3(size, size, size);

            // BallSpawn runs only when the object carries a Ball; both GameManager sets are
            // updated afterwards either way.
            Ball ball = obj.GetComponent<Ball>();
            if (ball != null)
            {
                ball.BallSpawn();
            }
            GameManager.Instance.AddGameObjectSet(obj);
            GameManager.Instance.AddBallSet(ball);
        }

        //아이템바 생성 
        float force = Random.Range(1.5f, 4f);
        // The direction leans mostly upward with a small sideways spread, and it is paired with
        // the force rolled just above.
        Vector2 dir = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0.4f, 0.6f));
        float percent = Random.Range(0f, 100f);
        float percentItemBar = 0f;

        // Drop chance follows the current brick bar width: 3 or more gives 15 percent, 1 to 3
        // gives 40, above 0.6 gives 70, above 0.3 gives 90, and anything smaller always drops.
        // Example: width 0.8 selects 70, so a roll of 55 spawns the pickup and 71 does not.
        if (GameManager.Instance.brickBar.transform.localScale.x >= 3f)
        {
            percentItemBar = 15f;
        }
        else if (GameManager.Instance.brickBar.transform.localScale.x >= 1f)
        {
            percentItemBar = 40f;
        }
        else if (GameManager.Instance.brickBar.transform.localScale.x > 0.6f)
        {
            percentItemBar = 70f;
        }
        else if (GameManager.Instance.brickBar.transform.localScale.x > 0.3f)
        {
            percentItemBar = 90f;
        }
        else
        {
            percentItemBar = 100f;
        }

        if (percent <= percentItemBar)
        {
            GameObject itemObj = null;
            if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemBar"))
                if(ObjectPoolManager.Instance.objectPoolTable["ItemBar"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                {
                    Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                    itemObj.transform.localScale = new Vector3(size, size, size);
                    if (itemRigid != null)
                    {
                        // The impulse is dir.normalized * force * (size - 1): with size 1.5 and
                        // force 2 its length is 1, while at size 1 it is zero and the pickup just
                        // falls.
                        itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                    }
                    GameManager.Instance.AddGameObjectSet(itemObj);
                }
        }

        //아이템 생성
        int itemNum = Random.Range(0, 5);

        // Integer Random.Range excludes its max, so itemNum is 0 to 4. Rerolling a 4 once leaves
        // slow (4) at 1/25 = 4 percent and each other pickup at 6/25 = 24 percent.
        if(itemNum == 4)
        {
            //슬로우는 확률 낮춤
            itemNum = Random.Range(0, 5);
        }

        // The roll happens on every call, but a pickup spawns only when stageCount is even; the
        // count rises by one at the end of each call, so this is every other call.
        if (GameManager.Instance.stageCount % 2 == 0)
        {
            // Fresh force and direction, so this pickup does not share the bar pickup's
            // trajectory.
            force = Random.Range(1.5f, 4f);
            dir = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0.4f, 0.6f));
            GameObject itemObj = null;

            switch (itemNum)
            {
                // Cases map 0 to ItemFloor, 1 to ItemSubBar, 2 to ItemMissile, 3 to ItemNormalUp
                // and 4 to ItemSlow. Each follows the same take, scale, push and register steps as
                // the bar pickup.
                case 0:
                    if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemFloor"))
                    {
                        if (ObjectPoolManager.Instance.objectPoolTable["ItemFloor"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                        {
                            Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                            itemObj.transform.localScale = new Vector3(size, size, size);
                            if (itemRigid != null)
                            {
                                itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                            }
                            GameManager.Instance.AddGameObjectSet(itemObj);
                        }
                    }
                    break;

                case 1:
                    if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemSubBar"))
                        if (ObjectPoolManager.Instance.objectPoolTable["ItemSubBar"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                        {
                            Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                            itemObj.transform.localScale = new Vector3(size, size, size);
                            if (itemRigid != null)
                            {
                                itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                            }
                            GameManager.Instance.AddGameObjectSet(itemObj);
                        }
                    break;

                case 2:
                    if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemMissile"))
                        if (ObjectPoolManager.Instance.objectPoolTable["ItemMissile"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                        {
                            Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                            itemObj.transform.localScale = new Vector3(size, size, size);
                            if (itemRigid != null)
                            {
                                itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                            }
                            GameManager.Instance.AddGameObjectSet(itemObj);
                        }
                    break;

                case 3:
                    if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemNormalUp"))
                        if (ObjectPoolManager.Instance.objectPoolTable["ItemNormalUp"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                        {
                            Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                            itemObj.transform.localScale = new Vector3(size, size, size);
                            if (itemRigid != null)
                            {
                                itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                            }
                            GameManager.Instance.AddGameObjectSet(itemObj);
                        }
                    break;

                case 4:
                    if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemSlow"))
                        if (ObjectPoolManager.Instance.objectPoolTable["ItemSlow"].TryGetNextObject(transform.position, Quaternion.identity, out itemObj))
                        {
                            Rigidbody2D itemRigid = itemObj.GetComponent<Rigidbody2D>();

                            itemObj.transform.localScale = new Vector3(size, size, size);
                            if (itemRigid != null)
                            {
                                itemRigid.AddForce(dir.normalized * force * (size - 1), ForceMode2D.Impulse);
                            }
                            GameManager.Instance.AddGameObjectSet(itemObj);
                        }
                    break;
            }

        }

        // Incremented after the parity check, so the next call sees the opposite parity.
        GameManager.Instance.stageCount += 1;
    }
}
