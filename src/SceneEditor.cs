/*
 * Edit-mode tool that replaces the level in the open scene. CreateNewLevel instantiates the
 * settings' scene prefab, LoadLevel loads a level from a file and runs both run-time and editor
 * initialization on it, and the save methods serialize the Scene object to JSON at a path. The
 * settings asset remembers the last loaded and saved paths, so QuickSaveCurrentLevel writes back
 * to the file last loaded or saved.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneEditor : Singleton<SceneEditor>
{
    #region Inspector fields.
    
    [Header("References")]
    public SceneEditorSettings settings;

    #endregion

    #region Public properties.

    /// <summary>
    /// Searches the open scenes on every access rather than caching the result, so it follows a
    /// Scene that was destroyed or replaced.
    /// </summary>
    public Scene scene
    {
        get
        {
            return FindObjectOfType<Scene>();
        }
    }

    #endregion

    #region Public methods.

    public void CreateNewLevel()
    {
        if (scene)
        {
            DestroyImmediate(scene.gameObject);
        }

        // Renaming drops the "(Clone)" suffix that Unity adds to instantiated objects.
        Instantiate(settings.scenePrefab).name = settings.scenePrefab.name;
        settings.lastSavedLevelPath = string.Empty;
    }

    public void QuickSaveCurrentLevel()
    {
        print("quick saving current level");
        SaveCurrentLevelAs(settings.lastSavedLevelPath);
    }

    public void SaveCurrentLevelAs(string path)
    {
        System.IO.File.WriteAllText(path, Brinonex.BrinonexSerializer.SerializeGameObjectToJson(scene.gameObject));
        settings.lastSavedLevelPath = path;
    }

	public void LoadLevel(string path)
    {        
        print("loading level from " + path);

        if (scene)
        {
            DestroyImmediate(scene.gameObject);
        }
        
        Scene newScene = LevelLoader.LoadSceneAtPath(path);
        
        if (newScene)
        {
            newScene.Initialize();
            newScene.tilesManager.Initialize();

            // Without the true flag, only active scene objects receive EditorInitialize.
            var sceneObjects = newScene.GetComponentsInChildren<ISceneObject>();

            foreach (var sceneObj in sceneObjects)
            {
                sceneObj.EditorInitialize();
            }
        }

        settings.lastLoadedLevelPath = path;
        settings.lastSavedLevelPath = path;
    }

    #endregion

    #region Unity methods.

    void OnEnable()
    {
        UpdateSingletonReference();
    }

    #endregion

    #region Static methods.

    public static bool IsSafeToCall(Object obj)
    {
        return true;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        if (Application.isEditor)
        {
            Application.runInBackground = true;
        }
    }
}
