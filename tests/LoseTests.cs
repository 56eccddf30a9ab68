/*
 * Plays Map02 until the hero dies on the spikes, then checks what follows: paying vials to
 * continue, the lose summary, the level skip offered with a video, and the interstitial's tracking
 * setting. It also checks the panel that offers the uncollected bolts for a video after a win.
 * StartAtTheTrapMap sets player data and ad availability before it loads the map, and Die waits
 * for the death panels. CollectTheVials is shared with PlayTests, which uses it to win this map.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoseTests : TestGame
{
    static Transform hero => PlayerControler.self.transform;

    /// <summary>
    /// AdsManager.videoAvailable is static, so it is reset here to keep one test's setting from
    /// leaking into the next.
    /// </summary>
    public override void Dispose()
    {
        AdsManager.videoAvailable = false;
        base.Dispose();
    }

    // Map02: the hero runs round the room, picks the corner vial and meets the spikes on the floor.
    internal static void StartAtTheTrapMap(int vials, bool video = false)
    {
        TestGame.Start();
        Host.Run(8);
        Commands.Execute("click OK");
        PlayerData.SetLevelFinished(0, 0);
        PlayerData.SetHintSeen(HintID.CollectBolts);
        PlayerData.SetTotalVialsCount(vials);
        AdsManager.videoAvailable = video;
        GameManager.self.LoadLevel("Map02", typeof(GameModeBaseStory));
        Host.Run(1);
    }

    /// <summary>
    /// Waits up to RunUntil's 20 seconds for either panel. With giveUp it closes the continue offer
    /// so the caller lands on the lose summary; without it, the caller decides what to click.
    /// </summary>
    static void Die(bool giveUp = true)
    {
        RunUntil(() => Active("ContinuePanel") || Active("LoseSummary"));
        if (giveUp && Active("ContinuePanel"))
            Commands.Execute("click CloseButton");
    }

    [Fact]
    public void ContinuingPaysTheVialsAndRevivesTheHeroOnlyWithEnoughVials()
    {
        StartAtTheTrapMap(10);
        Die(false);
        // With 10 vials the continue costs 10, and paying it leaves 0.
        Assert.Equal("PAY 10 VIALS", Text("Cost"));
        Commands.Execute("click PayButton");
        Assert.Contains(AudioSource.played, x => x.StartsWith("ButtonClickNormal"));
        Assert.Equal(0, PlayerData.GetTotalVialsCount());
        // The vial taken before the death stays counted after the revive.
        Assert.Equal("1/3", Text("VialsProgress/VialsCount"));
        Assert.False(Active("ContinuePanel"));
        Assert.Equal(Scene.self.startPosition.position, (Vector2)hero.position);
        // The hero dies a second time with no vials left, and this time the lose summary is
        // showing.
        RunUntil(() => hero.position.x < 0.5f);
        Die(false);
        Assert.True(Active("LoseSummary"));

        // 9 vials is one short of the price, so the pay button plays the error sound and the count
        // stays at 9.
        StartAtTheTrapMap(9);
        Die(false);
        Commands.Execute("click PayButton");
        Assert.StartsWith("ButtonClickError", Sound.self.sfxSource.lastPlayed);
        Commands.Execute("click CloseButton");
        Assert.Equal(9, PlayerData.GetTotalVialsCount());
        Assert.Equal("2", Text("VialsBar/LevelNumber"));
        Assert.Equal("1/3", Text("VialsBar/VialsCount"));
        Assert.True(Active("BoltNotCollected"));
        Commands.Execute("click RestartButton");
        Assert.False(Active("LoseSummary"));
        // Restarting clears the vial progress of the failed attempt.
        Assert.Equal("0/3", Text("VialsProgress/VialsCount"));
    }

    [Fact]
    public void TheLoseSummaryOffersTheSkipOnlyAfterTheSetFailsAndWithAVideo()
    {
        StartAtTheTrapMap(0);
        // There is one entry per death. The skip is expected only at the fourth death, which has a
        // video; the third death has no video and the first two come before enough failures.
        bool[] videos = { true, true, false, true };
        for (int fail = 0; fail < videos.Length; fail++)
        {
            if (fail > 0)
                Commands.Execute("click RestartButton");
            AdsManager.videoAvailable = videos[fail];
            Die();
            Assert.Equal(fail == 3, Active("SkipLevel"));
        }
        Commands.Execute("click SkipLevelButton");
        // Skipping finishes level (0, 1), unlocks level (1, 0) and loads Map03.
        Assert.True(PlayerData.IsLevelFinished(0, 1));
        Assert.True(PlayerData.IsLevelUnlocked(1, 0));
        Assert.Equal("Map03", Scene.self.name);
    }

    [Fact]
    public void TheAdsTrackingSettingReachesTheInterstitial()
    {
        StartAtTheTrapMap(0);
        string log = "";
        // Each message ends with a newline, so the Contains checks below match whole lines.
        Application.LogCallback collect = (message, trace, type) => log += message + "\n";
        Application.logMessageReceived += collect;
        Die();
        GlobalCanvas.OpenPanel(UIPanelID.Settings);
        // Ads tracking is toggled between the two deaths, so the first interstitial is
        // personalised and the second is not.
        Commands.Execute("click AdsTrackingButton");
        Commands.Execute("click CloseSettingsButton");
        Commands.Execute("click RestartButton");
        Die();
        Application.logMessageReceived -= collect;
        Assert.Contains("AdsManager.ShowInterstitial (personalised)\n", log);
        Assert.Contains("AdsManager.ShowInterstitial (not personalised)\n", log);
    }

    static void TapAt(float x, float y)
    {
        // Waits until the grounded hero is within 0.1 of the point, so the tap launches from that
        // spot.
        RunUntil(() => PlayerControler.self.isGrounded && Vector2.Distance(hero.position, new Vector2(x, y)) < 0.1f);
        Commands.Execute("tap");
    }

    // A tap on the left wall flies the hero through the top right vial, one on the floor through the middle one; the bolt is left.
    internal static void CollectTheVials()
    {
        TapAt(-0.5f, 2f);
        TapAt(1f, -0.5f);
    }

    [Fact]
    public void AWinWithBoltsLeftAndAVideoOffersThemAndTheVideoCollectsThem()
    {
        StartAtTheTrapMap(0, true);
        int finishedSent = 0;
        // Counts log messages that mention SendLevelFinishedData, to show the level finish is
        // reported once even with the extra bolts panel in between.
        Application.LogCallback count = (message, trace, type) => finishedSent += message.Contains("SendLevelFinishedData") ? 1 : 0;
        Application.logMessageReceived += count;
        CollectTheVials();
        RunUntil(() => Active("CollectBoltsPanel"));
        Assert.Equal("LVL 2", Text("CollectBoltsPanel/LevelNumber"));
        Commands.Execute("click VideoButton");
        RunUntil(() => Active("WinSummary"));
        Application.logMessageReceived -= count;
        // The video grants the remaining bolt to level (0, 1) and to the total, and the three
        // collected vials are kept.
        Assert.Equal(1, PlayerData.GetBoltsCount(0, 1));
        Assert.Equal(1, PlayerData.GetTotalBoltsCount());
        Assert.Equal(3, PlayerData.GetTotalVialsCount());
        Assert.Equal(1, finishedSent);
    }
}
