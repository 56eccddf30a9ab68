/*
 * Handles ad requests by logging them and invoking the caller's callback synchronously.
 * videoAvailable alone decides whether a rewarded video reports success or failure. Every log line
 * notes whether ads tracking is on.
 */
using System;
using UnityEngine;

public static class AdsManager
{
    public static bool videoAvailable;

    public static bool HasRewardedVideo()
    {
        return videoAvailable;
    }

    public static void ShowRewardedVideo(Action onFinished, Action onFailed)
    {
        Debug.Log("AdsManager.ShowRewardedVideo: " + (videoAvailable ? "finished" : "not available") + (PlayerData.GetAdsTrackingState() ? " (personalised)" : " (not personalised)"));

        // Exactly one callback runs, before the method returns, and it must not be null.
        if (videoAvailable)
        {
            onFinished();
        }
        else
        {
            onFailed();
        }
    }

    public static void ShowInterstitial(Action onClosed)
    {
        // The "NAU" flag only suppresses the log line; onClosed is called either way.
        if (!PlayerData.GetFlagStatus("NAU"))
        {
            Debug.Log("AdsManager.ShowInterstitial" + (PlayerData.GetAdsTrackingState() ? " (personalised)" : " (not personalised)"));
        }

        onClosed();
    }
}
