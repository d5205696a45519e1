/*
 * Keeps this bar at the mirror image of originalBar across x = 0 with the same scale, and
 * deactivates it after a timer.
 */
using UnityEngine;

public class BrickBarMirror : MonoBehaviour
{
    public Transform originalBar;
    [HideInInspector]
    public Transform transform;
    public float activeTime = 5f;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    public void LateUpdate()
    {
        if (originalBar != null)
        {
            var mirrorPos = originalBar.position;
            mirrorPos.x *= -1;
            transform.position = mirrorPos;

            transform.localScale = originalBar.localScale;
        }
    }

    /// <summary>
    /// Restarts the timer so only the latest call counts: calls at 0 s and 3 s with 5 s deactivate
    /// the bar at 8 s.
    /// </summary>
    public void InActiveInvoke(float activeTime = 5f)
    {
        this.activeTime = activeTime;

        if (IsInvoking("InActive"))
        {
            CancelInvoke("InActive");
            Invoke("InActive", this.activeTime);
        }
        else
        {
            Invoke("InActive", this.activeTime);
        }
    }
    
    void InActive()
    {
        gameObject.SetActive(false);
    }
}
