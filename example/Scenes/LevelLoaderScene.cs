/*
 * Builds the level loader scene: a main camera, the player body and the in-level hint canvas.
 * CharacterBody sets up a kinematic 2D body with a collider and child anchors for any
 * TutorialCharacterController type. DialogHint makes a hint with one page per string.
 * movementIndicatorPrefab is only declared here; BuildHeroModels fills it, so it must run before
 * CharacterBody, or the player gets null.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static MovementDirectionIndicator movementIndicatorPrefab;

    static void BuildLevelLoader()
    {
        CameraNode("Main Camera", null, "MainCamera");
        BuildPlayer();
        BuildGameplayHints();
    }

    static void BuildPlayer()
    {
        GameObject node = CharacterBody<PlayerControler>("Player").gameObject;
        node.tag = "Player";
        // Uses the layer index looked up by the name "Player", in addition to the "Player" tag.
        node.layer = LayerMask.NameToLayer("Player");
    }

    static T CharacterBody<T>(string name) where T : TutorialCharacterController
    {
        GameObject node = Node(name, null);
        T character = node.AddComponent<T>();
        // Kinematic, so physics forces and gravity do not move the body.
        node.AddComponent<Rigidbody2D>().isKinematic = true;

        BoxCollider2D collider = node.AddComponent<BoxCollider2D>();
        // With offset 0.4 and height 0.8, the box spans y = 0 to y = 0.8 and is 0.5 wide, so the
        // node's origin sits at its bottom edge.
        collider.size = new Vector2(0.5f, 0.8f);
        collider.offset = new Vector2(0f, 0.4f);
        character.myCollider = collider;

        character.modelContainer = Node("ModelContainer", node.transform).transform;
        character.lineShooterContainer = Node("LineShooterContainer", node.transform).transform;
        // The line shooter anchor at 0.5 and the raycast origin at 0.25 both sit inside that 0 to
        // 0.8 box.
        character.lineShooterContainer.localPosition = new Vector3(0f, 0.5f, 0f);
        character.raycastOrigin = Node("RaycastOrigin", node.transform).transform;
        character.raycastOrigin.localPosition = new Vector3(0f, 0.25f, 0f);

        // Movement and line shooting share one mask built from the Tiles layer.
        character.movementMask = character.lineShootMask = LayerMask.GetMask("Tiles");
        character.movementIndicatorPrefab = movementIndicatorPrefab;
        return character;
    }

    static T DialogHint<T>(string name, Transform parent, params string[] pages) where T : GameplayDialogHint
    {
        GameObject node = Inactive(UINode(name, parent));
        T hint = node.AddComponent<T>();
        // Pages are named from Page1, so three strings give Page1 to Page3 and no strings give a
        // hint with no pages.
        for (int i = 0; i < pages.Length; i++)
        {
            GameObject page = Inactive(UINode("Page" + (i + 1), node.transform));
            Label("Text", page.transform, pages[i]);
        }
        return hint;
    }

    static void BuildGameplayHints()
    {
        Canvas canvas = CanvasNode("GameplayHints", null);
        GameplayHintManager manager = canvas.gameObject.AddComponent<GameplayHintManager>();
        manager.content = Inactive(UINode("Content", canvas.transform));

        GameObject tutorialNode = Inactive(UINode("MovementTutorial", canvas.transform));
        MovementTutorial tutorial = tutorialNode.AddComponent<MovementTutorial>();
        tutorial.content = Inactive(UINode("Content", tutorialNode.transform));
        // The collect-vials hint sits under the movement tutorial's content and is given only to
        // the tutorial; it is not added to manager.hints.
        GameplayHintCollectVials collectVials = DialogHint<GameplayHintCollectVials>("Hint_CollectVials", tutorial.content.transform,
            "COLLECT ALL THE VIALS TO FINISH THE LEVEL");
        collectVials.highlighter = collectVials.gameObject.AddComponent<ImageEffectHighlighter>();
        tutorial.collectVialsHint = collectVials;
        tutorial.finger = Picture("Finger", tutorialNode.transform).gameObject;
        tutorial.finger.AddComponent<MovementTutorialFinger>();

        GameplayHintTapToGrab tapToGrab = DialogHint<GameplayHintTapToGrab>("Hint_TapToGrab", manager.content.transform,
            "TAP THE SCREEN TO SHOOT YOUR LINE AND FLY TO THE OTHER SIDE");
        tapToGrab.highlighter = tapToGrab.gameObject.AddComponent<ImageEffectHighlighter>();
        tapToGrab.tutorial = tutorialNode;
        // manager.hints gets tap-to-grab first, then collect-bolts. tapToGrab also holds the
        // movement tutorial node.
        manager.hints.Add(tapToGrab);

        GameplayHintCollectBolts collectBolts = DialogHint<GameplayHintCollectBolts>("Hint_CollectBolts", manager.content.transform,
            "COLLECT BOLTS TO POWER THE WARP MACHINE");
        collectBolts.highlighter = collectBolts.gameObject.AddComponent<ImageEffectHighlighter>();
        manager.hints.Add(collectBolts);
    }
}
