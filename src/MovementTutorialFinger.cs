/*
 * Pulses the tutorial finger like a tap while enabled. Scale eases linearly from startScale to
 * endScale over tapDuration, back again over the same time, then rests for interval. With the
 * defaults one cycle takes 0.125 + 0.125 + 2 = 2.25 seconds, not counting frame rounding.
 */
using UnityEngine;
using System.Collections;

public class MovementTutorialFinger : MonoBehaviour
{
    [Header("Settings")]
    public float tapDuration = 0.125f;
    public float interval = 2.0f;
    public Vector3 startScale = new Vector3(1, 1, 1);
    public Vector3 endScale = new Vector3(0.75f, 0.75f, 1);

    IEnumerator TapCoordinator()
    {
        while(true)
        {
            float time = 0;

            while(time < tapDuration)
            {
                // MoveTowards clamps at tapDuration, so the ratio never passes 1.
                time = Mathf.MoveTowards(time, tapDuration, Time.deltaTime);
                transform.localScale = Vector3.Lerp(startScale, endScale, time / tapDuration);

                yield return null;
            }

            while (time > 0)
            {
                time = Mathf.MoveTowards(time, 0, Time.deltaTime);
                transform.localScale = Vector3.Lerp(startScale, endScale, time / tapDuration);

                yield return null;
            }

            yield return new WaitForSeconds(interval);
        }


    }

    void OnDisable()
    {
        // Restores the resting size so a disable mid-tap does not leave the finger shrunk.
        transform.localScale = startScale;
    }

    void OnEnable()
    {
        StartCoroutine(TapCoordinator());
    }
}
