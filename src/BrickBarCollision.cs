/*
 * Resolves contacts with the brick bar. Pickups are stopped, turned into triggers, applied and
 * deactivated. Balls that hit from above are relaunched at an angle set by where they struck. Bar
 * width, missile, floor, sub bar, power and slow effects go through GameManager, a component on
 * the shared brick bar or the object pool, each with a UIManager notice.
 */
using UnityEngine;

using DG.Tweening;

public class BrickBarCollision : MonoBehaviour
{
    public bool isSmallBar;
    private void OnCollisionEnter2D(Collision2D col)
    {
        Item item = col.gameObject.GetComponent<Item>();

        if (item == null)
        {
            // Pickups whose collider sits on a child are found through the parent.
            item = col.gameObject.GetComponentInParent<Item>();
        }

        if (item != null)
        {
            col.rigidbody.velocity = Vector2.zero;
            col.collider.isTrigger = true;

            AudioManager.Instance.PlaySFX("getItem");

            if (item is Item_Itembar)
            {
                Transform barTrans = GameManager.Instance.brickBar.transform;

                var size = barTrans.localScale;
                // The growth factor shrinks as the shared bar widens: width 1 or more multiplies
                // by BiggerSize * 1.2, from 0.624 by 1.4, from 0.38 by 1.6, and below that by 2.
                // Example: width 0.5 with BiggerSize 1 tweens to 0.8 over 0.6 s.
                if (size.x >= 1f)
                {
                    size *= GameManager.Instance.BiggerSize * 1.2f;
                }
                else if (size.x >= 0.624)
                {
                    size *= GameManager.Instance.BiggerSize * 1.4f;
                }
                else if (size.x >= 0.38)
                {
                    size *= GameManager.Instance.BiggerSize * 1.6f;
                }
                else
                {
                    size *= GameManager.Instance.BiggerSize * 2f;
                }
                barTrans.DOScale(size, 0.6f);

                UIManager.Instance.AddItemCam("size");
            }
            else if (item is Item_Missile)
            {
                GameObject brickBarObj = GameManager.Instance.brickBar;

                Item_MissileComponent itemMissile = brickBarObj.GetComponent<Item_MissileComponent>();

                // The first missile pickup adds the component and fires it, and later pickups
                // upgrade that component.
                if (itemMissile == null)
                {
                    brickBarObj.AddComponent<Item_MissileComponent>().Fire();
                }
                else
                {
                    itemMissile.Upgrade();
                }

                UIManager.Instance.AddItemCam("missile");
            }
            else if (item is Item_Floor)
            {
                GameManager.Instance.ItemFloorActive();
                UIManager.Instance.AddItemCam("floor");
            }
            else if (item is Item_SubBar)
            {
                if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BrickSmallBar"))
                    if (ObjectPoolManager.Instance.objectPoolTable["BrickSmallBar"].TryGetNextObject(new Vector3(-2.15f, -1.5f, 0f), Quaternion.identity, out GameObject obj))
                    {
                        obj.transform.localScale = Vector3.one;
                    }
                UIManager.Instance.AddItemCam("sub");
            }
            else if (item is Item_NormalUp)
            {
                GameManager.Instance.ItemNormalUpgrade();
                UIManager.Instance.AddItemCam("power");
            }
            else if (item is Item_Slow)
            {
                GameManager.Instance.ItemSlowOn();
                UIManager.Instance.AddItemCam("slow");
            }

            col.gameObject.SetActive(false);
        }
        else
        {
            // Anything whose center is below the bar's center gets no relaunch.
            if (transform.position.y > col.transform.position.y)
            {
                return;
            }

            Vector3 dir = col.transform.position - transform.position;
            dir.Normalize();
            // Halving x after normalizing steepens the launch. Example: an offset of (0.8, 0.6)
            // becomes (0.4, 0.6), then about (0.55, 0.83).
            dir.x /= 2;
            dir.Normalize();

            col.rigidbody.velocity = Vector3.zero;

            Ball ball = col.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                // Fire is virtual: a Ball_Normal re-registers itself and takes the power-up.
                ball.Fire(dir, true);

                ball.ReSizeOne();
            }

            if (ball is Ball_Grow)
            {
                (ball as Ball_Grow).GrowStrong();
            }

            GameManager.Instance.AddGameObjectSet(col.gameObject);

        }
    }
}
