using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : TestGame
{
    // A level file without what differs on every save: scene ids, references (instance ids) and Unity's own components.
    static string Level(string file)
    {
        JToken level = JToken.Parse(File.ReadAllText(file));
        foreach (JToken token in level.SelectTokens("$..sceneID").ToList())
            token.Parent.Remove();
        foreach (JToken token in level.SelectTokens("$..[?(@.valueType == 2)]").ToList())
            token.Remove();
        foreach (JToken token in level.SelectTokens("$..components[?(@.assemblyQualifiedName =~ /^UnityEngine\\.(?!Transform)/)]").ToList())
            token.Remove();
        return level.ToString();
    }

    static string[] Objects(Transform root)
    {
        return root.GetComponentsInChildren<Transform>(true).Select(x => x.name).ToArray();
    }

    static string StartEditor()
    {
        TestGame.Start();
        Commands.Execute("scene LevelEditor");
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".level.json");
    }

    [Fact]
    public void LoadingALevelAndSavingItGiveTheSameFile()
    {
        string saved = StartEditor();
        string level = SceneEditor.self.settings.lastLoadedLevelPath;

        Commands.Execute("call SceneEditor LoadLevel " + level);
        Assert.Equal("Map01", SceneEditor.self.scene.name);
        Commands.Execute("call SceneEditor SaveCurrentLevelAs " + saved);

        Assert.Equal(Level(level), Level(saved));
    }

    [Fact]
    public void ANewLevelSavesAndLoadsBack()
    {
        string saved = StartEditor();

        Commands.Execute("call SceneEditor LoadLevel " + SceneEditor.self.settings.lastLoadedLevelPath);
        Commands.Execute("call SceneEditor CreateNewLevel");
        Scene created = SceneEditor.self.scene;
        string[] objects = Objects(created.transform);
        Assert.Equal(new[] { "NewLevel", "LevelCamera", "StartPosition", "TilesManager", "BorderScreenOverlay", "Left", "Right" }, objects);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Scene>());

        Commands.Execute("call SceneEditor SaveCurrentLevelAs " + saved);
        string file = Level(saved);
        Commands.Execute("call SceneEditor LoadLevel " + saved);
        Assert.False(created);
        Assert.Equal(objects, Objects(SceneEditor.self.scene.transform));
        File.Delete(saved);
        Commands.Execute("call SceneEditor QuickSaveCurrentLevel");

        Assert.Equal(file, Level(saved));
    }

    [Fact]
    public void TheLevelListShowsEveryLevelAndItsButtonStartsThatLevel()
    {
        TestGame.Start();
        Commands.Execute("scene LevelList");
        Host.Frame();

        LevelListButton[] buttons = UnityEngine.Object.FindObjectsOfType<LevelListButton>();
        var levels = LevelLoader.GetAllAvialableLevelsNames("MainStory");
        Assert.Equal(levels, buttons.Select(x => x.levelNameText.text));

        buttons[2].GetComponent<Button>().Press();
        Host.Run(1f);

        Assert.Equal(levels[2], Scene.self.name);
        Assert.IsType<GameModeBaseStory>(GameMode.current);
        Assert.NotNull(PlayerControler.self);
    }
}
