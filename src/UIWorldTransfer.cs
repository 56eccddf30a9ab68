/*
 * Each time the widget is enabled, it fades its canvas group in and back out over duration
 * seconds, then deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class UIWorldTransfer : UIWidget
{
    public CanvasGroup canvasGroup;
    public float duration = 2f;

    IEnumerator Transition()
    {
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            // With duration 2, alpha is 0.5 at 0.5 s, peaks at 1 at 1 s and falls back toward 0 at
            // 2 s.
            canvasGroup.alpha = Mathf.PingPong(2f * time / duration, 1f);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(Transition());
    }
}
