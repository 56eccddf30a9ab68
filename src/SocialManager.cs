/*
 * Leaderboard and achievement entry points. Each call writes a log line naming the request and its
 * arguments.
 */
using UnityEngine;

public static class SocialManager
{
    public static void ReportLeaderboardScore(string leaderboardID, long score)
    {
        Debug.Log("SocialManager.ReportLeaderboardScore: " + leaderboardID + " = " + score);
    }

    public static void ShowLeaderboardsUI()
    {
        Debug.Log("SocialManager.ShowLeaderboardsUI");
    }

    public static void ShowAchievementsUI()
    {
        Debug.Log("SocialManager.ShowAchievementsUI");
    }
}
