// Stand-in for spine-unity's Spine.Unity.SkeletonRenderer (builds the skeleton from its data asset) and SkeletonAnimation (keeps the animation state of a world-space skeleton); nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity;

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName;

    [NonSerialized] public bool valid;
    [NonSerialized] public Skeleton skeleton;

    public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

    public Skeleton Skeleton
    {
        get
        {
            Initialize(false);
            return skeleton;
        }
    }

    public virtual void Awake() => Initialize(false);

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
        SkeletonData skeletonData = skeletonDataAsset?.GetSkeletonData(false);
        if (skeletonData == null)
            return;
        valid = true;
        skeleton = new Skeleton(skeletonData);
        if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != SkeletonDataAsset.DefaultSkinName)
            skeleton.SetSkin(initialSkinName);
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public float timeScale = 1;
    public bool loop;

    [SerializeField] protected string _animationName;

    [NonSerialized] public Spine.AnimationState state;

    public Spine.AnimationState AnimationState => state;

    public string AnimationName
    {
        get
        {
            if (!valid)
                return _animationName;
            TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.Animation.Name;
        }
        set
        {
            if (_animationName == value)
            {
                TrackEntry entry = valid ? state.GetCurrent(0) : null;
                if (entry != null && entry.Loop == loop)
                    return;
            }
            _animationName = value;
            if (!valid)
                return;
            if (string.IsNullOrEmpty(value))
                state.ClearTrack(0);
            else
                SetAnimation(value);
        }
    }

    public override void ClearState()
    {
        base.ClearState();
        state?.ClearTracks();
    }

    public override void Initialize(bool overwrite)
    {
        if (valid && !overwrite)
            return;

        base.Initialize(overwrite);
        if (!valid)
            return;
        state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
        if (!string.IsNullOrEmpty(_animationName))
            SetAnimation(_animationName);
    }

    private void SetAnimation(string name)
    {
        Spine.Animation animation = skeletonDataAsset.GetSkeletonData(false).FindAnimation(name);
        if (animation != null)
            state.SetAnimation(0, animation, loop);
    }

    void Update() => Update(Time.deltaTime);

    /// <summary>
    /// Advances times only. spine-unity's SkeletonAnimation also applies the animation state to the
    /// skeleton's bones.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (!valid)
            return;
        deltaTime *= timeScale;
        skeleton.Update(deltaTime);
        state.Update(deltaTime);
    }
}
