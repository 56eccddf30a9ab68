using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static string Start(string prefsFile = null)
    {
        Host.Reset();
        PlayerPrefs.filePath = prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Game.Boot();
        Host.Frame();
        return PlayerPrefs.filePath;
    }
}
