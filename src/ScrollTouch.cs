/*
 * Drags a target transform by pointer movement. The first pointer down claims a touch ID. Drags
 * with that ID convert the pointer to world space and move the target by the change along one
 * chosen axis, scaled by speed and masked per axis. Pointer up releases the claim. With isSmooth
 * set, the last drag step keeps gliding and decays while no touch is held.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;


public class ScrollTouch : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool spaceWorld = false;
    public bool isReverse = false;
    public GameObject targetObject;

   
    /// <summary>
    /// -99 means no touch is active. Any other value is the pointer that owns the drag, so other
    /// fingers are ignored until it lifts.
    /// </summary>
    private int touchID = -99;

    public bool moveX = true;
    public bool moveY = true;
    public bool moveZ = true;

    public TOUCHTYPE touchType = TOUCHTYPE.VERTICAL;

    public float speed = 1f;

    Transform targetTrans;

    public bool isSmooth = false;
    Vector3 moveVec;

    Vector2 touchPrevPosition = Vector2.zero;

    public PointerEventData eventDataTemp;

    void Awake()
    {
        if(targetObject != null)
        {
            targetTrans = targetObject.transform;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (touchID != -99)
        {
            return;
        }

        eventDataTemp = eventData;

        //터치인식을 하고자 하는 표시를 남겨둡니다.
        touchID = eventData.pointerId;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        this.touchPrevPosition = worldPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        //터치가 눌려있다면 터치포인트를 따라다닙니다.
        if (this.touchID != eventData.pointerId)
        {
            return;
        }

        eventDataTemp = eventData;

        if (targetTrans != null)
        {
            moveVec = Vector3.zero;
            moveVec.x = this.moveX ? 1.0f : 0.0f;
            moveVec.y = this.moveY ? 1.0f : 0.0f;
            moveVec.z = this.moveZ ? 1.0f : 0.0f;
            float movePoint = 0;
            Vector2 eventPos = eventData.position;
            eventPos = Camera.main.ScreenToWorldPoint(eventPos);
            // Only one axis of pointer movement feeds the move. With VERTICAL, a 0.5-unit upward
            // drag at speed 2 moves the target 1 unit along every enabled axis.
            switch (this.touchType)
            {
                case TOUCHTYPE.HORIZON:
                    movePoint = eventPos.x - touchPrevPosition.x;
                    break;
                case TOUCHTYPE.VERTICAL:
                    movePoint = eventPos.y - touchPrevPosition.y;
                    break;
            }
            if (isReverse)
            {
                movePoint *= -1;
            }
            moveVec *= movePoint * this.speed;
            targetTrans.Translate(moveVec, spaceWorld ? Space.World : Space.Self);

            // Storing the last point makes each drag event move by the change since the previous
            // event, not since touch down.
            touchPrevPosition = eventPos;
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (this.touchID != eventData.pointerId)
        {
            return;
        }
        eventDataTemp = eventData;
        Reset();
    }

    //초기화를 위해 만들어둔 함수
    public void Reset()
    {
        this.touchID = -99;
        this.touchPrevPosition = Vector3.zero;
        eventDataTemp = null;
    }

    void Update()
    {
        if (!isSmooth)
        {
            return;
        }

        if (touchID != -99)
        {
            return;
        }

        // Each frame keeps about 1 − 2·deltaTime of the last step, so at 60 fps the glide shrinks
        // by roughly 3% per frame.
        moveVec = Vector3.Lerp(moveVec, Vector3.zero, Time.deltaTime * 2f);

        targetTrans.Translate(moveVec, spaceWorld ? Space.World : Space.Self);
    }
}
