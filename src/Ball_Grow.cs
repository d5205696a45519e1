/*
 * Starts each enable at level 1 and damage 1. Each GrowStrong call adds 3 damage until level 5 (1,
 * 4, 7, 10, 13) and scales the ball by 1.5 up to 4 (1, 1.5, 2.25, 3.375, 4).
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody2D))] 
public class Ball_Grow : Ball
{
    private int level = 1;
    private int levelMax = 5;
    public override void OnEnable()
    {
        base.OnEnable();
        level = 1;
        damage = 1;
    }

    public void GrowStrong()
    {
        if(level < levelMax)
        {
            damage = Mathf.Min(damage + 3, 13);
            level ++;
        }

        if(transform.localScale.z < 4)
        {
            float targetSize = transform.localScale.x * 1.5f;
            if(targetSize >= 4)
                transform.DOScale(4, 0.3f).SetEase(Ease.OutBack);
            else
                transform.DOScale(targetSize, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
