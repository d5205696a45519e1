/*
 * Pickup banner. SetItemCam maps an item key to a sprite and a caption. Each enable makes the
 * canvas group opaque, waits 1.2 s, fades it to transparent over intervalTime and then destroys
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GetItemCam : MonoBehaviour
{
    public CanvasGroup cg;

    

    public Image myImage;

    public Text myText;

    public Sprite sizeUpSprite;

    public Sprite subBarSprite;

    public Sprite powerBallSprite;

    public Sprite missileSprite;

    public Sprite floorBarSprite;

    public Sprite slowBarSprite;

    /// <summary>
    /// Fade length in seconds. It is 0.6 by default, and SetItemCam sets it to 8.8 for "power" and
    /// 5 for "slow". Nothing resets it, so it holds for the life of this instance.
    /// </summary>
    private float intervalTime = 0.6f;

    public void SetItemCam(string itemName)
    {
        // Keys that match no case leave the sprite, the caption and the fade length as they were.
        // Image and text are each skipped when unassigned.
        switch (itemName)
        {
            case "size":
                if (myImage != null)
                {
                    myImage.sprite = sizeUpSprite;
                }
                if (myText != null)
                {
                    myText.text = "bar size up";
                }
                break;

            case "sub":
                if (myImage != null)
                {
                    myImage.sprite = subBarSprite;
                }
                if (myText != null)
                {
                    myText.text = "sub bar";
                }
                break;

            case "power":
                if (myImage != null)
                {
                    myImage.sprite = powerBallSprite;
                }
                if (myText != null)
                {
                    myText.text = "power ball";
                }

                intervalTime = 8.8f;
                break;

            case "missile":
                if (myImage != null)
                {
                    myImage.sprite = missileSprite;
                }
                if (myText != null)
                {
                    myText.text = "missile";
                }
                break;
            case "floor":
                if (myImage != null)
                {
                    myImage.sprite = floorBarSprite;
                }
                if (myText != null)
                {
                    myText.text = "floor bar";
                }
                break;

            case "slow":
                if (myImage != null)
                {
                    myImage.sprite = slowBarSprite;
                }
                if (myText != null)
                {
                    myText.text = "Slow";
                }
                intervalTime = 5f;
                break;
        }
    }

    private void OnEnable()
    {
        if(cg != null)
        {
            cg.alpha = 1f;
        }
        StartCoroutine(사라져욧());
    }

    IEnumerator 사라져욧()
    {
        // The hold and the fade both run on scaled time, so they stop while Time.timeScale is
        // zero.
        yield return new WaitForSeconds(1.2f);

        float totalTime = 0f;
        // The fade length is read only after the 1.2 s hold, so a SetItemCam call made right after
        // enabling still sets it.
        float interval = intervalTime;
        while (true)
        {
            totalTime += Time.deltaTime;

            // Alpha falls linearly. With an interval of 0.6, it is 0.5 after 0.3 s. The clamp
            // keeps it at 0 once the elapsed time passes the interval.
            float alpha = 1 - (Mathf.Clamp01(totalTime / interval));
            
            cg.alpha = alpha;

            if (totalTime >= interval)
            {
                // Destroyed rather than pooled, so each banner instance shows once.
                Destroy(gameObject);
               break;
            }

            yield return null;
        }
    }

}
