/// <summary>
/// ScrollTouch 가 드래그를 읽는 축
/// </summary>
public enum TOUCHTYPE
{
    HORIZON,
    VERTICAL
}
