// Stand-in for Unity's UnityEngine.Events.UnityEvent (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

[Serializable]
public class UnityEvent : UnityEventBase
{
    [NonSerialized] private List<UnityAction> m_Calls;

    public void AddListener(UnityAction call)
    {
        if (m_Calls == null)
            m_Calls = new List<UnityAction>();
        m_Calls.Add(call);
    }

    public void RemoveListener(UnityAction call)
    {
        if (m_Calls != null)
            m_Calls.Remove(call);
    }

    public void RemoveAllListeners()
    {
        if (m_Calls != null)
            m_Calls.Clear();
    }

    public void Invoke()
    {
        InvokePersistentCalls();
        if (m_Calls == null)
            return;
        foreach (UnityAction call in m_Calls.ToArray())
            call();
    }
}
