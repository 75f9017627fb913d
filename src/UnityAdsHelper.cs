using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows a Unity Ads video and hands its result to the caller.
/// </summary>
public static class UnityAdsHelper
{
    /// <summary>
    /// Ads are initialized by UnityAdsManager, so the manager is made to exist first. A video that
    /// is not ready is reported as Failed.
    /// </summary>
    public static void ShowAd(string zone, bool pause, Action<ShowResult> onResult)
    {
        UnityAdsManager.GetInstance();

        if (Advertisement.isInitialized && Advertisement.isReady(zone))
        {
            Advertisement.Show(zone, new ShowOptions()
            {
                pause = pause,
                resultCallback = onResult
            });
        }
        else
        {
            Debug.LogError("Advertisement not ready");
            onResult(ShowResult.Failed);
        }
    }
}
