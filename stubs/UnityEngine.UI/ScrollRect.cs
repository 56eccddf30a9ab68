// Stand-in for Unity's UnityEngine.UI.ScrollRect: a drag moves the content by the pointer's travel, with no inertia or elastic bounds.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private RectTransform m_Content;
    [SerializeField] private RectTransform m_Viewport;
    [SerializeField] private bool m_Vertical = true;

    private Vector2 m_PointerStartPosition;
    private Vector2 m_ContentStartPosition;
    private bool m_Dragging;

    public RectTransform content { get => m_Content; set => m_Content = value; }
    public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
    public bool vertical { get => m_Vertical; set => m_Vertical = value; }
    /// <summary>
    /// These are stored values only; in Unity they are derived from the content's position, and
    /// setting them moves the content.
    /// </summary>
    [field: SerializeField] public float horizontalNormalizedPosition { get; set; }
    [field: SerializeField] public float verticalNormalizedPosition { get; set; }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsActive() || m_Content == null)
            return;
        m_PointerStartPosition = eventData.position;
        m_ContentStartPosition = m_Content.anchoredPosition;
        m_Dragging = true;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!m_Dragging || !IsActive() || m_Content == null)
            return;
        // This uses the raw screen-space pointer delta; Unity first converts the pointer to the
        // viewport's local space.
        Vector2 position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
        if (!m_Vertical)
            position.y = m_Content.anchoredPosition.y;
        m_Content.anchoredPosition = position;
    }

    public virtual void OnEndDrag(PointerEventData eventData) => m_Dragging = false;
}
