/*
 * Blinks one UI eye: WinkStart shows the closed sprite and plays the optional particle effect,
 * then a coroutine reopens the eye 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterEyeWink : MonoBehaviour
{
    public Image image;

    public Sprite eyeOpen;
    public Sprite eyeClose;

    public ParticleSystem ps;

    public void WinkStart()
    {
        if (ps != null)
        {
            ps.Play();
        }

        image.sprite = eyeClose;
        StartCoroutine(WinkCoroutine());
    }

    IEnumerator WinkCoroutine()
    {
        // Unscaled time, so a pause or slowdown doesn't leave the eye shut.
        yield return new WaitForSecondsRealtime(0.1f);

        image.sprite = eyeOpen;
    }
}
