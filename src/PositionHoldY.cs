/*
 * Pins the object to one screen point. On enable it takes its position with y set to posY and
 * converts that to screen space once. Every frame it converts back to world space at z 0, so the
 * object follows camera moves and zooms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PositionHoldY : MonoBehaviour
{
    public float posY = -2.7f;

    private Camera mainCamera;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void OnEnable()
    {
        StartCoroutine(HoldY());
    }

    IEnumerator HoldY()
    {
        Vector3 pos = transform.position;
        pos.y = posY;
        var myScreenPos = mainCamera.WorldToScreenPoint(pos);

        while (true)
        {
            Vector3 worldPos = mainCamera.ScreenToWorldPoint(myScreenPos);
            worldPos.z = 0;
            transform.position = worldPos;
            yield return null;
        }
    }
}
