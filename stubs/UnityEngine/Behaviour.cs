// Stand-in for Unity's UnityEngine.Behaviour (engine not available here).
namespace UnityEngine;

public class Behaviour : Component
{
    [SerializeField] private bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            Host.Refresh(this);
        }
    }

    public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
}
