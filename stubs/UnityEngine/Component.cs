// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject m_GameObject;
    internal bool m_Awoken;
    internal bool m_EnabledState;
    internal bool m_Started;

    public Transform transform => m_GameObject?.transform;
    public GameObject gameObject => m_GameObject;
    public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
    public Component GetComponent(System.Type type) => m_GameObject.GetComponent(type);
    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
}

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
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(this, co => co == routine);

    public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, co => co.m_Routine == routine);

    public void StopAllCoroutines() => Host.StopCoroutines(this, co => true);

    public static void print(object message) => Debug.Log(message);
}
