/*
 * Animates collected items flying into a HUD icon. Each collection clones a hidden template image
 * and places it at the item's screen position, scaled to root's size. The clone then slides to
 * this widget's position, is destroyed, and the icon snaps to full white and pops in scale. Clones
 * are tracked in props, so Initialize can stop running animations, destroy leftovers and reset the
 * icon to faded and unscaled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBoltGameplayWidget : UIWidget
{
    [Header("References")]
    public RectTransform root;
    public Image model;
    public RectTransform animationProp;

    public float transitionDuration = 1;
    public float popDuration = 0.25f;
    public AnimationCurve popCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Live clones; each is removed on arrival, and Initialize clears the list.
    /// </summary>
    private List<GameObject> props = new List<GameObject>();

    public override void Initialize()
    {
        StopAllCoroutines();

        foreach (var prop in props)
        {
            if (prop != null)
                Destroy(prop);
        }

        props.Clear();

        model.transform.localScale = Vector3.one;
        // Faded resting look; TransitionAnimation sets it to full white when a clone arrives.
        model.color = new Color(1, 1, 1, 0.2f);
    }

    private Image CreateAnimationPropInstance()
    {
        var instance = Instantiate(animationProp.gameObject);
        instance.SetActive(true);
        instance.transform.SetParent(root, false);
        // Being first sibling draws the clone behind root's other children.
        instance.transform.SetAsFirstSibling();

        return instance.GetComponent<Image>();
    }

    private IEnumerator PlayPopAnimation(float duration)
    {
        float time = 0;
        while (time < duration)
        {
            // MoveTowards caps time at duration, so the last frame evaluates the curve at exactly
            // 1 and the loop then ends.
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            // LerpUnclamped lets curve values outside 0..1 overshoot; with the default curve the
            // icon ends at 1.25 times its size.
            model.transform.localScale = Vector3.LerpUnclamped(Vector3.one, Vector3.one * 1.25f, popCurve.Evaluate(time / duration));

            yield return null;
        }
    }
    private IEnumerator PlayModelColorChangeAnimation(float duration)
    {
        float time = 0;
        while (time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            model.color = Color.Lerp(new Color(1, 1, 1, 0.2f), Color.white, popCurve.Evaluate(time / duration));

            yield return null;
        }
    }

    private IEnumerator TransitionAnimation(RectTransform targetTransform, Vector2 anchoredPositionStart, Vector2 anchoredPositionEnd)
    {
        float time = 0;
        while (time < transitionDuration)
        {
            time = Mathf.MoveTowards(time, transitionDuration, Time.deltaTime);
            targetTransform.anchoredPosition = Vector2.Lerp(anchoredPositionStart, anchoredPositionEnd, time / transitionDuration);

            yield return null;
        }

        // Runs only after the slide finishes, so props holds the clone until it arrives.
        props.Remove(targetTransform.gameObject);
        Destroy(targetTransform.gameObject);
        model.color = Color.white;

        // The pop runs on this same coroutine, so StopAllCoroutines in Initialize also cancels it.
        yield return PlayPopAnimation(popDuration);
    }

    /// <summary>
    /// Converts this widget's position into root's local space, then adds half of root's size,
    /// which gives coordinates from root's lower-left corner when root's pivot is centred.
    /// </summary>
    private Vector3 GetCanvasSpacePosition()
    {
        var localPosition = root.InverseTransformPoint(transform.position);
        var offset = (Vector3)(root.sizeDelta / 2);

        return localPosition + offset;
    }
    /// <summary>
    /// Scales viewport 0..1 coordinates by root's size and drops z; e.g. (0.5, 0.25) on a 1080x1920
    /// root gives (540, 480).
    /// </summary>
    private Vector3 TransformViewportToLocalCanvasPosition(Vector3 viewportPosition)
    {
        return new Vector3((root.sizeDelta.x) * viewportPosition.x, (root.sizeDelta.y) * (viewportPosition.y));
    }

    public void PlayCollectedAnimation(Vector3 worldPosition, Sprite sprite)
    {
        var prop = CreateAnimationPropInstance();

        if (sprite != null)
            prop.sprite = sprite;

        var viewportPosition = CameraControler.self.targetCamera.WorldToViewportPoint(worldPosition);
        var startPosition = TransformViewportToLocalCanvasPosition(viewportPosition);

        var canvasPosition = GetCanvasSpacePosition();

        props.Add(prop.gameObject);
        // Both endpoints are in root-size units from its lower-left corner, and they are written
        // as the clone's anchoredPosition.
        StartCoroutine(TransitionAnimation(prop.rectTransform, startPosition, canvasPosition));
    }

    protected virtual void Reset()
    {
        model = GetComponent<Image>();
    }
}
