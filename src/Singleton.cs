using UnityEngine;
using System.Linq;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour 
{
    [Header("Options - Singleton")]
    public bool doNotDestroyOnLoad = false;

    private static T _self;

    // Check if there is allready given instance of this type in the scene, if not
    // search for it in the game object in the scene
    public static T self 
    {
        get 
        {
            if (_self == null) 
            {
                // FindObjectOfType skips inactive objects, so an inactive instance is found only
                // after it calls UpdateSingletonReference.
                _self = FindObjectOfType<T>();
            }
            return _self;
        }
    }

    //Use this if you need to activate and deactivate singletons
    //this is not needed usually, but when used prevent from situations\
    //in which its Awake is not called but singleton is used!
    protected void UpdateSingletonReference() {
        if(_self == null)
        {
            _self = this as T;
        }
        else if (_self != null && _self != this && !allowMultipleInstances)
        {
            DestroyImmediate(gameObject);
        }
    }

    protected virtual bool allowMultipleInstances => false;

    protected virtual void Awake()
    {
        UpdateSingletonReference();
        // Checked after registration, so only the instance kept as self persists across scene
        // loads.
        if (doNotDestroyOnLoad && Singleton<T>.self == this)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
