// Stand-in for the Spine runtime's Spine.SkeletonData (runtime not available here): the animations and skins of a skeleton.
using System;
using System.Collections.Generic;

namespace Spine;

public class SkeletonData
{
    private readonly List<Animation> animations = new List<Animation>();
    private readonly List<Skin> skins = new List<Skin>();

    public string Name { get; set; }
    public List<Animation> Animations { get { return animations; } }
    public List<Skin> Skins { get { return skins; } }
    public Skin DefaultSkin { get; set; }

    public Animation FindAnimation(string animationName)
    {
        if (animationName == null)
            throw new ArgumentNullException("animationName", "animationName cannot be null.");
        foreach (Animation animation in animations)
        {
            if (animation.Name == animationName)
                return animation;
        }
        return null;
    }

    public Skin FindSkin(string skinName)
    {
        if (skinName == null)
            throw new ArgumentNullException("skinName", "skinName cannot be null.");
        foreach (Skin skin in skins)
        {
            if (skin.Name == skinName)
                return skin;
        }
        return null;
    }

    public override string ToString()
    {
        return Name ?? base.ToString();
    }
}
