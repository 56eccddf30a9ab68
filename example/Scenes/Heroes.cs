/*
 * Defines the hero roster and builds the Spine skeleton data and one model asset per hero. heroIds
 * serves as the skin list here and as the source of the hero counts and NPC IDs used by other
 * builders. heroAnimations pairs index by index with heroAnimationDurations. BuildHeroModels must
 * run before HeroModel, before any builder that reads heroSkeletonData, and before CharacterBody
 * reads movementIndicatorPrefab.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static partial class Game
{
    static readonly string[] heroIds = { "profesor", "hela", "cowboy", "zombie" };

    /// <summary>
    /// Each inner array lists three of the four heroIds. BuildNotebook uses only the outer length,
    /// 3, to size its pages.
    /// </summary>
    static readonly string[][] heroMutations = {
        new[] { "profesor", "hela", "cowboy" },
        new[] { "profesor", "cowboy", "zombie" },
        new[] { "hela", "cowboy", "zombie" },
    };

    static readonly string[] heroAnimations = {
        "idle", "run", "walk", "arm", "idle_arm", "fly", "fly_end", "teleport_in", "teleport", "death", "zwiazanie"
    };

    /// <summary>
    /// Needs at least as many entries as heroAnimations, since SpineData indexes durations by
    /// animation index; for example, "death" at index 9 gets 0.8f.
    /// </summary>
    static readonly float[] heroAnimationDurations = {
        1f, 0.5f, 0.5f, 0.15f, 1f, 0.5f, 0.2f, 0.6f, 0.6f, 0.8f, 1f
    };

    static List<PlayerModel> heroModels;
    static SkeletonDataAsset heroSkeletonData;

    static SkeletonDataAsset SpineData(string name, string[] animations, float[] durations, params string[] skins)
    {
        return Host.Asset(() =>
        {
            SkeletonDataAsset data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            data.name = name;
            // A shorter durations array throws IndexOutOfRangeException, and extra durations are
            // ignored.
            for (int i = 0; i < animations.Length; i++)
                data.animations.Add(new SkeletonDataAsset.AnimationEntry(animations[i], durations[i]));
            data.skins.AddRange(skins);
            return data;
        });
    }

    static SkeletonDataAsset SpineData(string name, string animation, float duration)
    {
        // Passes no skins, so the params array is empty.
        return SpineData(name, new[] { animation }, new[] { duration });
    }

    static PlayerModel HeroModel(string characterID)
    {
        // Returns null when no model has that characterID, and throws if BuildHeroModels has not
        // yet filled heroModels.
        return heroModels.Find(x => x.characterID == characterID);
    }

    static void BuildHeroModels()
    {
        // Assigned first, because each model lambda below reads this static field.
        heroSkeletonData = SpineData("heroes_SkeletonData", heroAnimations, heroAnimationDurations, heroIds);

        LineShooter lineShooter = Host.Asset(() =>
        {
            GameObject node = Node("LineShooter", null);
            LineShooter shooter = node.AddComponent<LineShooter>();
            shooter.line = Node("Line", node.transform, typeof(SpriteRenderer)).transform;
            shooter.arrowhead = Node("Arrowhead", node.transform, typeof(SpriteRenderer)).transform;
            return shooter;
        });

        movementIndicatorPrefab = Host.Asset(() =>
            Node("MovementDirectionIndicator", null, typeof(SpriteRenderer)).AddComponent<MovementDirectionIndicator>());

        heroModels = new List<PlayerModel>();
        foreach (string id in heroIds)
        {
            // A C# foreach gives each iteration a fresh id variable, so every lambda gets its own
            // hero ID and skin. All models share the one lineShooter asset.
            heroModels.Add(Host.Asset(() =>
            {
                GameObject node = Node("PlayerModel_" + id, null, typeof(MeshRenderer));
                SkeletonAnimation skeleton = node.AddComponent<SkeletonAnimation>();
                skeleton.skeletonDataAsset = heroSkeletonData;
                skeleton.initialSkinName = id;

                PlayerModel model = node.AddComponent<PlayerModel>();
                model.characterID = id;
                model.animator = node.AddComponent<SpineAnimator>();
                model.lineShooterPrefab = lineShooter;
                model.movementEffect = Node("MovementEffect", node.transform, typeof(SpriteRenderer));
                return model;
            }));
        }
    }
}
