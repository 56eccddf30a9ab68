using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Brinonex;

/// <summary>
/// Level names, level text assets and parsed metadata are held in static collections that last for
/// the whole run.
/// </summary>
public class LevelLoader : Singleton<LevelLoader> {

    public bool preloadAllDataAtAwake = true;
    private static object levelMetadataCacheLock = new object();

    #region Private Members
    // I need this step On plublic builds because Unity internally packages the StreamingAssets folder
    // Outside of asset bundle or streaming assets, Resources are the only objects you can store in Unity
    // and use them on devices
    // I load all data on memory at startup and I keep them for the rest of the execution
    private static Dictionary<string, List<string>> avialableLevels = new Dictionary<string, List<string>>();
    private static List<TextAsset> levelAssets = new List<TextAsset>();
    /// <summary>
    /// Keyed by level name. Filled by LoadScene on the first load of a level and by
    /// AddProcessedLevelMetadata.
    /// </summary>
    private static Dictionary<string, GameObjectMetadata> levelMetadataCache = new Dictionary<string, GameObjectMetadata>();

    private static bool dataInitialized = false;
    #endregion

    /// <summary>
    /// Reports progress over a fixed three seconds without loading anything. At 60 frames per
    /// second deltaTime is about 0.0167, so progress grows by about 0.0056 per frame and reaches 1
    /// after about 180 frames.
    /// </summary>
    public class LevelAssetPreloader : LoadingAction {
        private float _progress;

        public override float progress {
            get { return _progress; }
        }

        public override bool isDone {
            // The exact comparison holds because MoveTowards stops exactly at the duration and
            // progress is then set to exactly 1.
            get { return progress == 1.0f; }
        }

        public override System.Collections.IEnumerator GetAction() {
            float time = 0.0f;
            float fakeLoadingDuration = 3.0f;
            while( time < fakeLoadingDuration ) {
                time = Mathf.MoveTowards(time, fakeLoadingDuration, Time.deltaTime);
                _progress = time / fakeLoadingDuration;
                yield return null;
            }
            _progress = 1.0f;
        }
    }

    public static void AddProcessedLevelMetadata(string levelName, GameObjectMetadata metadata) {
        lock(levelMetadataCacheLock) {
            // Add throws if metadata for this level name is already cached.
            levelMetadataCache.Add(levelName, metadata);
        }
    }

    protected override void Awake() {
        base.Awake();
        // only gonna be loaded when instance is awake
        if (self == this && preloadAllDataAtAwake) {
            // clean data just in case
            avialableLevels.Clear();
            levelMetadataCache.Clear();
            levelAssets.Clear();

            InitializeAvialableLevelsList("MainStory");
            InitializeLevelAssetsList(true);
        }
    }

    public static LoadingAction GetLoadingAction() {
        return new LevelAssetPreloader();
    }

    private static List<string> InitializeAvialableLevelsList(string category) {
        Object[] items = Resources.LoadAll("Levels/" + category);
        List<string> avialableLevels = new List<string>();
        foreach (Object item in items) {
            avialableLevels.Add(item.name);
        }
        // Add throws if the category is already present, so callers check the cache before calling
        // this.
        LevelLoader.avialableLevels.Add(category, avialableLevels);
        return avialableLevels;
    }

    /// <summary>
    /// Returns a list of strings containing the names of all the serialized levels 
    /// inside the category section in Resource/Levels directory
    /// </summary>
    /// <param name="category"> Current category select in level selection </param>
    /// <returns> List of <string> </returns>
    public static List<string> GetAllAvialableLevelsNames(string category) {
        List<string> categoryList = new List<string>();
        // Try to get used levels for category, if it's the first time. 
        // we initialize the cache
        if (!avialableLevels.TryGetValue(category, out categoryList)) {
            categoryList = InitializeAvialableLevelsList(category);
        }
        // Returns a copy so callers cannot change the cached list.
        return new List<string>(categoryList);
    }

    /// <summary>
    /// Initializes Dictionary with all names of level files serialized in Resources/Levels/
    /// </summary>
    /// <param name="force"> Forces the initialization when data is already initialized dataInitialized = true </param>
    private static void InitializeLevelAssetsList(bool force) {
        // if it's already initialized prevent initilization, data is statically declared in this
        // script and data is not cleaned during global execution
        if (dataInitialized && force == false) {
            return;
        }

        levelAssets.Clear();

        Object[] items = Resources.LoadAll("Levels");
        foreach (Object item in items) {
            // Only TextAsset items are kept. Other asset types in the folder are ignored.
            if (item is TextAsset) {
                levelAssets.Add(item as TextAsset);
            }
        }

        dataInitialized = true;
    }

    /// <summary>
    /// Loads a serialized level from the resources and deserializes it into a Scene (game object node)
    /// </summary>
    /// <param name="name"> Name of the file to load </param>
    /// <returns> Scene a Scene object instance with all data of the Level object </returns>
    public static Scene LoadScene(string name) {
        if( levelAssets.Count == 0 ) {
            InitializeLevelAssetsList(false);
        }

        // The name must match the asset name exactly, including case. An unknown name returns
        // null.
        int index = levelAssets.FindIndex(x => x.name == name);
        if (index != -1) {
            // cache processed metadata per level (only load it from disk the first time the scene is loaded)
            // the deserialization from json to Metadata structure does not do anything
            // but it takes time from disk to memory since it resides in Resources common package
            GameObjectMetadata metadata = null;
            if (!levelMetadataCache.TryGetValue(name, out metadata)) {
                metadata = BrinonexSerializer.JsonToGameObjectProcessedMetadata(levelAssets[index].text);
                levelMetadataCache.Add(name, metadata);
            }

            // The metadata is cached, but each call still builds a new GameObject hierarchy.
            GameObject levelRoot = BrinonexSerializer.DeserializeProcessedMetadata(metadata);
            
            Scene level = levelRoot.GetComponent<Scene>();
            // Initialize only runs in play mode, so a load in the editor builds the hierarchy
            // without running it. level is null when the root has no Scene component.
            if (level && Application.isPlaying) {
                level.Initialize();
            }

            return level;
        }
        return null;
    }

    /// <summary>
    /// Loads the scene from the filesystem inside a serialized format to generate it at run time
    /// </summary>
    /// <param name="path"> Path to the json file with a scene </param>
    /// <returns> Scene a Scene object instance with all data of the Level object </returns>
    public static Scene LoadSceneAtPath(string path) {
        // The file is read and parsed on every call, and nothing from this path is cached.
        // ReadAllText throws when the file is missing.
        string jsonData = File.ReadAllText(path);
        GameObject levelRoot = BrinonexSerializer.DeserializeGameObjectMetadataJson(jsonData);

        Scene level = levelRoot.GetComponent<Scene>();
        if (level && Application.isPlaying) {
            level.Initialize();
        }

        return level;
    }
}
