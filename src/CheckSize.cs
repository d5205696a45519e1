/*
 * Polls the object's local x scale every checkIntervalTime seconds. Once the scale drops below
 * checkLocalSize, it unregisters the object from GameManager and then destroys or deactivates it,
 * depending on isDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스포닝된 오브젝트의 크기가 작아질경우 비활성화
/// </summary>
public class CheckSize : MonoBehaviour
{
    public bool isDestroy = false;
    public float checkIntervalTime = 0.5f;
    public float checkLocalSize = 0.2f;
    private void OnEnable()
    {
        StartCoroutine("CheckingSize");
    }

    private void Disable()
    {
        StopCoroutine("CheckingSize");
    }

    IEnumerator CheckingSize()
    {
        // The wait is built once per enable, so a change to checkIntervalTime only takes effect at
        // the next enable.
        WaitForSeconds wait = new WaitForSeconds(checkIntervalTime);

        //For Initalizing
        yield return null;

        while (true)
        {
            //로컬스케일이 checkSize이하일경우 비활성
            if (transform.localScale.x < checkLocalSize)
            {
                GameManager.Instance.RemoveGameObjectSet(gameObject);

                if (isDestroy)
                {
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }

            yield return wait;
        }
        
    }
}
