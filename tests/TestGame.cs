/*
 * Serves as the base class for every test. It boots the game against a temporary prefs file,
 * offers lookups by name and a wait that steps frames, and deletes the prefs files it created when
 * xUnit disposes the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame : IDisposable
{
    static readonly List<string> prefsFiles = new List<string>();

    /// <summary>
    /// Without a path, a new temp file is made and remembered for deletion. Passing an earlier path
    /// reboots onto that save like a relaunch, and that path is not recorded a second time.
    /// </summary>
    public static string Start(string prefsFile = null)
    {
        Host.Reset();
        if (prefsFile == null)
            prefsFiles.Add(prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json"));
        PlayerPrefs.filePath = prefsFile;
        Game.Boot();
        Host.Frame();
        return PlayerPrefs.filePath;
    }

    public static GameObject Find(string name) => Commands.ActiveObjects().FirstOrDefault(x => x.name == name)?.gameObject;

    public static bool Active(string name) => Commands.Find(name) != null;

    public static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Checks the condition before each frame, for up to seconds * 60 frames (1200 for 20 seconds),
    /// then asserts it, so a timeout fails the test.
    /// </summary>
    public static void RunUntil(Func<bool> condition, float seconds = 20)
    {
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
            Host.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// Clears the path first, then deletes only the files that Start created.
    /// </summary>
    public virtual void Dispose()
    {
        PlayerPrefs.filePath = null;
        prefsFiles.ForEach(File.Delete);
        prefsFiles.Clear();
    }
}
