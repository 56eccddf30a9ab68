// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here): a drag moves the content by the pointer's travel, with no inertia or elastic bounds.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private RectTransform m_Content;
    [SerializeField] private RectTransform m_Viewport;
    [SerializeField] private bool m_Horizontal = true;
    [SerializeField] private bool m_Vertical = true;
    [SerializeField] private float m_HorizontalNormalizedPosition;
    [SerializeField] private float m_VerticalNormalizedPosition;

    private Vector2 m_PointerStartPosition;
    private Vector2 m_ContentStartPosition;
    private Vector2 m_Velocity;
    private bool m_Dragging;

    public RectTransform content
    {
        get { return m_Content; }
        set { m_Content = value; }
    }

    public RectTransform viewport
    {
        get { return m_Viewport; }
        set { m_Viewport = value; }
    }

    public bool horizontal
    {
        get { return m_Horizontal; }
        set { m_Horizontal = value; }
    }

    public bool vertical
    {
        get { return m_Vertical; }
        set { m_Vertical = value; }
    }

    public float horizontalNormalizedPosition
    {
        get { return m_HorizontalNormalizedPosition; }
        set { m_HorizontalNormalizedPosition = value; }
    }

    public float verticalNormalizedPosition
    {
        get { return m_VerticalNormalizedPosition; }
        set { m_VerticalNormalizedPosition = value; }
    }

    public Vector2 velocity
    {
        get { return m_Velocity; }
        set { m_Velocity = value; }
    }

    protected override void OnDisable()
    {
        m_Dragging = false;
        m_Velocity = Vector2.zero;
        base.OnDisable();
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            return;
        m_PointerStartPosition = eventData.position;
        m_ContentStartPosition = m_Content.anchoredPosition;
        m_Velocity = Vector2.zero;
        m_Dragging = true;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            return;
        Vector2 travel = eventData.position - m_PointerStartPosition;
        Vector2 position = m_ContentStartPosition + travel;
        Vector2 current = m_Content.anchoredPosition;
        if (!m_Horizontal)
            position.x = current.x;
        if (!m_Vertical)
            position.y = current.y;
        m_Content.anchoredPosition = position;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;
        m_Dragging = false;
    }
}
