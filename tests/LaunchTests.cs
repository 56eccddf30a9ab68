/*
 * Checks launch counting: the first start counts one launch and unlocks world 0, its first level
 * and profesor, while a start with the count already at 1 counts 2 and unlocks none of them.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : TestGame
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

        // Everything is wiped and the count set to 1, so the next start is not a first launch.
        PlayerPrefs.DeleteAll();
        PlayerData.SetGameLaunchCount(1);
        TestGame.Start(prefs);

        Assert.Equal(2, PlayerData.GetGameLaunchCount());
        Assert.False(PlayerData.IsWorldUnlocked(0));
        Assert.False(PlayerData.IsLevelUnlocked(0, 0));
        Assert.False(PlayerData.IsNPCUnlocked("profesor"));
    }
}
