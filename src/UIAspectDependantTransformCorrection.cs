/*
 * Lets a UI element use a different RectTransform layout per screen aspect ratio. On enable it
 * looks for a correction whose stored aspect is within aspectThreshold of the main camera's
 * aspect, and otherwise falls back to one flagged as default. It then copies that correction's
 * position, rotation, scale, size, anchors and pivot onto the transform. CaptureFromTransform does
 * the reverse, filling a correction from the current layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class UIAspectDependantTransformCorrection : MonoBehaviour
{
    public const float aspectThreshold = 0.001f;

    [Header("Settings")]
    public List<TransformCorrection> corrections = new List<TransformCorrection>();

    public RectTransform rectTransform
    {
        // The cast throws if this object has a plain Transform rather than a RectTransform.
        get => (RectTransform)transform;
    }

    public static float screenAspect
    {
        // Without a main camera, a 16:9 ratio is assumed.
        get => Camera.main ? Camera.main.aspect : 1.7777778f;
    }
    public TransformCorrection currentCorrection
    {
        get
        {
            // The first match in list order wins. For example, an entry of 1.7777 matches a 16:9
            // camera (difference about 0.00008), while 1.775 does not (about 0.0028).
            var match = corrections.Find(x => Mathf.Abs(x.aspect - screenAspect) < aspectThreshold);

            if (match == null)
                match = corrections.Find(x => x.isDefaultCorrection);

            // Null when nothing matches and no default is flagged; UpdateTransform then leaves the
            // transform as it is.
            return match;
        }
    }

    private void UpdateTransform()
    {
        var correction = currentCorrection;

        if (correction != null)
            correction.ApplyToTransform(rectTransform);
    }

    /// <summary>
    /// Applied only on enable, so an aspect change while active takes effect only after the next
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        UpdateTransform();
    }
}

[Serializable]
public class TransformCorrection
{
    public bool isDefaultCorrection;
    public float aspect = 1.7777778f;

    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale;

    public Vector2 sizeDelta;
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 pivot;

    public void ApplyToTransform(RectTransform transform)
    {
        transform.localPosition = localPosition;
        // Rotation is stored as Euler degrees; CaptureFromTransform reads eulerAngles, so captured
        // values come back in 0..360 form.
        transform.localRotation = Quaternion.Euler(localRotation);
        transform.localScale = localScale;

        transform.sizeDelta = sizeDelta;
        transform.anchorMin = anchorMin;
        transform.anchorMax = anchorMax;
        transform.pivot = pivot;
    }
    public void CaptureFromTransform(RectTransform transform)
    {
        localPosition = transform.localPosition;
        localRotation = transform.localRotation.eulerAngles;
        localScale = transform.localScale;

        sizeDelta = transform.sizeDelta;
        anchorMin = transform.anchorMin;
        anchorMax = transform.anchorMax;
        pivot = transform.pivot;
    }
}
