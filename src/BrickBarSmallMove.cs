/*
 * Small helper bar that, while active, sweeps back and forth across the full screen width. It
 * stays at the screen height it had when the sweep started and registers itself with GameManager
 * on each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrickBarSmallMove : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    Camera mainCamera;

    public float durationTime = 3f;

    private void Awake()
    {
        transform = GetComponent<Transform>();

        mainCamera = Camera.main;
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        GameManager.Instance.AddGameObjectSet(gameObject);
        // Started and stopped by name, so StopCoroutine in OnDisable can find it.
        StartCoroutine("Sweep");
    }
    private void OnDisable()
    {
        transform.localScale = Vector3.one;
        StopCoroutine("Sweep");
    }

    public void InActiveInvoke(float time)
    {
        // Each call schedules its own deactivation, and earlier calls are not cancelled.
        Invoke("InActive", time);
    }

    void InActive()
    {
        gameObject.SetActive(false);
    }

    IEnumerator Sweep()
    {
        float totalTime = 0;
        float intervalTime = durationTime;
        bool toTarget = true;

        // The screen height is fixed here, so after a camera change the bar keeps its screen
        // height even though its world y moves.
        float yOffset = mainCamera.WorldToScreenPoint(transform.position).y;
        var fromScreenPos = new Vector3(0f, yOffset, 0f);
        var targetScreenPos = new Vector3(mainCamera.pixelWidth, yOffset, 0f);

        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();

        while (true)
        {
            totalTime += Time.deltaTime;

            float normalizedTime = Mathf.Clamp01(totalTime / intervalTime);

            Vector2 newScreenPos;

            if (toTarget)
            {
                newScreenPos = Vector3.Lerp(fromScreenPos, targetScreenPos, normalizedTime);
            }
            else
            {
                newScreenPos = Vector3.Lerp(targetScreenPos, fromScreenPos, normalizedTime);
            }

            var worldPos = mainCamera.ScreenToWorldPoint(newScreenPos);
            worldPos.z = 0;

            transform.position = worldPos;

            // One pass takes durationTime: with 3 s it crosses left to right in 3 s and back in
            // the next 3 s.
            if (totalTime >= intervalTime)
            {
                totalTime = 0;
                toTarget = !toTarget;
            }
            yield return null;
        }
    }
}
