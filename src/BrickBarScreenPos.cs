/*
 * Holds this object at the screen height it had at Start. Whenever the camera size changes, its
 * world y is recomputed from that stored screen position.
 */
using UnityEngine;

public class BrickBarScreenPos : MonoBehaviour
{
    public CameraPosition cp;
    float prevSize;

    Camera mainCamera;

    [HideInInspector]
    public Transform transform;
    Vector2 screenPos;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Start()
    {
        if (cp != null)
        {
            prevSize = cp.cameraSize;
        }
        mainCamera = Camera.main;

        if (mainCamera != null)
        {
            // Only the y of this stored point is applied later.
            screenPos = mainCamera.WorldToScreenPoint(transform.position);
        }
    }
    private void LateUpdate()
    {
        if (cp != null)
        {
            if (prevSize != cp.cameraSize)
            {
                var pos = transform.position;
                pos.y = mainCamera.ScreenToWorldPoint(screenPos).y;
                transform.position = pos;
            }

            prevSize = cp.cameraSize;
        }
    }
}
