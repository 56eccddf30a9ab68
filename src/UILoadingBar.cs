/*
 * Tweens a bar's width between minWidth and maxWidth as a normalized value changes over
 * valueChangeTime, always starting from the value currently shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UILoadingBar : MonoBehaviour
{
    public RectTransform fillTransform;
    private float currentValue;

    [Header("Settings")]
    public float maxWidth = 764;
    public float minWidth = 20;
    public float valueChangeTime = 0.2f;

    private void Reset()
    {
        currentValue = 0;
        SetBarLength(0);
    }

    private void OnEnable()
    {
        // Tweens to 0 from whatever value was left, so a re-enabled bar animates back down.
        SetValue(0);
    }

    private void SetBarLength(float normalized)
    {
        var delta = fillTransform.sizeDelta;
        // Zero still shows minWidth; e.g. 0.5 with the defaults gives 20 + 0.5 × 744 = 392.
        delta.x = Mathf.Lerp(minWidth, maxWidth, normalized);

        fillTransform.sizeDelta = delta;
    }

    private IEnumerator ChangeValue(float from, float to, float duration)
    {
        float time = 0;
        while (time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            currentValue = Mathf.Lerp(from, to, time / duration);

            SetBarLength(currentValue);

            yield return null;
        }
    }

    public void SetValue(float normalized)
    {
        // Stopping first lets an interrupted tween continue from the in-between currentValue
        // instead of jumping.
        StopAllCoroutines();
        StartCoroutine(ChangeValue(currentValue, normalized, valueChangeTime));
    }
}
