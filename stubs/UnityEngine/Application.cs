// Stand-in for Unity's UnityEngine.Application: a Linux player in the system's language.
using System;
using System.Globalization;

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
    public static SystemLanguage systemLanguage => Enum.TryParse((CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent).EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;

    /// <summary>
    /// These only print; Unity opens the URL, and Quit ends a running player.
    /// </summary>
    public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    public static void Quit() => Console.Out.WriteLine("Application.Quit");

    internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
    {
        foreach (LogCallback handler in logMessageReceived?.GetInvocationList() ?? new Delegate[0])
        {
            try { handler(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("Error: " + e); }
        }
    }
}
