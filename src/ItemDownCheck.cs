/*
 * A trigger that takes any object owning a CheckingSpawn, found on the entering collider or one of
 * its parents, unregisters it from GameManager and deactivates it.
 */
using UnityEngine;

public class ItemDownCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        CheckingSpawn checkSpawn = col.GetComponentInParent<CheckingSpawn>();

        if (checkSpawn != null)
        {
            GameManager.Instance.RemoveGameObjectSet(checkSpawn.gameObject);
            checkSpawn.gameObject.SetActive(false);
        }
    }
}
