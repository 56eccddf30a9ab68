/*
 * Checks the in-game hints and mechanic tutorials: each test starts the game, clears the opening
 * dialog, optionally loads a story map, then advances with taps and timed runs. It checks hint
 * objects, the hint and flag records in PlayerData, the highlight values published through Shader
 * globals, and whether the hero is moving. A hint or tutorial recorded as seen must not show
 * again, which RestartShowsNoHint checks by reloading the same map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HintTests : TestGame
{
    /// <summary>
    /// Read anew on each use, so it follows the current hero object.
    /// </summary>
    static Vector3 hero => PlayerControler.self.transform.position;

    /// <summary>
    /// Eight seconds pass before the OK click that clears the launch dialog; with no map the game
    /// runs 6 more seconds where it is, otherwise the map loads in story mode and runs for the
    /// given seconds, where 0 lets the caller poll frame by frame.
    /// </summary>
    static void Launch(string map = null, float seconds = 4)
    {
        TestGame.Start();
        Host.Run(8);
        Commands.Execute("click OK");
        if (map != null)
            GameManager.self.LoadLevel(map, typeof(GameModeBaseStory));
        Host.Run(map != null ? seconds : 6);
    }

    static void Tap(float seconds)
    {
        Commands.Execute("tap");
        Host.Run(seconds);
    }

    /// <summary>
    /// Vector3 != has a tolerance: the hero counts as moving only if over half a second its squared
    /// change in position reaches kEpsilon², 1e-10.
    /// </summary>
    static bool HeroRuns()
    {
        Vector3 before = hero;
        Host.Run(0.5f);
        return hero != before;
    }

    /// <summary>
    /// The hint is already recorded as seen, so reloading the map must show nothing and leave the
    /// hero free.
    /// </summary>
    static void RestartShowsNoHint(string map, string hint)
    {
        GameManager.self.LoadLevel(map, typeof(GameModeBaseStory));
        Host.Run(4);
        Assert.Null(Find(hint));
        Assert.True(HeroRuns());
    }

    [Fact]
    public void TheFirstMapHoldsTheHeroForTapToGrabThenShowsCollectVialsAfterTwoLandingsEachOnce()
    {
        Launch();
        Assert.NotNull(Find("Hint_TapToGrab"));
        Assert.True(PlayerData.HintSeen(HintID.TapToGrab));
        // Only the first entry of the highlight array is in use, and the TapToGrab hint puts 0.6
        // in its z.
        Assert.Equal(1, Shader.GetGlobalInt("highlightPositionsCount"));
        Assert.Equal(0.6f, Shader.GetGlobalVectorArray("highlightPositions")[0].z);
        // The hero is held while the hint is up.
        Assert.False(HeroRuns());

        // The first tap closes TapToGrab; the two after it are the landings that bring up
        // CollectVials.
        Tap(0.5f);
        Assert.Null(Find("Hint_TapToGrab"));
        Assert.Null(Find("Hint_CollectBolts"));
        Tap(1);
        Tap(1);
        Assert.NotNull(Find("Hint_CollectVials"));
        Assert.True(PlayerData.HintSeen(HintID.CollectVials));
        // Shader keeps a global array at the length it was first set with, so the count global,
        // not the array length, tells which entry was written last.
        Assert.Equal(0.15f, Shader.GetGlobalVectorArray("highlightPositions")[Shader.GetGlobalInt("highlightPositionsCount") - 1].z);
        Assert.False(HeroRuns());
        // One more tap closes the hint, removes the pointing finger and leaves time at full speed.
        Tap(1);
        Assert.Null(Find("Hint_CollectVials"));
        Assert.Null(Find("Finger"));
        Assert.True(HeroRuns());
        Assert.Equal(1f, TimeManager.timeScale);
        RestartShowsNoHint("Map01", "Hint_TapToGrab");
    }

    [Fact]
    public void TheCollectBoltsHintShowsWhereBoltsAreOnceAndPagesOnATapAfterItsDelay()
    {
        // Passing 0 seconds lets the loop stop on the very frame the hint appears.
        Launch("Map03", 0);
        while (Find("Hint_CollectBolts") == null)
            Host.Frame();
        Assert.True(PlayerData.HintSeen(HintID.CollectBolts));
        // The first tap keeps the hint open with two highlights; only the second closes it.
        Tap(0.5f);
        Assert.NotNull(Find("Hint_CollectBolts"));
        Assert.Equal(2, Shader.GetGlobalInt("highlightPositionsCount"));
        Assert.False(HeroRuns());
        Tap(0.5f);
        Assert.Null(Find("Hint_CollectBolts"));
        // Map03 opens no mechanic tutorial after the hint.
        Assert.Null(Object.FindObjectOfType<GameMechanicTutorial>());
        Assert.True(HeroRuns());
        RestartShowsNoHint("Map03", "Hint_CollectBolts");
    }

    [Fact]
    public void AMechanicTutorialOpensOnlyOnAMapWithItsMechanismReplaysItAndClosesOnceTheRobotIsDone()
    {
        Launch("Map04");
        GameMechanicTutorial tutorial = Object.FindObjectOfType<GameMechanicTutorial>();
        Assert.Equal("LeverTutorial", tutorial.name);
        // The tutorial's replay is a second Scene placed at x = 1000; Single fails unless exactly
        // one is there.
        Scene recorded = Object.FindObjectsOfType<Scene>().Single(x => x.transform.position.x == 1000);
        // The replay camera renders into the texture the tutorial monitor shows, so both must be
        // the same object.
        Assert.Same(recorded.cameraControler.targetCamera.targetTexture, tutorial.monitor.display.texture);
        Assert.Equal(Lever.LeverState.On, recorded.GetComponentInChildren<Lever>().turnedState);
        Assert.False(HeroRuns());
        // RobotSpeak entries in AudioSource.played show the robot talked when the tutorial opened.
        Assert.Contains(AudioSource.played, x => x.StartsWith("RobotSpeak"));

        // The first click does not close the tutorial; Unity's object-to-bool conversion stays
        // true while it exists.
        Commands.Execute("click LeverTutorial/CloseButton");
        Assert.True(tutorial);
        // Each tap advances the robot's messages; after the second the robot is removed.
        Tap(1);
        Assert.NotNull(Find("Message2"));
        Tap(1);
        Assert.Null(Commands.Find("LeverTutorial/Robot"));
        // Counting before and after one more second shows no robot sound plays once it is gone.
        int beeps = AudioSource.played.Count(x => x.StartsWith("RobotSpeak"));
        Host.Run(1);
        Assert.Equal(beeps, AudioSource.played.Count(x => x.StartsWith("RobotSpeak")));
        // Now the close button works, the lever flag is stored and the next tutorial,
        // GatekeyTutorial, opens.
        Commands.Execute("click LeverTutorial/CloseButton");
        Host.Run(1);
        Assert.False(tutorial);
        Assert.True(PlayerData.GetFlagStatus("LeverTutorial"));
        Assert.Equal("GatekeyTutorial", Object.FindObjectOfType<GameMechanicTutorial>().name);

        // With the flag stored, loading Map04 again shows no lever tutorial.
        GameManager.self.LoadLevel("Map04", typeof(GameModeBaseStory));
        Host.Run(4);
        Assert.Null(Find("LeverTutorial"));
    }

    [Fact]
    public void TheShatteringBlocksTutorialsReplayShattersTheBlockAndThePlayersLevelGoesOnAfter()
    {
        Launch();
        // With the lever and gatekey flags stored, loading the shattering-blocks tutorial's own
        // scene asset as a level opens ShatteringBlocksTutorial.
        PlayerData.SetFlagStatus("LeverTutorial", true);
        PlayerData.SetFlagStatus("GatekeyTutorial", true);
        TextAsset replayed = ((GameModeBaseStory)GameMode.current).tutorialManager.mechanicTutorials.OfType<GameMechanicTutorialShatteringBlocks>().Single().sceneAsset;
        GameManager.self.LoadLevel(replayed.name, typeof(GameModeBaseStory));
        Host.Run(4);
        Assert.NotNull(Find("ShatteringBlocksTutorial"));
        ObstacleShatteringBlock block = Object.FindObjectsOfType<Scene>().Single(x => x.transform.position.x == 1000).GetComponentInChildren<ObstacleShatteringBlock>();
        // Waits at most 500 frames, about 8.3 seconds at 60 per second, for the replayed block to
        // turn its collision off, then checks its shattered model is showing.
        for (int i = 0; i < 500 && block.collisionBox.enabled; i++)
            Host.Frame();
        Assert.True(block.modelShattering.gameObject.activeSelf);

        // Eight more seconds without a lose summary screen show the player's level is still going.
        Host.Run(8);
        Assert.Null(Object.FindObjectOfType<UISummaryScreenLooseStory>());
        // A tap, then the close button, and seven seconds later the tutorial is gone and the hero
        // runs.
        Tap(1);
        Commands.Execute("click ShatteringBlocksTutorial/CloseButton");
        Host.Run(7);
        Assert.Null(Find("ShatteringBlocksTutorial"));
        Assert.True(HeroRuns());
    }
}
