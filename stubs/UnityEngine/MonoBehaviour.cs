// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here).
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(this, co => co == routine);

    public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, co => co.m_Routine == routine);

    public void StopAllCoroutines() => Host.StopCoroutines(this, co => true);

    public static void print(object message) => Debug.Log(message);
}
