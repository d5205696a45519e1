/*
 * Moves the brick bar horizontally toward the touch point and keeps it on screen. It re-anchors
 * the bar's height when the camera size changes and reports the bar-size achievement once.
 */
using DG.Tweening;
using UnityEngine;

public class BrickBarPosition : MonoBehaviour
{
    public CameraPosition cp;
    float prevSize;

    Camera mainCamera;

    public TouchPad touchPad;

    [HideInInspector]
    public Transform transform;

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
    }

    void FixedUpdate()
    {
        // A zero WorldTouchPoint counts as no touch.
        if (touchPad != null && touchPad.WorldTouchPoint != Vector3.zero)
        {
            Vector3 brickBarPos = transform.position;
            Vector3 touchPos = touchPad.WorldTouchPoint;
            touchPos.y = brickBarPos.y;
            touchPos.z = 0;

            // Closes a fixed share of the gap each physics step: with a 0.02 s step, 0.6 of the
            // remaining distance.
            transform.position = Vector3.Lerp(brickBarPos, touchPos, Time.fixedDeltaTime * 30f);
        }
    }

    private void LateUpdate()
    {
        if (cp != null)
        {
            // CameraPosition changes cameraSize during its resize tween, and each change puts the
            // bar at 16 percent of the screen height from the bottom.
            if (prevSize != cp.cameraSize)
            {
                var pos = transform.position;
                pos.y = mainCamera.ScreenToWorldPoint(new Vector3(0f, mainCamera.pixelHeight * 0.16f, 0)).y;
                transform.position = pos;
            }

            prevSize = cp.cameraSize;
        }

        //브릭바 화면 밖으로 못 나가게 고정시키기
        Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);

        var worldPos = transform.position;

        if (screenPos.x < 0f)
        {
            worldPos.x = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
            
        }
        else if (screenPos.x > Camera.main.pixelWidth)
        {
            worldPos.x = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0f, 0f)).x;
        }

        transform.position = worldPos;
    }

    void Update()
    {
        if (!PlayerInfo.Instance.isAchievementBarSize)
        {
            // Checked every frame until PlayerInfo records the achievement.
            if (transform.localScale.x > 4f)
            {
                PlayerInfo.Instance.SetBarSize();
                SocialPlatformManager.Instance.CheckSuperDuperBarSize();
            }
        }
    }

    public void SizeUp()
    {
        var size = transform.localScale;
        // The target is taken from the current scale, so a call during a running tween grows from
        // the partly scaled value.
        size *= 1.3f;
        transform.DOScale(size, 0.5f);
    }
}
