/*
 * Pooled floating damage number. SetText writes "-" plus the amount. Each enable resets the
 * position, turns the text yellow, tweens it up 45 units while fading, and then parents it back
 * under the "DamageText" pool and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rectTransform;

    public Text myText;

    private void Awake()
    {
        if(myText == null)
        {
            myText = GetComponent<Text>();
        }

        rectTransform = transform as RectTransform;
    }

    public void SetText(int damage, Color color)
    {
        if(myText != null)
        {
            myText.text = "-" + damage.ToString();
            myText.color = color;

        }
    }

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
        // This overrides any color set by SetText before activation, so SetText's color only
        // survives if it is called after the object is enabled.
        myText.color = Color.yellow;
        StartCoroutine(사라져버려욧());
    }

    IEnumerator 사라져버려욧()
    {
        transform.DOLocalMoveY(45f, 0.7f);

        // The fade targets the color as it stands when the coroutine starts, with alpha 0. It
        // begins 0.2 s in, so it ends at 0.7 s together with the move.
        Color prevColor = myText.color;

        prevColor.a = 0f;
        myText.DOColor(prevColor,0.5f).SetDelay(0.2f);

        yield return new WaitForSeconds(0.7f);

        transform.SetParent(ObjectPoolManager.Instance.objectPoolTable["DamageText"].transform);
        gameObject.SetActive(false);
    }
}
