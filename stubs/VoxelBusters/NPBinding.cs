// Stand-in for VoxelBusters Native Plugins' NPBinding, the entry to the native services (outside services), made on first use.
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : MonoBehaviour
{
    private static NPBinding s_Instance;

    private static NPBinding Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<NPBinding>();
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("NPBinding");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<NPBinding>();
                }
            }
            return s_Instance;
        }
    }

    public static NPUI UI => Instance.Get<NPUI>();
    public static Utility Utility => Instance.Get<Utility>();

    private T Get<T>() where T : Component => GetComponent<T>() ?? gameObject.AddComponent<T>();
}
