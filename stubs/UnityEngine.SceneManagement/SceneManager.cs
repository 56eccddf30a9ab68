// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (scenes are build actions registered by name), Scene and LoadSceneMode.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public class SceneManager
{
    /// <summary>
    /// A public field in this stub, so it can be assigned or cleared directly; in Unity,
    /// sceneLoaded is an event that only accepts += and -=.
    /// </summary>
    public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

    private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
    private static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> s_Queue = new List<(string, LoadSceneMode, AsyncOperation)>();
    private static string s_ActiveScene = "";

    public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

    public static Scene GetActiveScene() => new Scene(s_ActiveScene);

    // Takes effect at the end of the current frame (or at the start of the next one when called between frames).
    public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (sceneName == null || !s_Scenes.ContainsKey(sceneName))
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }
        var operation = new AsyncOperation();
        s_Queue.Add((sceneName, mode, operation));
        return operation;
    }

    // Loads the queued scenes in order; one whose allowSceneActivation is false holds itself and the rest at progress 0.9.
    internal static void ProcessLoads()
    {
        int count = s_Queue.Count;
        while (count-- > 0 && s_Queue.Count > 0)
        {
            var (name, mode, operation) = s_Queue[0];
            if (!operation.allowSceneActivation)
            {
                operation.progress = 0.9f;
                return;
            }
            s_Queue.RemoveAt(0);
            Load(name, mode);
            operation.Complete();
        }
    }

    private static void Load(string name, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
        {
            Host.DestroySceneObjects();
            s_ActiveScene = name;
        }
        else if (s_ActiveScene.Length == 0)
            s_ActiveScene = name;
        Host.Build(s_Scenes[name]);

        foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
        {
            try { handler(new Scene(name), mode); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static void ResetState()
    {
        sceneLoaded = null;
        s_Scenes.Clear();
        s_Queue.Clear();
        s_ActiveScene = "";
    }
}

/// <summary>
/// This stub's Scene carries only a name, whereas Unity's Scene also exposes the build index, path
/// and loaded state.
/// </summary>
public struct Scene
{
    private readonly string m_Name;

    internal Scene(string name) => m_Name = name;

    public string name => m_Name ?? "";

    public override string ToString() => name;
}

public enum LoadSceneMode
{
    Single = 0,
    Additive = 1
}
