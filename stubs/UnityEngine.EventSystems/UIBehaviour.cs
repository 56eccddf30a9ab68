// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour and EventSystem.
namespace UnityEngine.EventSystems;

public abstract class UIBehaviour : MonoBehaviour
{
    protected virtual void Awake() { }
    protected virtual void OnEnable() { }
    protected virtual void Start() { }
    protected virtual void OnDisable() { }
    protected virtual void OnDestroy() { }
    public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
}

/// <summary>
/// Empty in this stub, whereas Unity's EventSystem runs input modules and tracks the current
/// selection.
/// </summary>
public class EventSystem : UIBehaviour
{
}
