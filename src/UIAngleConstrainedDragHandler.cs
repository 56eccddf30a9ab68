/*
 * Accepts a UI drag only when it starts close to dragAxis, and hands any other drag to a
 * ScrollRect. The choice is made once in OnBeginDrag and kept for the whole gesture, so the later
 * drag and end events go to the same handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIAngleConstrainedDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Settings - UIAngleConstrainedDragHandler")]
    public Vector2 dragAxis = Vector2.up;
    public float maxAngle = 45f;

    [Header("References - UIAngleConstrainedDragHandler")]
    public ScrollRect fallbackHandler;

    protected bool dragging;
    protected bool passToFallbackHandler;

    bool IsWithinAngle(Vector2 direction)
    {
        float angle = Vector2.Angle(direction, dragAxis);

        // Both directions along the axis count: with the axis pointing up and maxAngle 45, drags
        // at 30 or 160 degrees are accepted, while one at 90 degrees goes to the ScrollRect.
        return angle <= maxAngle || angle >= 180f - maxAngle;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // The direction is measured from the press point to the pointer's position when the drag
        // begins.
        passToFallbackHandler = !IsWithinAngle(eventData.position - eventData.pressPosition);

        if (passToFallbackHandler)
        {
            fallbackHandler.OnBeginDrag(eventData);
            return;
        }

        dragging = true;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (passToFallbackHandler)
        {
            fallbackHandler.OnDrag(eventData);
        }
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (passToFallbackHandler)
        {
            fallbackHandler.OnEndDrag(eventData);
        }

        // Cleared on every end, whichever handler took the drag.
        dragging = false;
    }
}
