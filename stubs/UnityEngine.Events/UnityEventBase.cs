// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

[Serializable]
public abstract class UnityEventBase
{
    [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

    public void AddPersistentListener(UnityEngine.Object target, string methodName, string stringArgument = null)
    {
        if (m_PersistentCalls == null)
            m_PersistentCalls = new List<PersistentCall>();
        m_PersistentCalls.Add(new PersistentCall(target, methodName, stringArgument));
    }

    public int GetPersistentEventCount()
    {
        return m_PersistentCalls == null ? 0 : m_PersistentCalls.Count;
    }

    protected void InvokePersistentCalls()
    {
        if (m_PersistentCalls == null)
            return;
        foreach (PersistentCall call in m_PersistentCalls.ToArray())
            call.Invoke();
    }
}
