/*
 * Drives two CharacterEyeWink components in an endless loop that starts on enable. After a
 * 2-second delay it winks right, then left, alternating, and shortens the gap after each wink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterWink : MonoBehaviour
{
    public CharacterEyeWink leftWink;
    public CharacterEyeWink rightWink;

    public float winkIntervalTime = 1.7f;
    public float minusInterval = 0.1f;

    private void OnEnable()
    {
        StartCoroutine(WinkStart());
    }

    IEnumerator WinkStart()
    {
        yield return new WaitForSecondsRealtime(2f);

        bool isRight = true;

        while (true)
        {
            if (isRight)
            {
                rightWink.WinkStart();
            }
            else
            {
                leftWink.WinkStart();
            }
        
            isRight = !isRight;

            // Each wink cuts the field by minusInterval, with a floor of 0.13 s. With the defaults
            // the waits are 1.6 s, then 1.5 s, and so on, hitting the floor on the 16th wink. The
            // field keeps its reduced value, so a later enable starts at the shortened gap.
            winkIntervalTime -= minusInterval;
            winkIntervalTime = Mathf.Max(winkIntervalTime, 0.13f);
            yield return new WaitForSecondsRealtime(winkIntervalTime);
        }
    }
}
