/*
 * Follows the start-up path from the intro through the preloader to the first map or the main
 * menu, and checks the per-map counts the world settings report after preloading. The last test
 * runs the game as a separate dotnet process driven by a piped command script, so it can set the
 * processor count that process sees.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

public class StartTests : TestGame
{
    static string ActiveScene => SceneManager.GetActiveScene().name;

    [Fact]
    public void IntroPlaysItsAnimationAndLoadsThePreloaderOrSkipsToIt()
    {
        TestGame.Start();
        IntroController intro = UnityEngine.Object.FindObjectOfType<IntroController>();
        // The intro opens on its "transfer" animation and hands over to the preloader between 1.5
        // and 2 seconds in.
        Assert.Equal("transfer", intro.introGraphic.AnimationState.GetCurrent(0).Animation.Name);
        Host.Run(1.5f);
        Assert.Equal("Intro", ActiveScene);
        Host.Run(0.5f);
        Assert.Equal("Preloader", ActiveScene);

        TestGame.Start();
        // Skipping reaches the preloader within 0.6 seconds.
        Commands.Execute("click SkipButton");
        Host.Run(0.6f);
        Assert.Equal("Preloader", ActiveScene);
    }

    [Fact]
    public void FirstLaunchShowsThePrivacyDialogThenPlaysTheFirstMapAndALaterOneOpensMainMenu()
    {
        string prefs = TestGame.Start();
        Host.Run(6);
        Assert.Equal("Preloader", ActiveScene);
        Assert.Equal(new[] { "Privacy Policy", "OK" }, Assert.Single(NPUI.openDialogs).buttons);

        // Console output is captured around the click because opening the link is reported as a
        // console line.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Commands.Execute("click Privacy Policy");
        Console.SetOut(console);
        Assert.Contains("OpenURL: http://www.elrolio.example/privacy_policy", output.ToString());
        Assert.Empty(NPUI.openDialogs);

        Host.Run(1f);
        Assert.Equal("LevelLoader", ActiveScene);
        // After the dialog, the first map opens at level index 0 with the hero playing
        // teleport_in.
        Assert.Equal(0, ((GameModeBaseStory)GameMode.current).levelIndex);
        Assert.Equal("teleport_in", Singleton<PlayerControler>.self.model.animator.skeletonAnimation.AnimationName);

        // A relaunch from the same prefs shows no dialog and goes to the main menu.
        TestGame.Start(prefs);
        Host.Run(8);
        Assert.Empty(NPUI.openDialogs);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void PreloaderFillsItsBarWhileCountingEveryMapsVialsBoltsAndHeroToRescue()
    {
        TestGame.Start();
        Host.Run(6);
        Assert.Single(NPUI.openDialogs);
        UILoadingBar bar = UnityEngine.Object.FindObjectOfType<Preloader>().loadingBar;
        Assert.Equal(bar.maxWidth, bar.fillTransform.sizeDelta.x);

        // Each row holds a world, a map, that map's vial count and its bolt count.
        int[,] expected = { { 0, 0, 3, 0 }, { 0, 1, 3, 1 }, { 1, 0, 3, 1 }, { 1, 1, 1, 0 } };
        for (int i = 0; i < expected.GetLength(0); i++)
        {
            Assert.Equal(expected[i, 2], GameModeBaseStoryWorldSettings.GetMapVialsCount(expected[i, 0], expected[i, 1]));
            Assert.Equal(expected[i, 3], GameModeBaseStoryWorldSettings.GetBoltsCount(expected[i, 0], expected[i, 1]));
        }
        Assert.Null(GameModeBaseStoryWorldSettings.GetRescuableCharacter(0, 1));
        Assert.Equal("hela", GameModeBaseStoryWorldSettings.GetRescuableCharacter(1, 0).ID);
    }

    [Fact]
    public void ThePreloaderFinishesWithMoreParsersThanMaps()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        // DOTNET_PROCESSOR_COUNT makes the child process report 8 processors; the test expects one
        // data cacher to start with no items to parse.
        var start = new ProcessStartInfo("dotnet", $"{typeof(Game).Assembly.Location} --prefs {prefs}")
            { RedirectStandardInput = true, RedirectStandardOutput = true, Environment = { ["DOTNET_PROCESSOR_COUNT"] = "8" } };
        using Process example = Process.Start(start);
        // Closing input after the script ends the command stream. The output is read in full
        // before waiting, so a full pipe can't stall the child process.
        example.StandardInput.Write("wait 6\nclick OK\nwait 2\nshow Player\n");
        example.StandardInput.Close();
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        File.Delete(prefs);
        Assert.Contains("[Starting new data cacher with 0 items to parse.]", output);
        Assert.Contains("Dialog: Important", output);
        Assert.Contains("PlayerModel_profesor", output);
    }
}
