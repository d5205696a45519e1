/*
 * Keeps a side wall at the left or right screen edge. Whenever CameraPosition.cameraSize differs
 * from the value seen the frame before, LateUpdate moves the block just outside that edge at
 * mid-height and resizes its box collider to the view.
 */
using UnityEngine;

public class SideBlockMove : MonoBehaviour
{
    public CameraPosition cp;

    private float prevSize;
    private Camera mainCamera;

    [HideInInspector]
    public BoxCollider2D collider2D;
    [HideInInspector]
    public Transform transform;
    
    public bool isRight = false;

    private void Awake()
    {
        collider2D = GetComponent<BoxCollider2D>();
        transform = GetComponent<Transform>();
    }

    private void Start()
    {
        if (cp != null)
        {
            // Seeding prevSize here means the block is not moved until cameraSize first changes
            // after Start.
            prevSize = cp.cameraSize;
        }
    
        mainCamera = Camera.main;
    }
    
    void LateUpdate()
    {
        if (cp != null)
        {
            if (prevSize != cp.cameraSize)
            {
                if (isRight)
                {
                    //오른쪽
                    var worldPos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, mainCamera.pixelHeight / 2, 0));
                    // The offset is half the collider width of 0.3 × BiggerSize, so the inner face
                    // of the collider sits on the screen edge.
                    worldPos.x += 0.15f * GameManager.Instance.BiggerSize;

                    //TransformPos
                    transform.position = worldPos;
                }
                else
                {
                    //왼쪽
                    var worldPos = mainCamera.ScreenToWorldPoint(new Vector3(0, mainCamera.pixelHeight / 2, 0));
                    worldPos.x -= 0.15f * GameManager.Instance.BiggerSize;

                    //TransformPos
                    transform.position = worldPos;
                }

                //Collider Size
                collider2D.size = new Vector3(0.3f * GameManager.Instance.BiggerSize, cp.cameraSize * 2f);
            }

            prevSize = cp.cameraSize;
        }
    }
}
