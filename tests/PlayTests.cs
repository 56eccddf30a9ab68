/*
 * Wins maps with timed taps and checks the progress saved afterwards, from the first map through
 * to warping into the second world. TapInTheMiddleAndWin makes the winning tap.
 * WinTheWorldsLastMap reuses the LoseTests setup and vial route on Map02, with a preset bolt
 * total.
 */
using UnityEngine;
using Xunit;

public class PlayTests : TestGame
{
    static Transform hero => PlayerControler.self.transform;

    // The hero runs round the room by itself; a tap on the floor's middle cell flies it through the middle of the room.
    static void TapInTheMiddleAndWin()
    {
        // Waits until the hero is on the floor, below y = 0 and within 0.1 of x = 1, before
        // tapping.
        RunUntil(() => PlayerControler.self.isGrounded && Mathf.Abs(hero.position.x - 1f) < 0.1f && hero.position.y < 0f);
        Commands.Execute("tap");
        RunUntil(() => Active("WinSummary"));
    }

    static void Play(string map)
    {
        GameManager.self.LoadLevel(map, typeof(GameModeBaseStory));
        Host.Run(3);
        // Sends one tap before the winning one, as the first-map test does.
        Commands.Execute("tap");
        TapInTheMiddleAndWin();
    }

    [Fact]
    public void TheFirstMapIsWonByRunningAndATapAndSavesTheProgress()
    {
        TestGame.Start();
        Host.Run(8);
        Commands.Execute("click OK");
        Host.Run(6);
        Assert.Equal("0/3", Text("VialsCount"));
        Commands.Execute("tap");

        TapInTheMiddleAndWin();

        // Two taps were sent but jumpCount is 1, so only one of them made a jump.
        Assert.Equal(1, PlayerControler.self.jumpCount);
        Assert.Equal("1", Text("LevelNumber"));
        Assert.NotNull(Find("StateNormal"));
        Assert.True(PlayerData.IsLevelFinished(0, 0));
        Assert.Equal(3, PlayerData.GetVialCount(0, 0));
        Assert.True(PlayerData.IsLevelUnlocked(0, 1));
        Assert.Equal(3, PlayerData.GetTotalVialsCount());

        Commands.Execute("click NextLevelButton");
        Assert.Equal("Map02", Singleton<Scene>.self.name);
    }

    static void WinTheWorldsLastMap(int bolts)
    {
        LoseTests.StartAtTheTrapMap(0);
        // The bolt on Map02 is left uncollected, so the preset total alone decides whether the
        // warp is offered; 0 is one short.
        PlayerData.SetTotalBoltsCount(bolts);
        LoseTests.CollectTheVials();
        RunUntil(() => Active("WinSummary"));
    }

    [Fact]
    public void TheWorldsLastMapOffersTheWarpOnlyWithEnoughBoltsAndTheNextWorldRescuesItsHero()
    {
        WinTheWorldsLastMap(0);
        Assert.NotNull(Find("StateNotEnoughBolts"));
        Assert.Equal("YOU NEED 1 MORE BOLTS", Text("NeedMoreBolts"));

        WinTheWorldsLastMap(1);
        Assert.NotNull(Find("StateWarpToNextWorld"));
        Commands.Execute("click WarpButton");
        Host.Run(2);
        Assert.True(PlayerData.IsWorldUnlocked(1));
        Assert.Equal("Map03", Singleton<Scene>.self.name);
        Play("Map03");
        // Winning Map03 unlocks hela and records its bolt for level (1, 0).
        Assert.True(PlayerData.IsNPCUnlocked("hela"));
        Assert.Equal(1, PlayerData.GetBoltsCount(1, 0));
    }
}
