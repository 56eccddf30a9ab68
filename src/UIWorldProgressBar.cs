/*
 * Progress bar that labels the current and next world numbers. On Initialize it sets startValue
 * immediately, then passes targetValue to SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldProgressBar : UIProgressVial
{
    [Header("References - World")]
    public Text currentWorldText;
    public Text nextWorldText;

    public void Initialize(float targetValue, float startValue, int currentWorldNumber, int nextWorldNumber)
    {
        currentWorldText.text = currentWorldNumber.ToString();
        nextWorldText.text = nextWorldNumber.ToString();

        SetValueImmediately(startValue);
        SetValue(targetValue);
    }
}
