/*
 * Each Pull tweens the title 20 units left. Once the target passes x -380, it also slides the
 * title to local x -1500 on unscaled time. Pulls made while x is below -380 return at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FFTanTitle : MonoBehaviour
{
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = transform as RectTransform;
        
    }

    
    public void Pull()
    {
        if (rectTransform.anchoredPosition3D.x < -380.0f)
        {
            return;
        }
        Vector3 targetPos = rectTransform.anchoredPosition3D;

        targetPos.x -= 20f;

        rectTransform.DOAnchorPos(targetPos, 0.1f).SetEase(Ease.InOutCubic);

        if (targetPos.x < -380)
        {
            transform.DOLocalMoveX(-1500f, 1f).SetUpdate(true).SetEase(Ease.InCubic);
        }

       
    }
}
