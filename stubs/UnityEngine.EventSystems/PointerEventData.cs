// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData, BaseEventData and RaycastResult.
namespace UnityEngine.EventSystems;

public class PointerEventData : BaseEventData
{
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

    public Vector2 position { get; set; }
    public Vector2 pressPosition { get; set; }
    public Vector2 delta { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }
}

public class BaseEventData
{
    /// <summary>
    /// Ignores eventSystem, which Unity stores.
    /// </summary>
    public BaseEventData(EventSystem eventSystem) { }
}

public struct RaycastResult
{
    public GameObject gameObject;
    public Vector2 screenPosition;
}
