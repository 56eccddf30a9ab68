/*
 * Progress bar drawn as a fill whose width is maxFillWidth times the value, with an optional count
 * label and evenly spaced division markers. The stored value changes at once, while the shown
 * width follows through an eased tween. SetValueImmediately instead sets the width directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIProgressVial : UIProgressBar
{
    [Header("References")]
    public RectTransform fill;
    public GameObject markerPrefab;
    public RectTransform markersContainer;

    public Text progressText;

    [Header("Settings")]
    public float maxFillWidth = 100;

    [Header("Animation")]
    public float changeValueTime = 0.25f;
    public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);

    private Coroutine changeValueCoroutine;

    private void Awake()
    {
        // Tweens from the stored value to itself, which sets the fill width to match on creation.
        SetValue(currentValue);
    }

    private void SetFillBarLength(float normalizedValue)
    {
        var size = fill.sizeDelta;
        size.x = maxFillWidth * normalizedValue;
        fill.sizeDelta = size;
    }

    private IEnumerator ChangeValueRoutine(float startValue, float endValue)
    {
        float time = 0;
        while (time < changeValueTime)
        {
            time = Mathf.MoveTowards(time, changeValueTime, Time.deltaTime);
            SetFillBarLength(Mathf.Lerp(startValue, endValue, easing.Evaluate(time / changeValueTime)));

            yield return null;
        }
    }

    public override void SetValue(float normalizedValue)
    {
        // Read before the base stores the new value, so the tween starts from the previous stored
        // value rather than from the width on screen.
        float previousValue = currentValue;
        base.SetValue(normalizedValue);

        // Only the latest tween runs, so two tweens never write the width at once.
        if (changeValueCoroutine != null)
            StopCoroutine(changeValueCoroutine);

        changeValueCoroutine = StartCoroutine(ChangeValueRoutine(previousValue, currentValue));
    }
    public override void SetValue(int currentValue, int maxValue)
    {
        base.SetValue(currentValue, maxValue);

        // Shows raw counts, e.g. "3/4", while the bar gets 0.75 through the animated
        // SetValue(float) override.
        progressText.text = string.Format("{0}/{1}", currentValue, maxValue);
    }
    public override void SetValueImmediately(float normalizedValue)
    {
        // Stops every coroutine on this component and calls base.SetValue, bypassing the tweening
        // override, then sets the width directly.
        StopAllCoroutines();
        base.SetValue(normalizedValue);
        SetFillBarLength(currentValue);
    }

    private void CreateDivisionMarkerAtNormalizedPosition(float position)
    {
        var marker = Instantiate(markerPrefab);
        marker.SetActive(true);
        marker.transform.SetParent(markersContainer, false);

        // e.g. 0.25 with a width of 100 gives x = 25.
        var xPos = position * maxFillWidth;

        marker.transform.localPosition = new Vector3(xPos, 0);
    }

    public void SetDivisionsNumber(int count)
    {
        ObjectUtility.ClearTransform(markersContainer);

        // At least one division, so the division below never divides by zero.
        if (count < 1)
            count = 1;

        // The inclusive bound makes count + 1 markers, covering both ends; e.g. count 4 gives 0,
        // 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i <= count; ++i)
        {
            float normalizedPosition = (float)i / count;
            CreateDivisionMarkerAtNormalizedPosition(normalizedPosition);
        }
    }

    protected virtual void Reset()
    {
        if (transform.childCount > 0)
        {
            fill = (RectTransform)transform.GetChild(0);
            // The first child's current width becomes the full-fill width.
            maxFillWidth = fill.sizeDelta.x;
        }
    }
}
