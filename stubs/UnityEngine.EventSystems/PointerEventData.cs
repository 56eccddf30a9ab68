// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (engine not available here).
namespace UnityEngine.EventSystems;

public class PointerEventData : BaseEventData
{
    public enum InputButton
    {
        Left = 0,
        Right = 1,
        Middle = 2
    }

    public PointerEventData(EventSystem eventSystem) : base(eventSystem)
    {
    }

    public Vector2 position { get; set; }
    public Vector2 pressPosition { get; set; }
    public Vector2 delta { get; set; }
    public InputButton button { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }
    public RaycastResult pointerPressRaycast { get; set; }
    public bool dragging { get; set; }
    public int clickCount { get; set; }
    public GameObject pointerPress { get; set; }
    public GameObject pointerDrag { get; set; }
}
