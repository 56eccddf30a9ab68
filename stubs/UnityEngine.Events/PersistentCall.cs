// Stand-in for Unity's serialized UnityEvent listener entry (UnityEngine.Events.PersistentCall).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events;

[Serializable]
public class PersistentCall
{
    public UnityEngine.Object target;
    public string methodName;
    public string stringArgument;

    public PersistentCall() { }

    public PersistentCall(UnityEngine.Object target, string methodName, string stringArgument)
    {
        this.target = target;
        this.methodName = methodName;
        this.stringArgument = stringArgument;
    }

    internal void Invoke()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
            return;
        MethodInfo method = FindMethod(target.GetType(), methodName, stringArgument != null);
        if (method == null)
            throw new MissingMethodException(target.GetType().Name, methodName);
        try
        {
            method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { stringArgument });
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>
    /// Picks the no-argument or string overload by whether a string argument is set. Unity instead
    /// binds by the listener's saved argument mode.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string name, bool preferString)
    {
        MethodInfo noArgs = null, stringArg = null;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                    continue;
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 0 && noArgs == null)
                    noArgs = m;
                else if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string) && stringArg == null)
                    stringArg = m;
            }
        }
        return preferString ? stringArg ?? noArgs : noArgs ?? stringArg;
    }
}
