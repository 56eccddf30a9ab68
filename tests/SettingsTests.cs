/*
 * Checks the settings panel's sound, ads tracking, reset and language controls, and the lookup of
 * sounds by group and clip name. Most tests pass the prefs path from one TestGame.Start to a later
 * one, so the second boot reads what the first saved and shows whether a setting persisted.
 * OpenSettingsOnMap gets past the first-launch dialog to the main menu and opens the panel. Mixer
 * reads an exposed mixer value. The language test changes the process's UI culture and restores it
 * in finally.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SettingsTests : TestGame
{
    /// <summary>
    /// Returns the prefs path from the boot so the caller can start again with the same save.
    /// </summary>
    static string OpenSettingsOnMap()
    {
        string prefs = TestGame.Start();
        Host.Run(6);
        Commands.Execute("click OK");
        Host.Run(1);
        Commands.Execute("scene MainMenu");
        Host.Frame();
        Commands.Execute("click SettingsButton");
        return prefs;
    }

    static float Mixer(string key)
    {
        // GetFloat reports whether the parameter exists, so a wrong key fails the assert instead
        // of reading 0.
        Assert.True(Sound.self.mixer.GetFloat(key, out float value));
        return value;
    }

    [Fact]
    public void TogglingMusicAndEffectsSavesAndSetsTheMixer()
    {
        string prefs = OpenSettingsOnMap();
        Assert.Equal("WorldMap_0", Sound.self.musicSource.lastPlayed);
        UIPanelSettings panel = GlobalCanvas.GetPanel<UIPanelSettings>(UIPanelID.Settings);
        Assert.True(panel.gameObject.activeSelf);
        // Music is on by default at -15. Switching it off drops the mixer to float.MinValue and
        // shows the marker.
        Assert.Equal(-15f, Mixer("VolumeMusic"));

        Commands.Execute("click MusicButton");
        Assert.False(PlayerData.GetMusicState());
        Assert.Equal(float.MinValue, Mixer("VolumeMusic"));
        Assert.True(panel.musicEnabledMarker.activeSelf);

        Commands.Execute("click SoundButton");
        Commands.Execute("click AdsTrackingButton");
        Assert.False(PlayerData.GetSFXState());
        Assert.Equal(float.MinValue, Mixer("VolumeSFX"));
        Assert.False(PlayerData.GetAdsTrackingState());
        // Each marker is active while its setting is off.
        Assert.True(panel.sfxEnabledMarker.activeSelf && panel.adsTrackingEnabledMarker.activeSelf);

        Commands.Execute("key Escape");
        // Closing the panel with Escape takes effect after one frame.
        Host.Frame();
        Assert.False(panel.gameObject.activeSelf);

        // Booting again from the same prefs file keeps music muted from the start, before the
        // panel is opened.
        TestGame.Start(prefs);
        Assert.Equal(float.MinValue, Mixer("VolumeMusic"));
        GlobalCanvas.OpenPanel(UIPanelID.Settings);
        panel = GlobalCanvas.GetPanel<UIPanelSettings>(UIPanelID.Settings);
        Assert.True(panel.musicEnabledMarker.activeSelf);
        Commands.Execute("click MusicButton");
        Commands.Execute("click SoundButton");
        Assert.True(PlayerData.GetMusicState() && PlayerData.GetSFXState());
        Assert.Equal(-15f, Mixer("VolumeMusic"));
        // Turning both back on restores music to -15 and effects to 0.
        Assert.Equal(0f, Mixer("VolumeSFX"));
        Assert.False(panel.musicEnabledMarker.activeSelf || panel.sfxEnabledMarker.activeSelf);
    }

    [Fact]
    public void ResetProgressKeepsTheSoundSettingsOnly()
    {
        OpenSettingsOnMap();
        Commands.Execute("click MusicButton");
        Commands.Execute("click AdsTrackingButton");
        PlayerData.SetWorldUnlocked(1);
        PlayerData.SetNPCUnlocked("hela");

        // One frame after the reset the game is back at the intro, and there is still only one
        // GameSystems.
        Commands.Execute("click ResetProgressButton");
        Host.Frame();

        Assert.NotNull(Object.FindObjectOfType<IntroController>());
        Assert.Single(Object.FindObjectsOfType<GameSystems>());
        // Music stays off across the reset, while ads tracking, which was turned off before it, is
        // on again.
        Assert.False(PlayerData.GetMusicState());
        Assert.True(PlayerData.GetSFXState() && PlayerData.GetAdsTrackingState());
        Assert.Equal(float.MinValue, Mixer("VolumeMusic"));
        // Progress falls back to the start: the first world and level, profesor and a launch count
        // of 1. World 1, hela and the GDR_DIALOG_SEEN key are cleared.
        Assert.True(PlayerData.IsWorldUnlocked(0) && PlayerData.IsLevelUnlocked(0, 0) && PlayerData.IsNPCUnlocked("profesor"));
        Assert.False(PlayerData.IsWorldUnlocked(1) || PlayerData.IsNPCUnlocked("hela") || PlayerPrefs.GetInt("GDR_DIALOG_SEEN", 0) == 1);
        Assert.Equal(1, PlayerData.GetGameLaunchCount());
    }

    [Fact]
    public void TheLanguageComesFromTheSystemOrTheSaveAndAChangeReachesTextsAndChildren()
    {
        CultureInfo system = CultureInfo.CurrentUICulture;
        // CurrentUICulture is process-wide, so the finally block puts it back even when an assert
        // fails.
        try
        {
            // A Polish system culture picks Polish at first boot and saves POL.
            CultureInfo.CurrentUICulture = new CultureInfo("pl-PL");
            TestGame.Start();
            GlobalCanvas.OpenPanel(UIPanelID.Settings);
            Host.Frame();
            Assert.Equal("USTAWIENIA", Text("SettingsPanel/Title"));
            Assert.Equal("POL", PlayerPrefs.GetString("LAN", ""));

            // On a fresh prefs file, a German system culture falls back to ENG; "DEU" lookups fail
            // below.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            string prefs = TestGame.Start();
            Assert.Equal("ENG", PlayerPrefs.GetString("LAN", ""));
            GlobalCanvas.OpenPanel(UIPanelID.Settings);
            Host.Frame();
            Assert.Equal("SETTINGS", Text("SettingsPanel/Title"));
            Transform flag = GlobalCanvas.self.transform.Find("SettingsPanel/Languages/Flag");
            Assert.True(flag.Find("ENG").gameObject.activeSelf);
            Assert.False(flag.Find("POL").gameObject.activeSelf);

            // The button saves POL and relabels texts already shown, including a child text and
            // the pause panel opened afterwards.
            Commands.Execute("click PolishButton");
            Assert.Equal("POL", PlayerPrefs.GetString("LAN", ""));
            Assert.Equal("USTAWIENIA", Text("SettingsPanel/Title"));
            Assert.Equal("MUZYKA", Text("SettingsPanel/MusicButton/Text"));
            Assert.True(flag.Find("POL").gameObject.activeSelf);
            Assert.False(flag.Find("ENG").gameObject.activeSelf);
            GlobalCanvas.OpenPanel(UIPanelID.Pause);
            Assert.Equal("PAUZA", Text("PausePanel/Title"));

            // On the next boot, the saved POL wins over the system's de-DE.
            TestGame.Start(prefs);
            Assert.Equal("POL", LocalizationManager.self.GetCurrentLanguage().ID);
            Assert.Equal("DŹWIĘK", LocalizationManager.GetTextForCurrentLanguage("SOUND"));
            // An unknown key and a language without texts both return #TEXT_NOT_FOUND#.
            Assert.Equal("#TEXT_NOT_FOUND#", LocalizationManager.GetTextForCurrentLanguage("NO_SUCH_TEXT"));
            Assert.Equal("#TEXT_NOT_FOUND#", LocalizationManager.self.GetTextByLanguageID("SOUND", "DEU"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }

    [Fact]
    public void SoundPlaysByGroupAndClipName()
    {
        TestGame.Start();
        AudioSource sfx = Sound.self.sfxSource, music = Sound.self.musicSource;
        // A known group returns 1 and plays one of its clips at random; an unknown group returns
        // 0.
        Assert.Equal(1f, Sound.PlaySFXRandomFromGroup("Shatter"));
        Assert.Contains(sfx.lastPlayed, new[] { "Shatter_0", "Shatter_1" });
        Assert.Equal(0f, Sound.PlaySFXRandomFromGroup("NoSuchGroup"));

        Sound.PlaySFX("teleport_in");
        Assert.Equal("teleport_in", sfx.lastPlayed);
        Sound.PlaySFXDefaultFromGroup("LineShot");
        Assert.Equal("LineShot_0", sfx.lastPlayed);

        // The index wraps around the group: 3 gives Gameplay_1 and 2 gives Gameplay_0.
        Sound.PlayMusicIndexedFromGroup("Gameplay", 3);
        Assert.Equal("Gameplay_1", music.lastPlayed);
        Sound.PlayMusicIndexedFromGroup("Gameplay", 2, 0.5f);
        Assert.Equal("Gameplay_0", music.lastPlayed);
        Assert.Equal(0.5f, music.volume);
        // An index of -1 leaves the current music playing.
        Sound.PlayMusicIndexedFromGroup("WorldMap", -1);
        Assert.Equal("Gameplay_0", music.lastPlayed);
        Sound.PlayRandomMusicFromGroup("SummaryWin");
        Assert.Equal("SummaryWin_0", music.lastPlayed);
    }
}
