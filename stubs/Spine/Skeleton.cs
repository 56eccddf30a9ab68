// Stand-in for the Spine runtime's Spine.Skeleton (skin, colour and time, no bones drawn) and SkeletonData (the animations and skins of a skeleton).
using System;
using System.Collections.Generic;

namespace Spine;

public class Skeleton
{
    public Skeleton(SkeletonData data) => Data = data ?? throw new ArgumentNullException("data", "data cannot be null.");

    public SkeletonData Data { get; private set; }
    public Skin Skin { get; set; }
    public float Time { get; set; }
    public float R { get; set; } = 1;
    public float G { get; set; } = 1;
    public float B { get; set; } = 1;
    public float A { get; set; } = 1;

    public void SetSkin(string skinName) => Skin = Data.FindSkin(skinName) ?? throw new ArgumentException("Skin not found: " + skinName, "skinName");
    public void SetSkin(Skin newSkin) => Skin = newSkin;
    /// <summary>
    /// Does nothing in this stub, whereas the Spine runtime resets bones and slots to the setup
    /// pose.
    /// </summary>
    public void SetToSetupPose() { }
    public void Update(float delta) => Time += delta;
}

public class SkeletonData
{
    public string Name { get; set; }
    public List<Animation> Animations { get; } = new List<Animation>();
    public List<Skin> Skins { get; } = new List<Skin>();

    public Animation FindAnimation(string animationName)
    {
        if (animationName == null)
            throw new ArgumentNullException("animationName", "animationName cannot be null.");
        return Animations.Find(animation => animation.Name == animationName);
    }

    public Skin FindSkin(string skinName)
    {
        if (skinName == null)
            throw new ArgumentNullException("skinName", "skinName cannot be null.");
        return Skins.Find(skin => skin.Name == skinName);
    }

    public override string ToString() => Name ?? base.ToString();
}
