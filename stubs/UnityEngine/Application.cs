// Stand-in for Unity's UnityEngine.Application: a Linux player in English (engine not available here).
using System;
using System.IO;

namespace UnityEngine;

public class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static event LogCallback logMessageReceived;

    public static bool isPlaying => true;

    public static bool isEditor => false;

    public static bool runInBackground { get; set; }

    public static int targetFrameRate { get; set; } = -1;

    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

    public static SystemLanguage systemLanguage => SystemLanguage.English;

    public static string version => "1.0";

    public static string persistentDataPath
    {
        get
        {
            string path = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);

    public static void Quit() => Console.Out.WriteLine("Application.Quit");

    internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
    {
        LogCallback handlers = logMessageReceived;
        if (handlers == null)
            return;
        foreach (LogCallback handler in handlers.GetInvocationList())
        {
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error: " + e);
            }
        }
    }
}
