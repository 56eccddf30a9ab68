// Stand-in for the Spine runtime's Spine.AnimationStateData (runtime not available here).
using System;

namespace Spine;

public class AnimationStateData
{
    public AnimationStateData(SkeletonData skeletonData)
    {
        if (skeletonData == null)
            throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");
        SkeletonData = skeletonData;
    }

    public SkeletonData SkeletonData { get; private set; }
    public float DefaultMix { get; set; }
}
