// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult (engine not available here).
namespace UnityEngine.EventSystems;

public struct RaycastResult
{
    public GameObject gameObject;
    public Vector2 screenPosition;
    public Vector3 worldPosition;
    public float distance;

    public bool isValid
    {
        get { return gameObject != null; }
    }
}
