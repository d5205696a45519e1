/*
 * A slowing field. Balls and items entering its trigger are slowed and restored on exit. Balls are
 * also kept in a set, so disabling the field restores any that are still inside. Each enable
 * resets the scale to one and clears the set. SizeUp tweens the scale to GameManager.BiggerSize.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Item_SlowComponent : MonoBehaviour
{
    HashSet<Ball> ballSet;

    private void Awake()
    {
        ballSet = new HashSet<Ball>();
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        ballSet.Clear();
    }

    private void OnDisable()
    {
        foreach (var item in ballSet)
        {
            if (item != null)
            {
                item.UnSlow();
            }
        }

        // Only destroyed entries are dropped here. Live balls stay in the set until the next
        // OnEnable clears it.
        ballSet.RemoveWhere(item => item == null);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Ball ball = col.GetComponentInParent<Ball>();

        if (ball != null)
        {
            ball.Slow();
            ballSet.Add(ball);
        }

        Item item = col.GetComponentInParent<Item>();

        if (item != null)
        {
            item.Slow();
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        Ball ball = col.GetComponentInParent<Ball>();

        if (ball != null)
        {
            ball.UnSlow();
            ballSet.Remove(ball);
        }

        Item item = col.GetComponentInParent<Item>();

        if (item != null)
        {
            item.UnSlow();
        }
    }

    public void SizeUp()
    {
        transform.DOScale(GameManager.Instance.BiggerSize, 0.5f);
    }
}
