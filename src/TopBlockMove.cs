/*
 * Places a horizontal wall at the top or bottom screen edge, centered horizontally. On every
 * LateUpdate it repositions the wall and sizes its box collider from CameraPosition.cameraSize and
 * GameManager.BiggerSize, whether or not the size changed.
 */
using UnityEngine;

public class TopBlockMove : MonoBehaviour
{
    public CameraPosition cp;

    private float prevSize;
    public bool isTop = false;
    private Camera mainCamera;

    [HideInInspector]
    public BoxCollider2D collider2D;
    [HideInInspector]
    public Transform transform;


    private void Awake()
    {
        collider2D = GetComponent<BoxCollider2D>();
        transform = GetComponent<Transform>();
    }

    private void Start()
    {
        if (cp != null)
        {
            prevSize = cp.cameraSize;
        }
    
        mainCamera = Camera.main;
    }
    
    void LateUpdate()
    {
        if (cp != null)
        {
            if (isTop)
            {
                //상단
                var worldPos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth / 2, mainCamera.pixelHeight, 0));

                //바가 너무 높이올라가지 않게 조정
                worldPos.y += 0.5f * GameManager.Instance.BiggerSize;
                // The top wall is pushed up by half its collider height (0.5 × BiggerSize) and
                // then lowered by a fixed 0.98. With BiggerSize 1 its center sits 0.48 below the
                // top edge.
                worldPos.y -= 0.98f;
                //TransformPos
                transform.position = worldPos;
            }
            else
            {
                //하단
                var worldPos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth / 2, 0, 0));
                // The bottom wall sits half its height below the edge, so its upper face meets the
                // bottom of the screen.
                worldPos.y -= 0.5f * GameManager.Instance.BiggerSize;

                //TransformPos
                transform.position = worldPos;
            }

            //Collider Size
            collider2D.size = new Vector3(cp.cameraSize * GameManager.Instance.BiggerSize, 1f * GameManager.Instance.BiggerSize);

            prevSize = cp.cameraSize;
        }
    }
}
