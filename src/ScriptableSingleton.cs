using UnityEngine;
using System;

public abstract class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T> 
{
    /*DO NOT USE IF YOUR SINGLETON HAS MANY USAGES!*/
    /*USE ONLY IF ITS ESSENTIAL, BECAUSE LOADING FROM RESOURCES WASTES MEMORY ALOT!*/

    private static T _self;

    protected ScriptableSingleton() {}

    /// <summary>
    /// Loads lazily on first access. Without a ResourcesPathAttribute on T, or with nothing at that
    /// path, self stays null and every access retries.
    /// </summary>
    public static T self {
        get {
            if (_self == null) {
                Type type = typeof(T);

                //Extract path to file.
                object[] pathAttributes = type.GetCustomAttributes(typeof(ResourcesPathAttribute), false);
                if(pathAttributes.Length > 0) 
                {
                	string path = ((ResourcesPathAttribute)pathAttributes[0]).path;
                	_self = Resources.Load<T>(path);
                }
            }
            return _self;
        }
    }

}
