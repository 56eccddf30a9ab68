/*
 * Exercises the level editor and the level list end to end: each test starts the game through
 * TestGame, drives it with console command strings and Host time steps, then checks scene objects
 * or saved level files. Saved files go to a fresh temp path from StartEditor and are compared only
 * after Level strips the parts that change between saves, so a round trip must otherwise reproduce
 * the same JSON. The play test quick-saves over the shipped Map02 file and puts its text back in a
 * finally block.
 */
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
        // Parsing and serialising again with ToString also removes any difference in whitespace or
        // indentation between the two files compared.
        JToken level = JToken.Parse(File.ReadAllText(file));
        // Matches are copied into a list before removal so the tree is not changed while
        // SelectTokens is still walking it; removing the parent drops the whole sceneID property,
        // key included.
        foreach (JToken token in level.SelectTokens("$..sceneID").ToList())
            token.Parent.Remove();
        // The filter matches whole objects, so every object carrying valueType 2 is removed with
        // all its fields, wherever it sits in the tree.
        foreach (JToken token in level.SelectTokens("$..[?(@.valueType == 2)]").ToList())
            token.Remove();
        // The negative lookahead keeps Transform entries so hierarchy data is still compared:
        // UnityEngine.Transform stays while UnityEngine.Camera is removed, and components outside
        // the UnityEngine namespace are not matched at all.
        foreach (JToken token in level.SelectTokens("$..components[?(@.assemblyQualifiedName =~ /^UnityEngine\\.(?!Transform)/)]").ToList())
            token.Remove();
        return level.ToString();
    }

    static string[] Objects(Transform root)
    {
        // Inactive children are included, and the root's own name comes first, as the expected
        // list in the new-level test shows.
        return root.GetComponentsInChildren<Transform>(true).Select(x => x.name).ToArray();
    }

    /// <summary>
    /// Map02 as copied to the test output folder; one test overwrites it and restores the text
    /// afterwards.
    /// </summary>
    static readonly string map02 = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "MainStory", "World01", "Map02.json");

    static string StartEditor()
    {
        TestGame.Start();
        Commands.Execute("scene LevelEditor");
        // A new random name per call keeps tests from sharing a file; nothing is created here,
        // SaveCurrentLevelAs writes it later.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".level.json");
    }

    [Fact]
    public void LoadingALevelAndSavingItGiveTheSameFile()
    {
        string saved = StartEditor();
        // Whatever level the editor settings last loaded is used as the source; the test expects
        // it to be Map01.
        string level = SceneEditor.self.settings.lastLoadedLevelPath;

        Commands.Execute("call SceneEditor LoadLevel " + level);
        Assert.Equal("Map01", SceneEditor.self.scene.name);
        Commands.Execute("call SceneEditor SaveCurrentLevelAs " + saved);

        // Both sides go through Level, so only scene ids, valueType 2 objects and non-Transform
        // Unity components may differ.
        Assert.Equal(Level(level), Level(saved));
    }

    [Fact]
    public void ANewLevelSavesAndLoadsBack()
    {
        string saved = StartEditor();

        Commands.Execute("call SceneEditor LoadLevel " + SceneEditor.self.settings.lastLoadedLevelPath);
        // A level is loaded first so that creating a new one has a previous scene to replace.
        Commands.Execute("call SceneEditor CreateNewLevel");
        Scene created = SceneEditor.self.scene;
        string[] objects = Objects(created.transform);
        Assert.Equal(new[] { "NewLevel", "LevelCamera", "StartPosition", "TilesManager", "BorderScreenOverlay", "Left", "Right" }, objects);
        // Only the new scene may exist afterwards, so the loaded level's Scene must be gone.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Scene>());

        Commands.Execute("call SceneEditor SaveCurrentLevelAs " + saved);
        string file = Level(saved);
        Commands.Execute("call SceneEditor LoadLevel " + saved);
        // Unity's object-to-bool conversion is false once an object is destroyed, so loading the
        // saved file must destroy the scene that was created.
        Assert.False(created);
        Assert.Equal(objects, Objects(SceneEditor.self.scene.transform));
        // The file is deleted so the quick save below has to write it again at the same path, the
        // one last loaded.
        File.Delete(saved);
        Commands.Execute("call SceneEditor QuickSaveCurrentLevel");

        // The quick-saved file must match what SaveCurrentLevelAs produced before the reload.
        Assert.Equal(file, Level(saved));
    }

    [Fact]
    public void AConeLightSavedInALevelHasItsRaysCutByTheFloor()
    {
        string saved = StartEditor();
        Commands.Execute("call SceneEditor LoadLevel " + map02);
        // A cone light prefab is placed under the scene root 1.5 units up before the level is
        // saved and loaded again, so the light checked below comes from the file.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BrinonexDatabase/ConeLight"), SceneEditor.self.scene.transform).transform.position = new Vector3(1f, 1.5f, 0f);
        Commands.Execute("call SceneEditor SaveCurrentLevelAs " + saved);
        Commands.Execute("call SceneEditor LoadLevel " + saved);
        // A tenth of a second lets the loaded light build its mesh.
        Host.Run(0.1f);

        ConeLightCaster light = SceneEditor.self.scene.GetComponentInChildren<ConeLightCaster>();
        Vector3[] vertices = light.meshFilter.mesh.vertices;
        Assert.Equal(new Vector3(1f, 1.5f, 0f), light.transform.position);
        // Vertex 5 ends 2 units away and vertex 1 ends 2 / cos 15° ≈ 2 / 0.966 ≈ 2.07 away, the
        // length a ray 15 degrees off needs to reach the same flat line, checked to 2 decimals.
        Assert.Equal(2f, vertices[5].magnitude, 2);
        Assert.Equal(2f / Mathf.Cos(15f * Mathf.Deg2Rad), vertices[1].magnitude, 2);

        // The mesh is read again only after constantRecalculate is set and time has run, so the
        // edge checked below follows the new width of 1.
        light.width = 1f;
        light.constantRecalculate = true;
        Host.Run(0.1f);
        vertices = light.meshFilter.mesh.vertices;
        // The edge from vertex 0 to vertex 1 must lean by tan 15° ≈ 0.268: its horizontal change
        // divided by its vertical drop.
        Assert.Equal(Mathf.Sin(15f * Mathf.Deg2Rad) / Mathf.Cos(15f * Mathf.Deg2Rad), (vertices[1].x - vertices[0].x) / (vertices[0].y - vertices[1].y), 2);
    }

    [Fact]
    public void PlayStartsTheEditorsLevelAsLastSaved()
    {
        StartEditor();
        // The shipped file is kept in memory because QuickSaveCurrentLevel overwrites it; the
        // finally block writes it back even when an assertion fails.
        string file = File.ReadAllText(map02);
        try
        {
            Commands.Execute("call SceneEditor LoadLevel " + map02);
            // The vial is turned 45 degrees around z and quick-saved, so play can only show that
            // rotation if it starts from the file just written.
            Commands.Execute("call CollectableVial Rotate 0 0 45");
            Commands.Execute("call SceneEditor QuickSaveCurrentLevel");
            Commands.Execute("play");
            // Two seconds give play time to load the level and spawn the hero.
            Host.Run(2f);

            Assert.Equal("Map02", UnityEngine.Object.FindObjectOfType<Scene>().name);
            Assert.Equal("LVL 2", Commands.Find("LevelName").GetComponent<Text>().text);
            Assert.Equal(45f, Commands.Find("CollectableVial").transform.rotation.eulerAngles.z, 1);
            Assert.NotNull(PlayerControler.self);
        }
        finally
        {
            File.WriteAllText(map02, file);
        }
    }

    [Fact]
    public void TheLevelListShowsEveryLevelAndItsButtonStartsThatLevel()
    {
        TestGame.Start();
        Commands.Execute("scene LevelList");
        // One frame lets the list create its buttons before they are searched for.
        Host.Frame();

        LevelListButton[] buttons = UnityEngine.Object.FindObjectsOfType<LevelListButton>();
        var levels = LevelLoader.GetAllAvialableLevelsNames("MainStory");
        // Assert.Equal on sequences compares element by element, so the buttons must come back in
        // the same order as the level names.
        Assert.Equal(levels, buttons.Select(x => x.levelNameText.text));

        // Pressing the third button must load the third name in story mode, with a player present.
        buttons[2].GetComponent<Button>().Press();
        Host.Run(1f);

        Assert.Equal(levels[2], Scene.self.name);
        Assert.IsType<GameModeBaseStory>(GameMode.current);
        Assert.NotNull(PlayerControler.self);
    }
}
