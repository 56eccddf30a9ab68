// Stand-in for Unity's UnityEngine.Debug: plain lines on the console.
using System;

namespace UnityEngine;

public class Debug
{
    /// <summary>
    /// Log and LogWarning messages carry an empty stack trace here, unlike Unity.
    /// </summary>
    public static void Log(object message) => Write(LogType.Log, Text(message), "");
    public static void LogWarning(object message) => Write(LogType.Warning, Text(message), "");
    public static void LogError(object message) => Write(LogType.Error, Text(message), Environment.StackTrace);

    public static void LogException(Exception exception)
    {
        Console.Error.WriteLine("Error: " + exception);
        Application.RaiseLogMessage(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
    }

    private static string Text(object message) => message == null ? "Null" : message.ToString();

    private static void Write(LogType type, string message, string stackTrace)
    {
        switch (type)
        {
            case LogType.Log:
                Console.Out.WriteLine(message);
                break;
            case LogType.Warning:
                Console.Error.WriteLine("Warning: " + message);
                break;
            default:
                Console.Error.WriteLine("Error: " + message);
                break;
        }
        Application.RaiseLogMessage(message, stackTrace, type);
    }
}

public enum LogType
{
    Error = 0,
    Assert = 1,
    Warning = 2,
    Log = 3,
    Exception = 4
}
