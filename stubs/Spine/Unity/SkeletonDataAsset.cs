// Stand-in for spine-unity's Spine.Unity.SkeletonDataAsset: the skeleton's animations (name, duration) and skin names, listed instead of read from exported files.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity;

public class SkeletonDataAsset : ScriptableObject
{
    [Serializable]
    public class AnimationEntry
    {
        public string name;
        public float duration;

        public AnimationEntry() { }

        public AnimationEntry(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public const string DefaultSkinName = "default";

    public List<AnimationEntry> animations = new List<AnimationEntry>();
    public List<string> skins = new List<string>();

    [NonSerialized] private SkeletonData skeletonData;
    [NonSerialized] private AnimationStateData stateData;

    /// <summary>
    /// quiet is ignored here; in spine-unity it suppresses the error logs when loading fails.
    /// </summary>
    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (skeletonData != null)
            return skeletonData;
        SkeletonData data = new SkeletonData { Name = name };
        data.Skins.Add(new Skin(DefaultSkinName));
        if (skins != null)
        {
            foreach (string skinName in skins)
            {
                if (!string.IsNullOrEmpty(skinName) && data.FindSkin(skinName) == null)
                    data.Skins.Add(new Skin(skinName));
            }
        }
        if (animations != null)
        {
            foreach (AnimationEntry entry in animations)
            {
                if (entry != null && !string.IsNullOrEmpty(entry.name) && data.FindAnimation(entry.name) == null)
                    data.Animations.Add(new Animation(entry.name, entry.duration));
            }
        }
        skeletonData = data;
        stateData = new AnimationStateData(data);
        return skeletonData;
    }

    public AnimationStateData GetAnimationStateData()
    {
        if (stateData == null)
            GetSkeletonData(false);
        return stateData;
    }
}
