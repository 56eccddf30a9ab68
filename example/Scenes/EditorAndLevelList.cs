/*
 * Builds the level editor and level list scenes, plus the settings the editor shares between
 * visits. The settings object is created once at boot and kept in a static field. Every rebuild of
 * the editor scene, including the one Play triggers, therefore gets the same level prefab and
 * level paths.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Game
{
    static SceneEditorSettings sceneEditorSettings;

    static void BuildEditorAndLevelList()
    {
        sceneEditorSettings = ScriptableObject.CreateInstance<SceneEditorSettings>();
        sceneEditorSettings.scenePrefab = Host.Asset(BuildNewLevelPrefab);
        // Both paths start at the first bundled story map under the application's base directory.
        sceneEditorSettings.lastLoadedLevelPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "MainStory", "World01", "Map01.json");
        sceneEditorSettings.lastSavedLevelPath = sceneEditorSettings.lastLoadedLevelPath;

        SceneManager.RegisterScene("LevelEditor", BuildLevelEditor);
        SceneManager.RegisterScene("LevelList", BuildLevelList);
    }

    static Scene BuildNewLevelPrefab()
    {
        GameObject root = Node("NewLevel", null);
        foreach (string part in new[] { "LevelCamera", "StartPosition", "TilesManager", "BorderScreenOverlay" })
            Object.Instantiate(Resources.Load<GameObject>("BrinonexDatabase/" + part), root.transform).name = part;
        Scene scene = root.AddComponent<Scene>();
        // This must run after the four parts are children and before tilesManager is used on the
        // next line.
        scene.InitializeReferences();
        scene.tilesManager.data = new TilesData();
        return scene;
    }

    static void BuildLevelEditor()
    {
        // The systems root stays across scene loads, so it is built only when none exists.
        if (GameSystems.self == null)
            BuildGameSystems();

        Node("SceneEditor", null).AddComponent<SceneEditor>().settings = sceneEditorSettings;
    }

    // Unity's play button in the level editor: the systems kept across scenes and the statics go, and the scene's own start runs again.
    public static void Play()
    {
        Object.DestroyImmediate(GameSystems.self.gameObject);
        SceneManager.sceneLoaded = null;
        Host.Build(BuildLevelEditor);
    }

    static void BuildLevelList()
    {
        CameraNode("Main Camera", null, "MainCamera");

        Canvas canvas = CanvasNode("LevelListCanvas", null);
        ScrollRect scrollRect = UINode("Levels", canvas.transform).AddComponent<ScrollRect>();
        scrollRect.content = (RectTransform)UINode("Content", scrollRect.transform).transform;

        Button template = ButtonNode("LevelButton", canvas.transform, null, null, "");
        Inactive(template.gameObject);
        LevelListButton button = template.gameObject.AddComponent<LevelListButton>();
        template.onClick.AddPersistentListener(button, "OnButtonClicked");
        button.scrollRect = scrollRect;
        // The template is inactive, so includeInactive must be true or the search would skip its
        // Text child.
        button.levelNameText = template.GetComponentInChildren<Text>(true);

        LevelList list = canvas.gameObject.AddComponent<LevelList>();
        list.buttonPrefab = button;
        list.container = scrollRect.content;
    }
}
