// Stand-in for spine-unity's Spine.Unity.SkeletonGraphic: keeps the animation state of a UI skeleton, draws nothing.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity;

public class SkeletonGraphic : MaskableGraphic
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName = SkeletonDataAsset.DefaultSkinName;
    public string startingAnimation;
    public float timeScale = 1f;
    public bool freeze;

    [NonSerialized] protected Skeleton skeleton;
    [NonSerialized] protected Spine.AnimationState state;

    public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

    public Skeleton Skeleton
    {
        get
        {
            Initialize(false);
            return skeleton;
        }
    }

    public Spine.AnimationState AnimationState
    {
        get
        {
            Initialize(false);
            return state;
        }
    }

    public bool IsValid => skeleton != null;

    protected override void Awake()
    {
        base.Awake();
        if (!IsValid)
            Initialize(false);
    }

    public virtual void Update()
    {
        if (freeze)
            return;
        Update(Time.deltaTime);
    }

    public virtual void Update(float deltaTime)
    {
        if (!IsValid)
            return;
        deltaTime *= timeScale;
        skeleton.Update(deltaTime);
        state.Update(deltaTime);
    }

    /// <summary>
    /// Empty here, whereas spine-unity's SkeletonGraphic rebuilds its mesh in LateUpdate.
    /// </summary>
    public void LateUpdate() { }

    public void Initialize(bool overwrite)
    {
        if (IsValid && !overwrite)
            return;
        SkeletonData skeletonData = skeletonDataAsset?.GetSkeletonData(false);
        if (skeletonData == null)
            return;
        state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
        skeleton = new Skeleton(skeletonData);
        if (!string.IsNullOrEmpty(initialSkinName))
            skeleton.SetSkin(initialSkinName);
        if (!string.IsNullOrEmpty(startingAnimation))
        {
            Spine.Animation animation = skeletonData.FindAnimation(startingAnimation);
            if (animation != null)
            {
                // Always plays without looping here; spine-unity uses its startingLoop field.
                state.SetAnimation(0, animation, false);
                Update(0);
            }
        }
    }
}
