/*
 * Integration tests for the world map, run through a test host. Each test starts the game, writes
 * progress into PlayerData inside OpenMap's callback, and reloads the MainMenu scene so the map is
 * rebuilt from that state. It then checks widget visibility or sends click, swipe and tap
 * commands. The helpers find world panels and map widgets by index and group the visibility checks
 * for a map and for the warp machine. Progress must be written before the reload that the next
 * assertions depend on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldMapTests : TestGame
{
    static void StartGame()
    {
        TestGame.Start();
        Host.Run(6);
    }

    static void OpenMap(Action progress = null)
    {
        // The callback runs before the scene command, so the rebuilt map reads the new progress.
        // One frame then passes before control returns to the test.
        progress?.Invoke();
        Commands.Execute("scene MainMenu");
        Host.Frame();
    }

    static UIWorldPanel World(int world)
    {
        // Single throws unless exactly one panel has the index. The true argument includes
        // inactive children, which is needed because the panel of a locked world stays inactive.
        return Object.FindObjectOfType<UIWorldMap>().GetComponentsInChildren<UIWorldPanel>(true).Single(x => x.worldIndex == world);
    }

    static UIMapWidget Map(int world, int map)
    {
        return World(world).mapWidgets[map];
    }

    static void AssertMap(UIMapWidget map, bool unlocked, int vials = 0, int bright = 0, BoltIconState bolt = BoltIconState.Disabled, bool line = false)
    {
        // A map counts as unlocked when its padlock is hidden and both its level number and its
        // vial container are shown.
        Assert.Equal(unlocked, !map.padlock.activeSelf);
        Assert.Equal(unlocked, map.levelNumber.activeSelf && map.vialsContainer.gameObject.activeSelf);
        Assert.Equal(vials, map.vials.Count(x => x.gameObject.activeInHierarchy));
        // A vial counts as bright when its alpha is exactly 1. For example, one collected vial of
        // three gives vials 3 and bright 1.
        Assert.Equal(bright, map.vials.Count(x => x.gameObject.activeInHierarchy && x.color.a == 1f));
        // With the default Disabled, both bolt icons must be hidden.
        Assert.Equal(bolt == BoltIconState.Collected, map.boltCollected.activeSelf);
        Assert.Equal(bolt == BoltIconState.NotCollected, map.boltNotCollected.activeSelf);
        Assert.Equal(line, map.connectionLine.activeSelf);
    }

    static void FinishWorld1(int bolts, int finished = 2)
    {
        // Unlocks maps 0 and 1 of world 0 and marks only the first finished maps as done. For
        // example, finished 1 leaves map 1 unfinished, which the warp machine rejects.
        for (int map = 0; map < 2; map++)
        {
            PlayerData.SetLevelUnlocked(0, map);
            if (map < finished)
                PlayerData.SetLevelFinished(0, map);
        }
        PlayerData.SetTotalBoltsCount(bolts);
        PlayerData.SetCurrentMap(0, 1);
    }

    static UIWorldWarpLocked AssertMachine(bool ready, bool needMore, bool notFinished)
    {
        UIWorldWarpLocked machine = World(0).warpMachine;
        Assert.Equal(ready, machine.stateReadyObject.activeSelf);
        Assert.Equal(needMore, machine.stateNeedMoreObject.activeSelf);
        Assert.Equal(notFinished, machine.stateReadyLevelsNotFinished.activeSelf);
        return machine;
    }

    [Fact]
    public void TheMapsShowTheProgress()
    {
        StartGame();
        OpenMap(() =>
        {
            PlayerData.SetLevelFinished(0, 0);
            PlayerData.SetVialsCount(0, 0, 1);
            PlayerData.SetLevelUnlocked(0, 1);
            PlayerData.SetCurrentMap(0, 1);
        });

        // While only world 0 has progress, the world 1 panel stays hidden.
        Assert.False(World(1).gameObject.activeSelf);
        AssertMap(Map(0, 0), true, 3, 1, line: true);
        Assert.Equal("1", Map(0, 0).levelNumberText.text);
        AssertMap(Map(0, 1), true, 3, 0, BoltIconState.NotCollected);
        Assert.Equal(Map(0, 1), Object.FindObjectOfType<UICurrentMapMarker>().myMap);
        // The marker's position is checked only after one more frame, once it has moved onto the
        // current map's pinpoint.
        Host.Frame();
        Assert.Equal(Map(0, 1).mapSelectedPinpoint.position, Object.FindObjectOfType<UICurrentMapMarker>().transform.position);

        // The character shown on world 1's first map must match the settings. Unlocking that NPC
        // later hides it.
        string hero = GameModeBaseStoryWorldSettings.GetRescuableCharacter(1, 0).ID;
        OpenMap(() =>
        {
            PlayerData.SetLevelFinished(0, 1);
            PlayerData.SetVialsCount(0, 1, 3);
            PlayerData.SetBoltsCount(0, 1, 1);
            PlayerData.SetWorldUnlocked(1);
            PlayerData.SetLevelUnlocked(1, 0);
            PlayerData.SetCurrentMap(1, 0);
        });
        AssertMap(Map(0, 1), true, 3, 3, BoltIconState.Collected);
        AssertMap(Map(1, 0), true, 3, 0, BoltIconState.NotCollected);
        Assert.Equal("3", Map(1, 0).levelNumberText.text);
        AssertMap(Map(1, 1), false);
        Assert.True(Map(1, 0).characterToRescue.gameObject.activeSelf);
        Assert.Equal(hero, Map(1, 0).characterToRescue.Skeleton.Skin.Name);

        OpenMap(() => PlayerData.SetNPCUnlocked(hero));
        Assert.False(Map(1, 0).characterToRescue.gameObject.activeSelf);
    }

    [Fact]
    public void PressingAMapStartsItsLevelOrOffersAllWorlds()
    {
        StartGame();
        OpenMap();

        // On a fresh start Map02 is locked, so the click opens the all-worlds panel instead of the
        // level. The panel is closed so it does not cover the next click.
        Commands.Execute("click World01/Map02");
        Assert.True(GlobalCanvas.self.isPanelOpened(UIPanelID.AllWorlds));
        GlobalCanvas.ClosePanel(UIPanelID.AllWorlds);

        OpenMap(() => PlayerData.SetLevelUnlocked(0, 1));
        Commands.Execute("click World01/Map02");
        Host.Run(3);
        Assert.Equal("Map02", Singleton<Scene>.self.name);
    }

    [Fact]
    public void TheWarpMachineWantsBoltsAndFinishedLevelsThenUnlocksTheNextWorld()
    {
        StartGame();
        OpenMap(() => FinishWorld1(0, 1));
        // With no bolts the machine shows the need-more state with the missing count.
        Assert.Equal("YOU NEED 1X", AssertMachine(false, true, false).boltsNeededText.text);
        OpenMap(() => FinishWorld1(1, 1));
        // With enough bolts but an unfinished level it shows the not-finished state. Clicking in
        // either state must not unlock world 1.
        AssertMachine(false, false, true);
        Commands.Execute("click WarpMachine01");
        OpenMap(() => FinishWorld1(0));
        AssertMachine(false, true, false);
        Commands.Execute("click WarpMachine01");
        Host.Run(1);
        Assert.False(PlayerData.IsWorldUnlocked(1));
        Assert.False(World(1).gameObject.activeSelf);

        OpenMap(() => FinishWorld1(1));
        UIWorldWarpLocked machine = AssertMachine(true, false, false);
        Commands.Execute("click WarpMachine01");
        GameObject transfer = GlobalCanvas.GetWidget<UIWidget>(UIWidgetID.WorldTransfer).gameObject;
        Assert.True(transfer.activeSelf);
        Host.Run(3);
        Assert.False(transfer.activeSelf);
        Assert.True(World(1).gameObject.activeSelf);
        Assert.False(machine.gameObject.activeSelf);
        AssertMap(Map(1, 0), true, 3, 0, BoltIconState.NotCollected);
        // After the warp, the camera is centred vertically on the new world's first map, compared
        // to 3 decimal places.
        Assert.Equal(Map(1, 0).transform.position.y, Camera.main.transform.position.y, 3);

        OpenMap();
        Assert.True(World(1).gameObject.activeSelf);
        Assert.False(World(0).warpMachine.gameObject.activeSelf);
        Assert.Equal(Map(1, 0).transform.position.y, Camera.main.transform.position.y, 3);
        Commands.Execute("click World02/Map01");
        Host.Run(3);
        // World02/Map01 shows level number 3, so it loads the Map03 scene.
        Assert.Equal("Map03", Singleton<Scene>.self.name);
    }

    [Fact]
    public void ASwipePansTheMapWithinTheUnlockedWorlds()
    {
        StartGame();
        OpenMap(() =>
        {
            // Marking the hint as seen skips the tutorial, which would otherwise keep the camera
            // disabled.
            PlayerData.SetHintSeen(HintID.WorldMap);
            PlayerData.SetWorldUnlocked(1);
        });
        Transform camera = Camera.main.transform;
        Assert.Equal(0f, camera.position.y, 3);
        // A 500-pixel upward swipe moves the camera 5 units up.
        Commands.Execute("swipe 540 1200 540 700");
        Assert.Equal(5f, camera.position.y, 3);
        // A swipe larger than the screen leaves x at 0 and stops y at the world 1 panel, the upper
        // bound.
        Commands.Execute("swipe 0 1900 1080 0");
        Assert.Equal(0f, camera.position.x, 3);
        Assert.Equal(World(1).transform.position.y, camera.position.y, 3);
    }

    [Fact]
    public void TheTutorialShowsOnTheFirstVisitOnlyAndTheAllWorldsOfferEveryFewVisits()
    {
        StartGame();
        OpenMap();
        BoundedCameraControler camera = Object.FindObjectOfType<BoundedCameraControler>();
        // On the first visit the camera stays disabled until the tutorial taps are done.
        Host.Run(1.1f);
        Assert.False(camera.enabled);
        Commands.Execute("tap");
        Host.Run(1.1f);
        Assert.NotNull(Object.FindObjectOfType<WorldMapTutorial>());
        Commands.Execute("tap");
        Assert.Null(Object.FindObjectOfType<WorldMapTutorial>());
        Assert.True(camera.enabled);
        int visits = 0;
        do
        {
            OpenMap();
            Assert.Null(Object.FindObjectOfType<WorldMapTutorial>());
            visits++;
        } while (!GlobalCanvas.self.isPanelOpened(UIPanelID.AllWorlds) && visits < 10);
        Assert.True(visits <= 5);
        GlobalCanvas.ClosePanel(UIPanelID.AllWorlds);
        // After the offer is closed, it must come back exactly on the fifth later visit and not
        // before.
        for (visits = 1; visits <= 5; visits++)
        {
            OpenMap();
            Assert.Equal(visits == 5, GlobalCanvas.self.isPanelOpened(UIPanelID.AllWorlds));
        }
    }
}
