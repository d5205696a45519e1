// Stand-in for Google Analytics: prints sessions and events.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    // A destroyed instance == null, so a new one takes its place.
    void Awake() { if (instance == null) instance = this; }

    public void StartSession() { Debug.Log("analytics start session"); }
    public void StopSession() { Debug.Log("analytics stop session"); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("analytics event " + category + "/" + action + "/" + label + "/" + value);
    }
}
