/*
 * Highlights one child Image as a position marker. With five dots, a value of 0.6 gives 0.6 × 4 =
 * 2.4, which rounds to the third dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationDots : MonoBehaviour
{
    [Header("Options")]
    public Color activeColor = Color.white;
    public Color inactiveColor = new Color(1f, 1f, 1f, 0.3f);

    public void SetValue(float normalizedValue)
    {
        int count = transform.childCount;
        int activeIndex = Mathf.Clamp(Mathf.RoundToInt(normalizedValue * (count - 1)), 0, count - 1);

        for (int i = 0; i < count; i++)
        {
            Image dot = transform.GetChild(i).GetComponent<Image>();
            dot.color = (i == activeIndex) ? activeColor : inactiveColor;
        }
    }
}
