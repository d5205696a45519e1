/*
 * Deactivates its GameObject on Awake and again whenever it is enabled.
 */
using UnityEngine;

public class Restore : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        gameObject.SetActive(false);
    }
}
