/*
 * Builds the level object database. Each LevelPrefab call builds an asset, tags it with a
 * BrinonexSerializerPrefab carrying a fixed database ID, and registers it under
 * "BrinonexDatabase/" plus its name. IDs are grouped: 1 to 5 for level setup objects, 10 and 11
 * for collectables, 20 upward for rescuable heroes and 30 for spikes. boltSkeletonData is created
 * here, while the hero NPCs use heroSkeletonData, which BuildHeroModels has to set first. The
 * mechanic prefabs are built last.
 */
using System;
using Brinonex;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    public const long LevelCameraID = 1;
    public const long StartPositionID = 2;
    public const long TilesManagerID = 3;
    public const long BorderScreenOverlayID = 4;
    public const long BackgroundColorPlaneID = 5;
    public const long CollectableVialID = 10;
    public const long CollectableBoltID = 11;
    public const long TrapSpikesID = 30;

    /// <summary>
    /// Offsets the hero's position in heroIds from 20: profesor 20, hela 21, cowboy 22, zombie 23.
    /// An ID that is not in heroIds gives 19, because IndexOf returns -1.
    /// </summary>
    public static long CollectableNPCID(string characterID)
    {
        return 20 + Array.IndexOf(heroIds, characterID);
    }

    static SkeletonDataAsset boltSkeletonData;

    /// <summary>
    /// The name is set after build returns, so it replaces whatever name build gave the node.
    /// canSaveChildren defaults to false.
    /// </summary>
    static GameObject LevelPrefab(long id, string name, Func<GameObject> build, bool canSaveChildren = false)
    {
        GameObject prefab = Host.Asset(() =>
        {
            GameObject node = build();
            node.name = name;
            BrinonexSerializerPrefab entry = node.AddComponent<BrinonexSerializerPrefab>();
            entry.databaseID = id;
            entry.canSaveChildren = canSaveChildren;
            return node;
        });
        // Registers under the same name given to the node, for example
        // "BrinonexDatabase/CollectableVial".
        Resources.Register("BrinonexDatabase/" + name, prefab);
        return prefab;
    }

    /// <summary>
    /// The trigger circle is added before the listed components, which are then added in the order
    /// given.
    /// </summary>
    static GameObject TriggerNode(string name, float radius, params Type[] components)
    {
        GameObject node = Node(name, null);
        CircleCollider2D collider = node.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
        foreach (Type type in components)
            node.AddComponent(type);
        return node;
    }

    static void BuildBrinonexDatabase()
    {
        boltSkeletonData = SpineData("bolt_SkeletonData", "idle", 1f);

        LevelPrefab(LevelCameraID, "LevelCamera", () =>
        {
            GameObject node = Node("LevelCamera", null, typeof(Camera), typeof(AudioListener), typeof(FlareLayer));
            // z = -10 puts the camera in front of the z = 0 plane. targetCamera is the Camera
            // added to this same node.
            node.transform.position = new Vector3(0, 0, -10);
            CameraControler controler = node.AddComponent<CameraControler>();
            controler.targetCamera = node.GetComponent<Camera>();
            return node;
        });

        LevelPrefab(StartPositionID, "StartPosition", () => Node("StartPosition", null, typeof(StartPosition)));

        LevelPrefab(TilesManagerID, "TilesManager", () => Node("TilesManager", null, typeof(TilesManager)));

        LevelPrefab(BorderScreenOverlayID, "BorderScreenOverlay", () =>
        {
            Canvas canvas = CanvasNode("BorderScreenOverlay", null);
            BorderScreenOverlay overlay = canvas.gameObject.AddComponent<BorderScreenOverlay>();
            overlay.canvas = canvas;
            overlay.images = new Image[] { Picture("Left", canvas.transform), Picture("Right", canvas.transform) };
            // Each image gets its own new 64 by 64 texture and a sprite covering all of it, with a
            // centred pivot.
            foreach (Image image in overlay.images)
                image.sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            return canvas.gameObject;
        });

        LevelPrefab(BackgroundColorPlaneID, "BackgroundColorPlane", () =>
        {
            GameObject node = Node("BackgroundColorPlane", null, typeof(SpriteRenderer));
            node.AddComponent<BackgroundColorPlane>().spriteRenderer = node.GetComponent<SpriteRenderer>();
            return node;
        });

        LevelPrefab(CollectableVialID, "CollectableVial", () => TriggerNode("CollectableVial", 0.3f, typeof(CollectableVial)));

        // CollectableBolt is added after TriggerNode rather than through its type list, and its
        // skeleton child uses boltSkeletonData from above.
        LevelPrefab(CollectableBoltID, "CollectableBolt", () =>
        {
            GameObject node = TriggerNode("CollectableBolt", 0.3f);
            CollectableBolt bolt = node.AddComponent<CollectableBolt>();
            bolt.skeleton = Node("Skeleton", node.transform, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
            bolt.skeleton.skeletonDataAsset = boltSkeletonData;
            return node;
        });

        foreach (string id in heroIds)
        {
            // profesor gets no collectable NPC prefab, so ID 20 is not registered in this loop.
            if (id == "profesor")
                continue;
            // Copies id into a local that the lambda captures, so each prefab keeps its own
            // character ID and skin.
            string characterID = id;
            LevelPrefab(CollectableNPCID(characterID), "CollectableNPC_" + characterID, () =>
            {
                GameObject node = TriggerNode("CollectableNPC", 0.4f);
                node.AddComponent<CollectableNPC>().ID = characterID;
                SkeletonAnimation skeleton = Node("Skeleton", node.transform, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
                skeleton.skeletonDataAsset = heroSkeletonData;
                skeleton.initialSkinName = characterID;
                return node;
            });
        }

        LevelPrefab(TrapSpikesID, "TrapSpikes", () =>
        {
            GameObject node = Node("TrapSpikes", null);
            // A trigger box 1 wide and 0.5 high, tagged TRAP-COLLIDER, with TriggerEnterTrap on
            // the same node.
            node.tag = "TRAP-COLLIDER";
            BoxCollider2D collider = node.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(1f, 0.5f);
            node.AddComponent<TriggerEnterTrap>();
            return node;
        });

        // Runs after every prefab above has been registered.
        BuildMechanicPrefabs();
    }
}
