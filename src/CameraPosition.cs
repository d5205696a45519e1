/*
 * Animates the orthographic camera size after a block dies and moves the camera so its bottom edge
 * stays at world y = -5. When the half-second tween ends, it deactivates StageManager.nextBlock
 * and moves the next block. It then waits for the frame end and rescales all objects through
 * GameManager. ResizeCamera shrinks the view by SmallerSize in one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraPosition : MonoBehaviour
{
    public float cameraSize = 5f;
    public float posOffsetY = 5f;
    public float firstSize = 5f;

    private float targetSize = 7.5f;

    Camera myCamera;
    public Transform targetTrans;

    private void Awake()
    {
        myCamera = GetComponent<Camera>();
        firstSize = myCamera.orthographicSize;
    }


    public void SetCameraSize()
    {
        // The target scales the cameraSize field, which SizeChange keeps in step with the camera.
        targetSize = cameraSize * GameManager.Instance.BiggerSize;

        StartCoroutine(SizeChange());
    }

    IEnumerator SizeChange()
    {
        float intervalTime = 0.5f;

        float totalTime = 0f;
        cameraSize = myCamera.orthographicSize;
        float startSize = cameraSize;

        var wait = new WaitForFixedUpdate();

        while (true)
        {
            totalTime += Time.fixedDeltaTime;

            float normalizedTime = totalTime / intervalTime;

            // Mathf.Lerp clamps, so overshooting the half second still lands exactly on
            // targetSize.
            cameraSize = Mathf.Lerp(startSize, targetSize, normalizedTime);

            myCamera.orthographicSize = cameraSize;

            // The center y is size - 5, so the bottom edge is always y = -5; size 7.5 centers at
            // 2.5.
            Vector3 newPos = new Vector3(0, cameraSize - 5f, -5);
            transform.position = newPos;

            myCamera.orthographicSize = cameraSize;

            if (totalTime >= intervalTime)
            {
                if (StageManager.Instance.nextBlock != null)
                {
                    StageManager.Instance.nextBlock.InActiveBlock();
                }
                StageManager.Instance.SetNextBlockPosition();
                yield return new WaitForEndOfFrame();
                GameManager.Instance.ResizeAllObject();
                break;
            }
            yield return wait;
        }
    }

    public void ResizeCamera()
    {
        cameraSize = myCamera.orthographicSize;
        cameraSize *= GameManager.Instance.SmallerSize;
        Vector3 newPos = new Vector3(0, cameraSize - 5f, -5);
        myCamera.orthographicSize = cameraSize;
        transform.position = newPos;
    }
}
