/*
 * Reports gameplay events by writing each event's name and parameters as one line to the Unity
 * log, with no other effect.
 */
using UnityEngine;

public static class AnalyticsManager
{
    public static void SendLevelFinishedData(int worldIndex, int mapIndex, int jumpCount, int tries)
    {
        Debug.Log("AnalyticsManager.SendLevelFinishedData: world=" + worldIndex + " map=" + mapIndex + " jumps=" + jumpCount + " tries=" + tries);
    }

    public static void SendLevelFailedData(int worldIndex, int mapIndex, int tries)
    {
        Debug.Log("AnalyticsManager.SendLevelFailedData: world=" + worldIndex + " map=" + mapIndex + " tries=" + tries);
    }

    /// <summary>
    /// The currency is logged as given, with no check on its value.
    /// </summary>
    public static void SendRevivePlayerData(int worldIndex, int mapIndex, string currencyUsed)
    {
        Debug.Log("AnalyticsManager.SendRevivePlayerData: world=" + worldIndex + " map=" + mapIndex + " currency=" + currencyUsed);
    }

    public static void SendBoltCollectedForVideoData(int worldIndex, int mapIndex)
    {
        Debug.Log("AnalyticsManager.SendBoltCollectedForVideoData: world=" + worldIndex + " map=" + mapIndex);
    }
}
