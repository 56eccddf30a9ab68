/*
 * Logs a message wrapped in square brackets to the Unity console.
 */
using UnityEngine;

public static class DebugUtility
{
    public static void LogWithBrackets(string message)
    {
        Debug.Log("[" + message + "]");
    }
}
