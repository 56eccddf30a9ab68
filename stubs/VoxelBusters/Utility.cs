// Stand-in for VoxelBusters Native Plugins' Utility component, reached as NPBinding.Utility, and its RateMyApp (the store review prompt is an outside service).
using UnityEngine;

namespace VoxelBusters.NativePlugins;

public class Utility : MonoBehaviour
{
    public RateMyApp RateMyApp => GetComponent<RateMyApp>() ?? gameObject.AddComponent<RateMyApp>();
}

public class RateMyApp : MonoBehaviour
{
    public int reviewRequests;

    public void AskForReview()
    {
        reviewRequests++;
        Debug.Log("RateMyApp: ask for review");
    }
}
