// Stand-in for the Spine runtime's Spine.AnimationState (which animation plays on each track and for how long) and AnimationStateData.
using System;
using System.Collections.Generic;

namespace Spine;

public class AnimationState
{
    private readonly List<TrackEntry> tracks = new List<TrackEntry>();

    public AnimationState(AnimationStateData data) => Data = data ?? throw new ArgumentNullException("data", "data cannot be null.");

    public AnimationStateData Data { get; private set; }

    /// <summary>
    /// Only adds delta to each track's time. The Spine runtime also applies state and entry time
    /// scales and advances mixing and queued entries.
    /// </summary>
    public void Update(float delta)
    {
        foreach (TrackEntry entry in tracks)
        {
            if (entry != null)
                entry.TrackTime += delta;
        }
    }

    public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
    {
        Animation animation = Data.SkeletonData.FindAnimation(animationName);
        if (animation == null)
            throw new ArgumentException("Animation not found: " + animationName, "animationName");
        return SetAnimation(trackIndex, animation, loop);
    }

    public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
    {
        if (animation == null)
            throw new ArgumentNullException("animation", "animation cannot be null.");
        TrackEntry entry = new TrackEntry(animation, loop);
        while (tracks.Count <= trackIndex)
            tracks.Add(null);
        tracks[trackIndex] = entry;
        return entry;
    }

    public TrackEntry GetCurrent(int trackIndex) => trackIndex < 0 || trackIndex >= tracks.Count ? null : tracks[trackIndex];

    public void ClearTrack(int trackIndex)
    {
        if (trackIndex >= 0 && trackIndex < tracks.Count)
            tracks[trackIndex] = null;
    }

    public void ClearTracks() => tracks.Clear();
}

public class AnimationStateData
{
    public AnimationStateData(SkeletonData skeletonData) => SkeletonData = skeletonData ?? throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");

    public SkeletonData SkeletonData { get; private set; }
}
