/*
 * Builds the level prefabs for game mechanics, each handed to LevelPrefab with a fixed numeric id
 * and a callback that assembles its GameObject hierarchy. BuildMechanicPrefabs first creates the
 * shared Spine data assets and pipe segment prefabs. The callbacks capture those assets and use
 * Node, SpriteNode, SkeletonNode and TriggerNode to build children, then point the mechanic
 * component's fields at them. Solid gives a node the "Tiles" layer and a blocking box collider.
 * LightPrefab builds both light casters from one generic recipe.
 */
using Brinonex;
using Spine.Unity;
using UnityEngine;

public static partial class Game
{
    /// <summary>
    /// Ids handed to LevelPrefab together with their builders; keep each one distinct from the
    /// others in this list.
    /// </summary>
    public const long LeverID = 40;
    public const long TrapBalkID = 41;
    public const long PortalID = 42;
    public const long PipeSystemID = 43;
    public const long ShatteringBlockID = 44;
    public const long CollectableKeyID = 45;
    public const long ObstacleGateID = 46;
    public const long SceneRoomID = 47;
    public const long CircleLightID = 48;
    public const long ConeLightID = 49;

    /// <summary>
    /// Adds a child named "Skeleton" under parent and assigns the data asset; callers then set its
    /// animation or keep a reference to it.
    /// </summary>
    static SkeletonAnimation SkeletonNode(Transform parent, SkeletonDataAsset data)
    {
        SkeletonAnimation skeleton = Node("Skeleton", parent, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = data;
        return skeleton;
    }

    static SpriteRenderer SpriteNode(string name, Transform parent)
    {
        return Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Moves node to the "Tiles" layer, adds a solid BoxCollider2D of the given size, then adds and
    /// returns T. Light casters raycast against this same layer (see LightPrefab).
    /// </summary>
    static T Solid<T>(GameObject node, Vector2 size) where T : Component
    {
        node.layer = LayerMask.NameToLayer("Tiles");
        node.AddComponent<BoxCollider2D>().size = size;
        return node.AddComponent<T>();
    }

    /// <summary>
    /// Builds one segment asset through Host.Asset. turn picks PipeSegmnetTurn instead of
    /// PipeSegment, and that choice also moves the exit anchor.
    /// </summary>
    static PipeSegment PipeSegmentPrefab(string name, bool turn)
    {
        return Host.Asset(() =>
        {
            GameObject node = Node(name, null, typeof(SpriteRenderer));
            PipeSegment segment = turn ? Solid<PipeSegmnetTurn>(node, Vector2.one) : Solid<PipeSegment>(node, Vector2.one);
            segment.model = node.GetComponent<SpriteRenderer>();
            segment.blockCollider = node.GetComponent<BoxCollider2D>();
            segment.hatch = SpriteNode("Hatch", node.transform);
            // The hatch sprite exists from the start but stays hidden.
            segment.hatch.enabled = false;
            GameObject trigger = Node("Trigger", node.transform);
            // The trigger sits 0.7 above the segment's centre, apart from the solid 1×1 block
            // collider, and starts disabled.
            trigger.transform.localPosition = new Vector3(0f, 0.7f, 0f);
            BoxCollider2D triggerCollider = trigger.AddComponent<BoxCollider2D>();
            triggerCollider.isTrigger = true;
            triggerCollider.size = new Vector2(0.6f, 0.4f);
            triggerCollider.enabled = false;
            segment.trigger = trigger.AddComponent<PhyisicsMessagePasser>();
            // The message passer gets an explicit reference to the trigger collider it should use.
            segment.trigger.usedCollider = triggerCollider;
            segment.entryAnchor = Node("EntryAnchor", node.transform).transform;
            segment.entryAnchor.localPosition = new Vector3(0f, 0.5f, 0f);
            segment.exitAnchor = Node("ExitAnchor", node.transform).transform;
            // A straight segment runs from entry (0, 0.5) down to exit (0, -0.5). A turn runs from
            // the same entry to (0.5, 0), on its right side.
            segment.exitAnchor.localPosition = turn ? new Vector3(0.5f, 0f, 0f) : new Vector3(0f, -0.5f, 0f);
            return segment;
        });
    }

    static void BuildMechanicPrefabs()
    {
        SkeletonDataAsset leverData = SpineData("lever_SkeletonData", new[] { "in", "out" }, new[] { 0.3f, 0.3f });
        SkeletonDataAsset portalData = SpineData("portal_SkeletonData", new[] { "idle", "teleport" }, new[] { 1f, 0.5f });
        SkeletonDataAsset shatterData = SpineData("shattering_SkeletonData", "shatter", 0.5f);
        PipeSegment straight = PipeSegmentPrefab("PipeSegment", false);
        // Three entries but only two prefabs: indexes 0 and 1 both give the same straight segment,
        // and index 2 gives the turn. The PipeSystem builder captures this array.
        PipeSegment[] segments = { straight, straight, PipeSegmentPrefab("PipeSegmentTurn", true) };

        LevelPrefab(LeverID, "Lever", () =>
        {
            GameObject node = TriggerNode("Lever", 0.4f);
            // This relies on TriggerNode having added a CircleCollider2D. The offset raises the
            // circle 0.4 above the pivot.
            node.GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.4f);
            Lever lever = node.AddComponent<Lever>();
            lever.skeleton = SkeletonNode(node.transform, leverData);
            lever.connectionDot = SpriteNode("ConnectionDot", node.transform);
            return node;
        });

        LevelPrefab(TrapBalkID, "TrapBalk", () =>
        {
            // The Rigidbody2D is on the root, while the trigger collider lives on the Model child.
            GameObject node = Node("TrapBalk", null, typeof(Rigidbody2D));
            TrapBalk trap = node.AddComponent<TrapBalk>();
            GameObject model = Node("Model", node.transform, typeof(SpriteRenderer));
            BoxCollider2D collider = model.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(2f, 0.3f);
            // With a width of 2 and an offset of -1, the trigger spans x from -2 to 0 in model
            // space, so it extends only to the left of the pivot.
            collider.offset = new Vector2(-1f, 0f);
            trap.modelTransform = model.transform;
            trap.modelRenderer = model.GetComponent<SpriteRenderer>();
            trap.connectionColorBar = SpriteNode("ConnectionColorBar", node.transform);
            return node;
        });

        LevelPrefab(PortalID, "Portal", () =>
        {
            GameObject node = TriggerNode("Portal", 0.3f);
            Portal portal = node.AddComponent<Portal>();
            portal.myCollider = node.GetComponent<CircleCollider2D>();
            portal.myCollider.offset = new Vector2(0f, 0.4f);
            portal.skeleton = SkeletonNode(node.transform, portalData);
            // The exit point is a plain child transform that Portal reads as its local exit
            // position.
            portal.localExitPoint = Node("ExitPoint", node.transform).transform;
            return node;
        });

        LevelPrefab(PipeSystemID, "PipeSystem", () =>
        {
            GameObject node = Node("PipeSystem", null);
            node.AddComponent<PipeSystem>().segmentPrefabs = segments;
            return node;
        });

        LevelPrefab(ShatteringBlockID, "ShatteringBlock", () =>
        {
            GameObject node = Node("ShatteringBlock", null);
            BoxCollider2D trigger = node.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(1f, 2f);
            // The outer trigger is 1×2, raised by 0.5, so it covers y from -0.5 to 1.5 around the
            // block.
            trigger.offset = new Vector2(0f, 0.5f);
            ObstacleShatteringBlock block = node.AddComponent<ObstacleShatteringBlock>();
            block.modelIdle = SpriteNode("ModelIdle", node.transform);
            // The idle sprite child carries the solid collider on the "Tiles" layer, while the
            // root keeps only the trigger.
            block.modelIdle.gameObject.layer = LayerMask.NameToLayer("Tiles");
            block.collisionBox = block.modelIdle.gameObject.AddComponent<BoxCollider2D>();
            block.modelShattering = SkeletonNode(node.transform, shatterData);
            block.modelShattering.AnimationName = "shatter";
            // The shatter skeleton is preset to "shatter" but starts inactive, so only the idle
            // model shows at first.
            block.modelShattering.gameObject.SetActive(false);
            return node;
        });

        // The key needs nothing beyond a trigger of radius 0.3 carrying a CollectableKey.
        LevelPrefab(CollectableKeyID, "CollectableKey", () => TriggerNode("CollectableKey", 0.3f, typeof(CollectableKey)));

        // The gate is a solid 1×3 block on the "Tiles" layer.
        LevelPrefab(ObstacleGateID, "ObstacleGate", () => Solid<ObstacleGate>(Node("ObstacleGate", null), new Vector2(1f, 3f)).gameObject);

        LevelPrefab(SceneRoomID, "SceneRoom", () =>
        {
            GameObject node = Node("SceneRoom", null);
            // The room area goes on "Ignore Raycast", and its trigger is left at the default
            // collider size.
            node.layer = LayerMask.NameToLayer("Ignore Raycast");
            BoxCollider2D area = node.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            node.AddComponent<SceneRoom>().area = area;
            // SceneRoom alone here sets serializeUnityComponents on the returned prefab.
            // BrinonexDatabase.CanDeserializeUnityComponents reports this flag for the prefab's
            // id.
            return node;
        }).GetComponent<BrinonexSerializerPrefab>().serializeUnityComponents = true;

        LightPrefab<CircleLightCaster>(CircleLightID, "CircleLight");
        LightPrefab<ConeLightCaster>(ConeLightID, "ConeLight");
    }

    /// <summary>
    /// T is bound dynamically, so meshFilter, meshRenderer and raycastMask are resolved at run
    /// time. A T without those members throws a binder exception when the builder runs, not at
    /// compile time.
    /// </summary>
    static void LightPrefab<T>(long id, string name) where T : MonoBehaviour
    {
        LevelPrefab(id, name, () =>
        {
            GameObject node = Node(name, null);
            dynamic caster = node.AddComponent<T>();
            GameObject mesh = Node("Mesh", node.transform, typeof(MeshFilter), typeof(MeshRenderer));
            caster.meshFilter = mesh.GetComponent<MeshFilter>();
            caster.meshRenderer = mesh.GetComponent<MeshRenderer>();
            // The mask holds only "Tiles", so lights are blocked by tiles and by nodes made with
            // Solid.
            caster.raycastMask = (LayerMask)LayerMask.GetMask("Tiles");
            return node;
        });
    }
}
