/*
 * Builds the world map scene: a camera with bounded controls, a canvas holding one panel per story
 * world stacked vertically, and a tutorial canvas that starts hidden. Worlds are built from last
 * to first, so each panel can link to the one above it as nextWorld, and only worlds with a next
 * world show their warp machine. Each world lays its map widgets out in a zigzag and places its
 * warp machine above them. The warp machine Spine data is created once and shared.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Fixed number of vial images per map widget; BuildMapWidget allocates exactly this many.
    /// </summary>
    const int mapVialSlots = 5;

    static SkeletonDataAsset warpMachineSkeletonData;

    static void BuildMainMenu()
    {
        Camera camera = CameraNode("Main Camera", null, "MainCamera");
        camera.orthographicSize = 9.6f;
        camera.gameObject.AddComponent<MapExitHandler>();
        BoundedCameraControler cameraControler = camera.gameObject.AddComponent<BoundedCameraControler>();

        Canvas canvas = CanvasNode("WorldMapCanvas", null);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        UIWorldMap worldMap = canvas.gameObject.AddComponent<UIWorldMap>();
        worldMap.cameraControler = cameraControler;

        UICurrentMapMarker marker = Picture("CurrentMapMarker", canvas.transform).gameObject.AddComponent<UICurrentMapMarker>();

        GameModeBaseStoryWorldSettings settings = GameModeBaseStoryWorldSettings.self;
        // With no settings instance, the count is 0 and no world panels are built.
        int worldCount = settings != null ? settings.worlds.Count : 0;

        GameObject worldsRoot = UINode("Worlds", canvas.transform);
        UIWorldPanel nextWorld = null;
        // Counting down makes nextWorld hold the panel for worldIndex + 1. With 3 worlds, World03
        // gets null and a hidden warp machine, World02 links to World03, and World01 links to
        // World02.
        for (int worldIndex = worldCount - 1; worldIndex >= 0; worldIndex--)
        {
            UIWorldPanel world = BuildWorldPanel(worldsRoot.transform, worldIndex, GameModeBaseStoryWorldSettings.GetWorldMapCount(worldIndex));
            world.currentMapMarker = marker;
            world.cameraControler = cameraControler;
            world.nextWorld = nextWorld;
            world.warpMachine.gameObject.SetActive(nextWorld != null);
            nextWorld = world;
        }

        worldMap.worldMapTutorial = BuildWorldMapTutorial(cameraControler);
    }

    static UIWorldPanel BuildWorldPanel(Transform parent, int worldIndex, int mapCount)
    {
        string number = (worldIndex + 1).ToString("00");
        GameObject node = UINode("World" + number, parent);
        // Each world sits one screenSize.y above the previous one, and its rect is exactly one
        // screen in size.
        node.transform.localPosition = new Vector3(0f, worldIndex * screenSize.y, 0f);
        ((RectTransform)node.transform).sizeDelta = screenSize;

        UIWorldPanel world = node.AddComponent<UIWorldPanel>();
        world.mapWidgets = new List<UIMapWidget>();
        Picture("Background", node.transform);

        world.mapsRoot = UINode("Maps", node.transform).transform;
        for (int mapIndex = 0; mapIndex < mapCount; mapIndex++)
        {
            UIMapWidget map = BuildMapWidget(world.mapsRoot, "Map" + (mapIndex + 1).ToString("00"));
            // Maps alternate sides: even indices at x = -250, odd ones at 250.
            float x = mapIndex % 2 == 0 ? -250f : 250f;
            // Spreads maps evenly from y = -700 to 700. Five maps step by 1400 / 4 = 350, giving
            // -700, -350, 0, 350 and 700. Max(1, ...) keeps a single map from dividing by zero and
            // places it at -700.
            map.transform.localPosition = new Vector3(x, -700f + mapIndex * (1400f / Mathf.Max(1, mapCount - 1)), 0f);
        }

        // Built after the maps, at y = 850, above the highest map slot at 700.
        world.warpMachine = BuildWarpMachine(node.transform, "WarpMachine" + number, world);
        return world;
    }

    static UIMapWidget BuildMapWidget(Transform parent, string name)
    {
        GameObject node = UINode(name, parent, typeof(Image), typeof(Button));
        UIMapWidget map = node.AddComponent<UIMapWidget>();
        map.button = node.GetComponent<Button>();

        // The backgrounds, padlock, number, vials, bolt state and rescue character all live under
        // Content. The connection lines and the pinpoint are direct children of the map node.
        map.content = UINode("Content", node.transform).GetComponent<RectTransform>();
        Transform content = map.content;
        map.backgroundLocked = Picture("BackgroundLocked", content).gameObject;
        map.backgroundUnlocked = Picture("BackgroundUnlocked", content).gameObject;
        map.padlock = Picture("Padlock", content).gameObject;

        map.levelNumber = UINode("LevelNumber", content);
        map.levelNumberText = map.levelNumber.AddComponent<Text>();

        map.vialsContainer = UINode("Vials", content).transform;
        map.vials = new Image[mapVialSlots];
        for (int i = 0; i < mapVialSlots; i++)
            map.vials[i] = Picture("Vial" + (i + 1), map.vialsContainer);

        map.boltCollected = Picture("BoltCollected", content).gameObject;
        map.boltNotCollected = Picture("BoltNotCollected", content).gameObject;

        map.characterToRescue = UINode("CharacterToRescue", content).AddComponent<SkeletonGraphic>();
        map.characterToRescue.skeletonDataAsset = heroSkeletonData;

        map.connectionLine = Picture("ConnectionLine", node.transform).gameObject;
        map.connectionLineBonusMap = Picture("ConnectionLineBonusMap", node.transform).gameObject;

        map.mapSelectedPinpoint = UINode("Pinpoint", node.transform).transform;
        // The pinpoint sits 120 units above the widget's centre.
        map.mapSelectedPinpoint.localPosition = new Vector3(0f, 120f, 0f);
        return map;
    }

    static UIWorldWarpLocked BuildWarpMachine(Transform parent, string name, UIWorldPanel world)
    {
        // Created on the first call only, then reused by every later warp machine for as long as
        // the static field stays set, including across repeated BuildMainMenu calls.
        if (warpMachineSkeletonData == null)
            warpMachineSkeletonData = SpineData("machine_SkeletonData", new[] { "rozwalony", "mapa" }, new[] { 1f, 1f }, "rozwalony", "caly");

        GameObject node = UINode(name, parent, typeof(Image), typeof(Button));
        node.transform.localPosition = new Vector3(0f, 850f, 0f);
        UIWorldWarpLocked machine = node.AddComponent<UIWorldWarpLocked>();
        machine.myWorld = world;
        // The node's own Button calls OnMachineClicked on the UIWorldWarpLocked added just above.
        node.GetComponent<Button>().onClick.AddPersistentListener(machine, "OnMachineClicked");

        machine.machineGraphic = UINode("MachineGraphic", node.transform).AddComponent<SkeletonGraphic>();
        machine.machineGraphic.skeletonDataAsset = warpMachineSkeletonData;

        machine.stateReadyObject = Label("StateReady", node.transform, "THE WARP MACHINE IS READY").gameObject;
        // The need-more state holds a bubble whose BoltsNeeded label starts empty. The ready and
        // levels-not-finished states are plain labels on the machine node.
        machine.stateNeedMoreObject = UINode("StateNeedMore", node.transform);
        machine.needMoreInfoBubble = UINode("NeedMoreInfo", machine.stateNeedMoreObject.transform);
        machine.boltsNeededText = Label("BoltsNeeded", machine.needMoreInfoBubble.transform, "");
        machine.stateReadyLevelsNotFinished = Label("StateLevelsNotFinished", node.transform, "FINISH ALL THE LEVELS OF THIS WORLD").gameObject;
        return machine;
    }

    static GameObject BuildWorldMapTutorial(BoundedCameraControler cameraControler)
    {
        Canvas root = CanvasNode("WorldMapTutorial", null);
        // The root canvas is deactivated right away, so everything under it stays hidden until the
        // root is activated, including the hint turned on below.
        root.gameObject.SetActive(false);

        RectTransform robot = Picture("Robot", root.transform).rectTransform;

        WorldMapTutorial tutorial = DialogHint<WorldMapTutorial>("Hint_WorldMap", root.transform,
            "THIS IS THE WORLD MAP: TAP AN UNLOCKED MAP TO PLAY IT",
            "THE SETTINGS ARE HERE",
            "MIX HEROES IN THE LABORATORY");
        // Turned on because DialogHint passed the hint through Inactive. It still shows only once
        // the root canvas is active.
        tutorial.gameObject.SetActive(true);
        tutorial.highlighter = tutorial.gameObject.AddComponent<ImageEffectHighlighter>();
        tutorial.cameraControler = cameraControler;
        tutorial.machine = robot;
        // Returns the canvas GameObject, not the WorldMapTutorial component. The robot image, made
        // first, is also the hint's machine.
        return root.gameObject;
    }
}
