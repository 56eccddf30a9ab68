/*
 * Builds the mechanic tutorial assets. Each is a canvas holding a GameMechanicTutorial subclass, a
 * monitor with a render display, a hidden speaking robot with hidden numbered messages, and a
 * close button. All three tutorials share one tutorial character asset and load the same level
 * asset.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static TutorialCharacterController BuildTutorialCharacter()
    {
        return Host.Asset(() =>
        {
            // The character is tagged "Player" and uses the "profesor" hero model by default.
            TutorialCharacterController character = CharacterBody<TutorialCharacterController>("TutorialCharacter");
            character.defaultModelPrefab = HeroModel("profesor");
            character.gameObject.tag = "Player";
            return character;
        });
    }

    static GameMechanicTutorial MechanicTutorial<T>(string name, TutorialCharacterController character, params string[] messages) where T : GameMechanicTutorial
    {
        // The explicit type argument makes Host.Asset return the base tutorial type, even though T
        // is the concrete component.
        return Host.Asset<GameMechanicTutorial>(() =>
        {
            Canvas canvas = CanvasNode(name, null);
            T tutorial = canvas.gameObject.AddComponent<T>();
            // Every tutorial gets this same level asset, whichever mechanic it shows.
            tutorial.sceneAsset = Resources.Load<TextAsset>("Levels/MainStory/World02/Map04");
            tutorial.characterControllerPrefab = character;
            Overlay("Background", canvas.transform, new Color(0, 0, 0, 0.7f));

            GameObject monitor = UINode("Monitor", canvas.transform, typeof(TutorialRenderer));
            tutorial.monitor = monitor.AddComponent<TutorialMonitor>();
            tutorial.monitor.display = UINode("Display", monitor.transform).AddComponent<RawImage>();
            // The monitor shows its picture through an 800×600 RawImage.
            tutorial.monitor.display.rectTransform.sizeDelta = new Vector2(800, 600);

            tutorial.robot = Inactive(UINode("Robot", canvas.transform, typeof(GameplayHintRobotSpeaking)));
            tutorial.robotMessagesContainer = UINode("Messages", tutorial.robot.transform).transform;
            for (int i = 0; i < messages.Length; i++)
                Inactive(Label("Message" + (i + 1), tutorial.robotMessagesContainer, messages[i]).gameObject);
            ButtonNode("CloseButton", canvas.transform, tutorial, "OnCloseButtonClicked", "X");
            return tutorial;
        });
    }

    static GameMechanicTutorial[] BuildMechanicTutorials()
    {
        // One character asset is built here and passed to all three tutorials.
        TutorialCharacterController character = BuildTutorialCharacter();
        return new[] {
            MechanicTutorial<GameMechanicTutorialLever>("LeverTutorial", character,
                "RUN INTO A LEVER TO SWITCH IT", "THE LEVER MOVES THE BALK CONNECTED TO IT"),
            MechanicTutorial<GameMechanicTutorialGatekey>("GatekeyTutorial", character,
                "TAKE THE KEY TO OPEN THE GATE OF ITS COLOUR"),
            MechanicTutorial<GameMechanicTutorialShatteringBlocks>("ShatteringBlocksTutorial", character,
                "A CRACKED BLOCK BREAKS ONCE YOU LEAVE IT"),
        };
    }
}
