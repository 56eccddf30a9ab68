// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation (runtime not available here): keeps the animation state of a world-space skeleton, draws nothing.
using System;
using UnityEngine;

namespace Spine.Unity;

public class SkeletonAnimation : SkeletonRenderer
{
    public float timeScale = 1;
    public bool loop;

    [SerializeField] protected string _animationName;

    [NonSerialized] public Spine.AnimationState state;

    public Spine.AnimationState AnimationState
    {
        get { return state; }
    }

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
            {
                state.ClearTrack(0);
            }
            else
            {
                Spine.Animation animation = skeletonDataAsset.GetSkeletonData(false).FindAnimation(value);
                if (animation != null)
                    state.SetAnimation(0, animation, loop);
            }
        }
    }

    public override void ClearState()
    {
        base.ClearState();
        if (state != null)
            state.ClearTracks();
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
        {
            Spine.Animation animation = skeletonDataAsset.GetSkeletonData(false).FindAnimation(_animationName);
            if (animation != null)
                state.SetAnimation(0, animation, loop);
        }
    }

    void Update()
    {
        Update(Time.deltaTime);
    }

    public void Update(float deltaTime)
    {
        if (!valid)
            return;
        deltaTime *= timeScale;
        skeleton.Update(deltaTime);
        state.Update(deltaTime);
    }
}
