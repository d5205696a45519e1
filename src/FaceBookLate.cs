/*
 * Chooses the prompt when the panel is enabled. If PlayerInfo.isOnLate is set, it picks at random
 * with even odds between the DDabongObj hint panel and the RateObj rating panel. Otherwise it
 * always shows the hint.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FaceBookLate : MonoBehaviour
{
    public GameObject DDabongObj = null;
    public GameObject RateObj = null;
    public Text message = null;

    private void OnEnable()
    {
        if (PlayerInfo.Instance.isOnLate)
        {
            // The integer overload of Range excludes its upper bound, so this yields only 0 or 1.
            if(UnityEngine.Random.Range(0, 2)==0)
            {
                RateObj.SetActive(false);
                DDabongObj.SetActive(true);
                message.text = "How to\nHidden Start";
            }
            else
            {
                RateObj.SetActive(true);
                DDabongObj.SetActive(false);
                message.text = "Love u\nRate us";
            }
        }
        else
        {
            RateObj.SetActive(false);
            DDabongObj.SetActive(true);
            message.text = "How to\nHidden Start";
        }


    }
}
