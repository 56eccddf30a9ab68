using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchUnlocksTheStartAndALaterLaunchOnlyCounts()
    {
        string prefs = TestGame.Start();

        Assert.Equal(1, PlayerData.GetGameLaunchCount());
        Assert.True(PlayerData.IsWorldUnlocked(0));
        Assert.True(PlayerData.IsLevelUnlocked(0, 0));
        Assert.False(PlayerData.IsLevelUnlocked(0, 1));
        Assert.True(PlayerData.IsNPCUnlocked("profesor"));

        PlayerPrefs.DeleteAll();
        PlayerData.SetGameLaunchCount(1);
        TestGame.Start(prefs);

        Assert.Equal(2, PlayerData.GetGameLaunchCount());
        Assert.False(PlayerData.IsWorldUnlocked(0));
        Assert.False(PlayerData.IsLevelUnlocked(0, 0));
        Assert.False(PlayerData.IsNPCUnlocked("profesor"));
    }

    [Fact]
    public void BundlesBoughtBeforeAreUnlockedAgainAtStart()
    {
        string prefs = TestGame.Start();
        PlayerData.SetFlagStatus("AWU", true);
        TestGame.Start(prefs);

        Assert.True(PlayerData.IsWorldUnlocked(1));
        Assert.True(PlayerData.IsLevelUnlocked(0, 2));
        Assert.True(PlayerData.IsLevelUnlocked(1, 0));
        Assert.False(PlayerData.IsNPCUnlocked("zombie"));

        PlayerData.SetFlagStatus("ASU", true);
        TestGame.Start(prefs);

        Assert.True(PlayerData.IsNPCUnlocked("zombie"));
    }
}
