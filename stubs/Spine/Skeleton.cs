// Stand-in for the Spine runtime's Spine.Skeleton (runtime not available here): skin, colour and time, no bones drawn.
using System;

namespace Spine;

public class Skeleton
{
    private float r = 1, g = 1, b = 1, a = 1;

    public Skeleton(SkeletonData data)
    {
        if (data == null)
            throw new ArgumentNullException("data", "data cannot be null.");
        Data = data;
    }

    public SkeletonData Data { get; private set; }
    public Skin Skin { get; set; }
    public float Time { get; set; }
    public float R { get { return r; } set { r = value; } }
    public float G { get { return g; } set { g = value; } }
    public float B { get { return b; } set { b = value; } }
    public float A { get { return a; } set { a = value; } }

    public void SetSkin(string skinName)
    {
        Skin foundSkin = Data.FindSkin(skinName);
        if (foundSkin == null)
            throw new ArgumentException("Skin not found: " + skinName, "skinName");
        SetSkin(foundSkin);
    }

    public void SetSkin(Skin newSkin)
    {
        Skin = newSkin;
    }

    public void SetToSetupPose()
    {
        SetBonesToSetupPose();
        SetSlotsToSetupPose();
    }

    public void SetBonesToSetupPose()
    {
    }

    public void SetSlotsToSetupPose()
    {
    }

    public void Update(float delta)
    {
        Time += delta;
    }
}
