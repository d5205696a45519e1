using UnityEngine;

/// <summary>
/// 바를 움직이는 터치 패널. ScrollTouch 처럼 포인터 하나를 down, drag, up 동안 따라간다.
/// </summary>
public class TouchPad : ScrollTouch
{
    /// <summary>
    /// 누르고 있는 포인터 아래의 월드 좌표, 누르지 않으면 Vector3.zero.
    /// 읽을 때마다 화면 좌표에서 계산하므로 카메라 줌 후에도 맞다.
    /// </summary>
    public Vector3 WorldTouchPoint
    {
        get
        {
            if (eventDataTemp == null)
            {
                return Vector3.zero;
            }
            return Camera.main.ScreenToWorldPoint(eventDataTemp.position);
        }
    }
}
