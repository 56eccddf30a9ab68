// Stand-in for Unity's coroutine yield types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_Owner;
    internal IEnumerator m_Routine;
    internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    internal object m_Wait;
    internal int m_ReadyFrame;
    internal double m_ResumeTime;
    internal bool m_Done;

    internal Coroutine()
    {
    }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_Seconds;

    public WaitForSeconds(float seconds)
    {
        m_Seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public sealed class WaitForFixedUpdate : YieldInstruction
{
}

public class AsyncOperation : YieldInstruction
{
    internal bool m_IsDone;
    internal float m_Progress;

    public bool isDone => m_IsDone;

    public float progress => m_Progress;

    public int priority { get; set; }

    public bool allowSceneActivation { get; set; } = true;

    internal void Complete()
    {
        m_Progress = 1f;
        m_IsDone = true;
    }
}
