// Stand-in for Unity's UnityEngine.Events.UnityEvent, UnityEventBase and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

[Serializable]
public class UnityEvent : UnityEventBase
{
    [NonSerialized] private List<UnityAction> m_Calls;

    public void AddListener(UnityAction call) => (m_Calls ??= new List<UnityAction>()).Add(call);

    public void RemoveAllListeners() => m_Calls?.Clear();

    public void Invoke()
    {
        InvokePersistentCalls();
        if (m_Calls == null)
            return;
        foreach (UnityAction call in m_Calls.ToArray())
            call();
    }
}

[Serializable]
public abstract class UnityEventBase
{
    [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

    public void AddPersistentListener(UnityEngine.Object target, string methodName, string stringArgument = null) => (m_PersistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall(target, methodName, stringArgument));

    protected void InvokePersistentCalls()
    {
        if (m_PersistentCalls == null)
            return;
        foreach (PersistentCall call in m_PersistentCalls.ToArray())
            call.Invoke();
    }
}

public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
