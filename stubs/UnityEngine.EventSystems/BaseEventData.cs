// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (engine not available here).
namespace UnityEngine.EventSystems;

public class BaseEventData
{
    private readonly EventSystem m_EventSystem;

    public BaseEventData(EventSystem eventSystem)
    {
        m_EventSystem = eventSystem;
    }

    protected EventSystem eventSystem
    {
        get { return m_EventSystem; }
    }
}
