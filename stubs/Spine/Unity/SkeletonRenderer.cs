// Stand-in for spine-unity's Spine.Unity.SkeletonRenderer (runtime not available here): builds the skeleton from its data asset, draws nothing.
using System;
using UnityEngine;

namespace Spine.Unity;

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName;

    [NonSerialized] public bool valid;
    [NonSerialized] public Skeleton skeleton;

    public SkeletonDataAsset SkeletonDataAsset
    {
        get { return skeletonDataAsset; }
    }

    public Skeleton Skeleton
    {
        get
        {
            Initialize(false);
            return skeleton;
        }
    }

    public virtual void Awake()
    {
        Initialize(false);
    }

    public virtual void ClearState()
    {
        skeleton = null;
        valid = false;
    }

    public virtual void Initialize(bool overwrite)
    {
        if (valid && !overwrite)
            return;

        ClearState();

        if (skeletonDataAsset == null)
            return;
        SkeletonData skeletonData = skeletonDataAsset.GetSkeletonData(false);
        if (skeletonData == null)
            return;

        valid = true;
        skeleton = new Skeleton(skeletonData);
        if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != SkeletonDataAsset.DefaultSkinName)
            skeleton.SetSkin(initialSkinName);
    }
}
