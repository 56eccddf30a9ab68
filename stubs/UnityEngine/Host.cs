// Stand-in for Unity's player loop and object lifecycle; the public members drive it for the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal static int generation;

    private static readonly List<GameObject> s_Objects = new List<GameObject>();
    private static readonly List<Object> s_PendingDestroy = new List<Object>();
    private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
    private static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
    private static List<GameObject> s_Building;
    private static HashSet<GameObject> s_BuildingSet;
    private static int s_AssetDepth;

    internal static bool buildingAsset => s_AssetDepth > 0;

    // Runs build with Awake/OnEnable held back, then wakes what it made, in creation order (as after a scene load).
    public static void Build(Action build)
    {
        if (s_Building != null)
        {
            build();
            return;
        }
        List<GameObject> pending;
        s_Building = new List<GameObject>();
        s_BuildingSet = new HashSet<GameObject>();
        try { build(); }
        finally
        {
            pending = s_Building;
            s_Building = null;
            s_BuildingSet = null;
        }
        foreach (GameObject go in pending)
        {
            if (go.alive)
                Refresh(go, false);
        }
    }

    // Everything created inside build is an asset: never woken or updated, not found, not unloaded with a scene.
    public static T Asset<T>(Func<T> build) where T : Object
    {
        s_AssetDepth++;
        try { return build(); }
        finally { s_AssetDepth--; }
    }

    public static void Frame()
    {
        FlushDestroys();
        SceneManager.ProcessLoads();
        Time.BeginFrame();
        Input.NextFrame();
        s_Objects.RemoveAll(go => !go.alive);
        RunStarts();
        while (Time.BeginFixedStep())
        {
            try
            {
                RunMessage("FixedUpdate");
                try { Physics2D.Simulate(); }
                catch (Exception e) { Debug.LogException(e); }
                ResumeCoroutines(co => co.m_Wait is WaitForFixedUpdate);
            }
            finally { Time.EndFixedStep(); }
        }
        RunStarts();
        RunMessage("Update");
        ResumeCoroutines(IsReadyAfterUpdate);
        RunMessage("LateUpdate");
        FlushDestroys();
        ResumeCoroutines(co => co.m_Wait is WaitForEndOfFrame);
        FlushDestroys();
        SceneManager.ProcessLoads();
    }

    // Runs frames for that many seconds.
    public static void Run(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / Time.k_FrameTime - 1e-3);
        for (int i = 0; i < frames; i++)
            Frame();
    }

    public static void Reset()
    {
        s_Building = null;
        s_BuildingSet = null;
        s_AssetDepth = 0;
        foreach (GameObject go in s_Objects.ToArray())
        {
            if (go.alive && go.transform.m_Parent == null)
                DestroyGameObject(go);
        }
        s_Objects.Clear();
        s_PendingDestroy.Clear();
        s_Coroutines.Clear();
        generation++;
        SceneManager.ResetState();
        Resources.ResetState();
        Time.Reset();
        Input.ResetState();
        PlayerPrefs.ResetState();
        Physics2D.Reset();
        Shader.ResetGlobals();
        AudioSource.played.Clear();
        UnityEngine.Purchasing.UnityPurchasing.payNextPurchase = false;
    }

    public static GameObject[] AllActive() => s_Objects.FindAll(go => go.alive && !go.m_IsAsset && go.transform.m_Parent == null && go.m_ActiveSelf).ToArray();

    internal static void Register(GameObject go)
    {
        s_Objects.Add(go);
        if (s_Building != null && !go.m_IsAsset)
            Defer(go);
    }

    private static void Defer(GameObject go)
    {
        if (s_BuildingSet.Add(go))
            s_Building.Add(go);
    }

    internal static int RootIndex(GameObject go)
    {
        int index = 0;
        foreach (GameObject other in s_Objects)
        {
            if (other == go)
                return index;
            if (other.alive && other.m_IsAsset == go.m_IsAsset && other.transform.m_Parent == null)
                index++;
        }
        return -1;
    }

    // Brings the object's components (and, if recursive, its children's) in line with its active state.
    internal static void Refresh(GameObject go, bool recursive)
    {
        foreach (Component component in go.m_Components.ToArray())
        {
            if (!go.alive)
                return;
            Refresh(component);
        }
        if (!recursive)
            return;
        foreach (Transform child in go.transform.m_Children.ToArray())
            Refresh(child.m_GameObject, true);
    }

    // Awake once when the object is first active, OnEnable/OnDisable when "enabled and active" changes.
    internal static void Refresh(Component component)
    {
        GameObject go = component.m_GameObject;
        if (!component.alive || component.m_Dying || go == null || go.m_IsAsset)
            return;
        bool active = go.activeInHierarchy;
        if (active && s_Building != null)
        {
            Defer(go);
            return;
        }
        if (active && !component.m_Awoken)
        {
            component.m_Awoken = true;
            Call(component, "Awake");
            if (!component.alive || component.m_Dying)
                return;
            active = go.activeInHierarchy;
        }
        bool on = active && (!(component is Behaviour behaviour) || behaviour.enabled);
        if (on != component.m_EnabledState)
        {
            component.m_EnabledState = on;
            Call(component, on ? "OnEnable" : "OnDisable");
        }
        if (!go.activeInHierarchy && component is MonoBehaviour owner)
            StopCoroutines(owner, co => true);
    }

    internal static List<Object> FindObjects(Type type)
    {
        var found = new List<Object>();
        foreach (GameObject go in s_Objects)
        {
            if (!go.alive || go.m_IsAsset || !go.activeInHierarchy)
                continue;
            if (type.IsInstanceOfType(go))
                found.Add(go);
            found.AddRange(go.m_Components.FindAll(c => c.alive && type.IsInstanceOfType(c)));
        }
        return found;
    }

    internal static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
        if (go == null)
            return;
        if (go.transform.m_Parent != null)
            Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else
            go.m_DontDestroyOnLoad = true;
    }

    private static bool CanDestroy(Object obj, bool allowDestroyingAssets)
    {
        if (obj == null)
            return false;
        if ((obj is Component c ? c.m_GameObject != null && c.m_GameObject.m_IsAsset : obj.m_IsAsset) && !allowDestroyingAssets)
        {
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return false;
        }
        if (obj is Transform)
        {
            Debug.LogError("Destroying the transform component is not allowed.");
            return false;
        }
        return true;
    }

    internal static void Destroy(Object obj)
    {
        if (CanDestroy(obj, false) && !s_PendingDestroy.Contains(obj))
            s_PendingDestroy.Add(obj);
    }

    internal static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
    {
        if (CanDestroy(obj, allowDestroyingAssets))
            DestroyNow(obj);
    }

    private static void DestroyNow(Object obj)
    {
        if (obj is GameObject go)
            DestroyGameObject(go);
        else if (obj is Component component)
            DestroyComponent(component);
        else
            obj.m_Destroyed = true;
    }

    private static void FlushDestroys()
    {
        while (s_PendingDestroy.Count > 0)
        {
            Object[] batch = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object obj in batch)
            {
                if (obj.alive)
                    DestroyNow(obj);
            }
        }
    }

    // OnDisable for the whole hierarchy, then OnDestroy, then everything is gone.
    private static void DestroyGameObject(GameObject root)
    {
        if (!root.alive || root.m_Dying)
            return;
        var all = new List<GameObject>();
        CollectHierarchy(root, all);
        foreach (GameObject go in all)
        {
            go.m_Dying = true;
            foreach (Component component in go.m_Components)
                component.m_Dying = true;
        }
        foreach (GameObject go in all)
            foreach (Component component in go.m_Components.ToArray())
                Disable(component);
        foreach (GameObject go in all)
            foreach (Component component in go.m_Components.ToArray())
                if (component.m_Awoken)
                    Call(component, "OnDestroy");
        foreach (GameObject go in all)
        {
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
                if (component is MonoBehaviour owner)
                    StopCoroutines(owner, co => true);
            }
            go.m_Destroyed = true;
        }
        root.transform.m_Parent?.m_Children.Remove(root.transform);
    }

    private static void CollectHierarchy(GameObject go, List<GameObject> all)
    {
        all.Add(go);
        foreach (Transform child in go.transform.m_Children)
            CollectHierarchy(child.m_GameObject, all);
    }

    private static void DestroyComponent(Component component)
    {
        if (!component.alive || component.m_Dying)
            return;
        component.m_Dying = true;
        Disable(component);
        if (component.m_Awoken)
            Call(component, "OnDestroy");
        component.m_Destroyed = true;
        component.m_GameObject.m_Components.Remove(component);
        if (component is MonoBehaviour owner)
            StopCoroutines(owner, co => true);
    }

    private static void Disable(Component component)
    {
        if (!component.m_EnabledState)
            return;
        component.m_EnabledState = false;
        Call(component, "OnDisable");
    }

    internal static void DestroySceneObjects()
    {
        foreach (GameObject go in s_Objects.ToArray())
        {
            if (go.alive && !go.m_IsAsset && !go.m_DontDestroyOnLoad && go.transform.m_Parent == null)
                DestroyGameObject(go);
        }
        s_Objects.RemoveAll(go => !go.alive);
    }

    private static List<Component> LiveComponents()
    {
        var components = new List<Component>();
        foreach (GameObject go in s_Objects)
        {
            if (go.alive && !go.m_IsAsset && go.activeInHierarchy)
                components.AddRange(go.m_Components);
        }
        return components;
    }

    private static void RunStarts()
    {
        foreach (Component component in LiveComponents())
        {
            if (!component.alive || !component.m_EnabledState || component.m_Started)
                continue;
            component.m_Started = true;
            if (Call(component, "Start") is IEnumerator routine && component is MonoBehaviour owner)
                StartCoroutine(owner, routine);
        }
    }

    private static void RunMessage(string message)
    {
        foreach (Component component in LiveComponents())
        {
            if (component.alive && component.m_EnabledState && component.m_Started)
                Call(component, message);
        }
    }

    internal static object Call(object target, string message)
    {
        MethodInfo method = FindMethod(target.GetType(), message, null);
        return method == null ? null : Invoke(method, target, null);
    }

    internal static void SendMessage(GameObject go, string methodName, object value, bool withValue)
    {
        if (!go.alive || !go.activeInHierarchy)
            return;
        Type argType = withValue ? value?.GetType() ?? typeof(void) : null;
        foreach (Component component in go.m_Components.ToArray())
        {
            // Disabled behaviours are skipped; Unity also delivers SendMessage to disabled
            // MonoBehaviours, provided their GameObject is active.
            if (!(component is MonoBehaviour behaviour) || !behaviour.alive || !behaviour.enabled)
                continue;
            MethodInfo method = FindMethod(component.GetType(), methodName, argType);
            if (method != null)
                Invoke(method, component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    // argType: null for no parameter, typeof(void) for one parameter given null, else the argument's type.
    private static MethodInfo FindMethod(Type type, string name, Type argType)
    {
        var key = (type, name, argType);
        if (s_Methods.TryGetValue(key, out MethodInfo cached))
            return cached;
        MethodInfo found = null, withoutParameters = null;
        for (Type t = type; t != null && found == null; t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name != name || method.IsGenericMethodDefinition)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    if (argType == null)
                    {
                        found = method;
                        break;
                    }
                    withoutParameters ??= method;
                }
                else if (parameters.Length == 1 && argType != null)
                {
                    Type parameterType = parameters[0].ParameterType;
                    if (argType == typeof(void) ? !parameterType.IsValueType : parameterType.IsAssignableFrom(argType))
                    {
                        found = method;
                        break;
                    }
                }
            }
        }
        return s_Methods[key] = found ?? withoutParameters;
    }

    private static object Invoke(MethodInfo method, object target, object[] args)
    {
        try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null)
            throw new NullReferenceException("routine is null");
        GameObject go = owner.m_GameObject;
        if (!owner.alive || go == null || go.m_IsAsset || !go.activeInHierarchy)
        {
            Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { m_Owner = owner, m_Routine = routine };
        co.m_Stack.Push(routine);
        s_Coroutines.Add(co);
        Step(co);
        return co;
    }

    internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
    {
        for (int i = s_Coroutines.Count - 1; i >= 0; i--)
        {
            Coroutine co = s_Coroutines[i];
            if (co.m_Owner == (object)owner && match(co))
            {
                co.m_Done = true;
                s_Coroutines.RemoveAt(i);
            }
        }
    }

    // Runs the coroutine until its next yield; a yielded IEnumerator runs at once as a nested step.
    private static void Step(Coroutine co)
    {
        while (!co.m_Done)
        {
            IEnumerator top = co.m_Stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(co);
                return;
            }
            if (co.m_Done)
                return;
            if (!moved)
            {
                co.m_Stack.Pop();
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                continue;
            }
            object yielded = top.Current;
            if (yielded is IEnumerator nested)
            {
                co.m_Stack.Push(nested);
                continue;
            }
            co.m_Wait = yielded;
            co.m_ReadyFrame = Time.frameCount + 1;
            if (yielded is WaitForSeconds wait)
                co.m_ResumeTime = Time.s_Time + wait.m_Seconds;
            return;
        }
    }

    private static void Finish(Coroutine co)
    {
        co.m_Done = true;
        s_Coroutines.Remove(co);
        foreach (Coroutine waiter in s_Coroutines.ToArray())
        {
            if (!waiter.m_Done && waiter.m_Wait == co)
                Step(waiter);
        }
    }

    private static void ResumeCoroutines(Func<Coroutine, bool> ready)
    {
        foreach (Coroutine co in s_Coroutines.ToArray())
        {
            if (!co.m_Done && ready(co))
                Step(co);
        }
    }

    private static bool IsReadyAfterUpdate(Coroutine co)
    {
        if (co.m_ReadyFrame > Time.frameCount)
            return false;
        switch (co.m_Wait)
        {
            case WaitForEndOfFrame _:
            case WaitForFixedUpdate _:
                return false;
            case WaitForSeconds _:
                return Time.s_Time + 1e-6 >= co.m_ResumeTime;
            case Coroutine other:
                return other.m_Done;
            case AsyncOperation operation:
                return operation.isDone;
            default:
                return true;
        }
    }
}
