/*
 * Manages the horizontal scroll list of character widgets in the laboratory. It creates widgets
 * under the container, finds them by object name, scrolls so a chosen one is centred, and mirrors
 * the scroll position on the navigation dots. Positions depend on the size fitter, which must be
 * updated before they are computed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaboratoryCharacterBar : MonoBehaviour
{
    [Header("References")]
    public LaboratoryCharacterWidget characterWidgetPrefab;
    public ScrollRect scorller;
    public RectTransform charactersContainer;
    public UIMatchCombinedChildrenSize rectSizeFitter;

    public NavigationDots navigationDots;

    public void Clear()
    {
        ObjectUtility.ClearTransform(charactersContainer);
    }

    public void ResetPosition()
    {
        // The container size is refreshed first because the normalized positions below divide by
        // it.
        rectSizeFitter.UpdateSize();
        scorller.horizontalNormalizedPosition = 0.0f;
        scorller.verticalNormalizedPosition = 0.0f;
    }

    RectTransform FindCharacterTransform(string id)
    {
        var child = charactersContainer.Find(id);

        return child as RectTransform;
    }

    float GetScrollerNormalizedChildPosition(RectTransform transform)
    {
        var viewport = scorller.viewport;
        var containerSize = rectSizeFitter.rectTransform.sizeDelta;

        var viewportWidth = viewport.rect.width;

        // Takes the child's centre measured from the container's left padding, subtracts half the
        // viewport, and divides by the scrollable width; e.g. x 500, padding 20, child width 100,
        // viewport 400 and container 1400 give (500-20-200+50)/1000 = 0.33.
        return (transform.anchoredPosition.x - rectSizeFitter.padding.left - viewportWidth / 2.0f + transform.sizeDelta.x / 2.0f) / (containerSize.x - viewportWidth);
    }

    public float GetChildNormalizedPosition(string childName)
    {
        // A missing name yields 0, the left end of the list.
        var child = charactersContainer.Find(childName) as RectTransform;

        if(child)
        {
            return GetScrollerNormalizedChildPosition(child);
        }

        return 0.0f;
    }

    public void FocusCharacter(string id)
    {
        // Resetting first refreshes the container size and leaves the list at the left if the id
        // is not found.
        ResetPosition();

        var transform = FindCharacterTransform(id);

        if (transform != null)
        {
            scorller.horizontalNormalizedPosition = GetScrollerNormalizedChildPosition(transform);
        }
    }

    public LaboratoryCharacterWidget AddCharacterWidget()
    {        
        LaboratoryCharacterWidget ret = ObjectUtility.CreateInstance<LaboratoryCharacterWidget>(characterWidgetPrefab);

        ret.gameObject.SetActive(true);
        // Passing false keeps the widget's local layout values instead of preserving its world
        // position.
        ret.transform.SetParent(charactersContainer, false);
        ret.transform.localPosition = Vector3.zero;        

        return ret;
    }

    public void OnScrollChanged(Vector2 position)
    {
        // Only the horizontal component drives the dots.
        navigationDots.SetValue(position.x);
    }
}
