/*
 * Slides a UI element's anchored position from a start point to a target over moveDuration seconds
 * of scaled time, then runs an optional callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class ImageProp : MonoBehaviour
{
    [Header("Options")]
    public float moveDuration = 0.5f;

    public RectTransform rectTransform
    {
        get
        {
            return (RectTransform)transform;
        }
    }

    IEnumerator MoveRoutine(Vector3 startPosition, Vector3 targetPosition, Action onFinished)
    {
        float time = 0;

        while (time < moveDuration)
        {
            // MoveTowards lands time exactly on moveDuration, so the final step reaches the
            // target. If moveDuration is 0 or less, the loop is skipped and onFinished runs at
            // once.
            time = Mathf.MoveTowards(time, moveDuration, Time.deltaTime);
            rectTransform.anchoredPosition = Vector3.Lerp(startPosition, targetPosition, time / moveDuration);

            yield return null;
        }

        if (onFinished != null)
        {
            onFinished();
        }
    }

    public void MoveToTarget(Vector3 startPosition, Vector3 targetPosition, Action onFinished)
    {
        StartCoroutine(MoveRoutine(startPosition, targetPosition, onFinished));
    }
}
