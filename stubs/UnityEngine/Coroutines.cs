// Stand-in for Unity's coroutine yield types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_Owner;
    internal IEnumerator m_Routine;
    internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    internal object m_Wait;
    internal int m_ReadyFrame;
    internal double m_ResumeTime;
    internal bool m_Done;

    internal Coroutine() { }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_Seconds;

    public WaitForSeconds(float seconds) => m_Seconds = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class WaitForFixedUpdate : YieldInstruction { }

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; private set; }
    public float progress { get; internal set; }
    public bool allowSceneActivation { get; set; } = true;

    internal void Complete()
    {
        progress = 1f;
        isDone = true;
    }
}
