/*
 * While enabled, plays random clips from the "RobotSpeak" sound group back to back, pausing
 * delayBetweenBeeps after each clip's returned length.
 */
using UnityEngine;
using System.Collections;

public class GameplayHintRobotSpeaking : MonoBehaviour
{
    public float delayBetweenBeeps = 0.1f;

    /// <summary>
    /// Runs until the object is deactivated; OnEnable starts a fresh loop each time.
    /// </summary>
    IEnumerator Speak()
    {
        while (true)
        {
            float duration = Sound.PlaySFXRandomFromGroup("RobotSpeak");

            yield return new WaitForSeconds(duration + delayBetweenBeeps);
        }
    }
    
    void OnEnable()
    {
        StartCoroutine(Speak());
    }
}
