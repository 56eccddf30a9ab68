// Stand-in for VoxelBusters Native Plugins' RateMyApp (the store review prompt is an outside service).
using UnityEngine;

namespace VoxelBusters.NativePlugins;

public class RateMyApp : MonoBehaviour
{
    public int reviewRequests;

    public void AskForReview()
    {
        reviewRequests++;
        Debug.Log("RateMyApp: ask for review");
    }
}
