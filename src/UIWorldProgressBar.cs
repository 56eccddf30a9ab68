using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIWorldProgressBar : UIProgressBar
{
    [Header("References")]
    public RectTransform fill;
    public Text currentWorldText;
    public Text nextWorldText;

    [Header("Settings")]
    public float maxFillWidth = 100;

    [Header("Animation")]
    public float changeValueTime = 1.0f;
    public AnimationCurve easing = AnimationCurve.EaseInOut(0, 0, 1, 1);

    private Coroutine changeValueCoroutine;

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
        float previousValue = currentValue;
        base.SetValue(normalizedValue);

        if (changeValueCoroutine != null)
            StopCoroutine(changeValueCoroutine);

        changeValueCoroutine = StartCoroutine(ChangeValueRoutine(previousValue, currentValue));
    }

    public override void SetValueImmediately(float normalizedValue)
    {
        if (changeValueCoroutine != null)
            StopCoroutine(changeValueCoroutine);

        base.SetValueImmediately(normalizedValue);
        SetFillBarLength(currentValue);
    }

    public void Initialize(float targetValue, float startValue, int currentWorldNumber, int nextWorldNumber)
    {
        currentWorldText.text = currentWorldNumber.ToString();
        nextWorldText.text = nextWorldNumber.ToString();

        SetValueImmediately(startValue);
        SetValue(targetValue);
    }
}
