/*
 * Sticks to the first block it hits: it snaps to the contact point, stops and turns its collider
 * into a trigger. It then pulses its scale every leechIntervalTime seconds and deactivates after
 * leechTotalTime seconds. Contacts with anything other than blocks still get the base anti-stick
 * push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Ball_Leech : Ball
{
    public float leechTotalTime = 10f;
    public float leechIntervalTime = 1.5f;
    public int leechDamage = 1;

    // The block this ball is stuck to, until it disables itself.
    [HideInInspector]
    public GameObject leechBlock;

    public override void OnCollisionEnter2D(Collision2D col)
    {
        base.OnCollisionEnter2D(col);
        // Runs for every collision, not only block hits, so each hit moves the ball onto the first
        // contact point.
        if(col.contacts.Length != 0)
            transform.position = col.contacts[0].point;
        if(col.gameObject.CompareTag("block"))
        {
            leechBlock = col.gameObject;
            rigidbody2D.velocity = Vector3.zero;
            if(collider2D != null)
                collider2D.isTrigger = true;
            StartCoroutine(LeechPunch());
            Invoke("InActive", leechTotalTime);
        }
    }

    public override void OnCollisionStay2D(Collision2D col)
    {
        if(!col.gameObject.CompareTag("block"))
            base.OnCollisionStay2D(col);
    }

    private IEnumerator LeechPunch()
    {
        var wait = new WaitForSeconds(leechIntervalTime);
        while(true)
        {
            transform.DOPunchScale(new Vector3(0.3f,0.3f,0.3f),leechIntervalTime / 3, 1, 2);
            yield return wait;
        }
    }

    private void InActive()
    {
        leechBlock = null;
        gameObject.SetActive(false);
    }
}
