// Stand-in for VoxelBusters Native Plugins' Utility component, reached as NPBinding.Utility (an outside service).
using UnityEngine;

namespace VoxelBusters.NativePlugins;

public class Utility : MonoBehaviour
{
    public RateMyApp RateMyApp
    {
        get
        {
            RateMyApp rateMyApp = GetComponent<RateMyApp>();
            if (rateMyApp == null)
                rateMyApp = gameObject.AddComponent<RateMyApp>();
            return rateMyApp;
        }
    }
}
