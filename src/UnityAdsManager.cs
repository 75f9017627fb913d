/*
 * Persistent, lazily created owner of Unity Ads. Awake initializes the SDK with precaching on
 * supported platforms. ShowAd plays the rewardedVideoZone placement and pauses the game while it
 * runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

    static UnityAdsManager instance;

    public static UnityAdsManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = GameObject.Find("UnityAdsManager");
            if (go == null)
            {
                go = new GameObject("UnityAdsManager");
                go.AddComponent<UnityAdsManager>();
            }
            instance = go.GetComponent<UnityAdsManager>();
        }
        return instance;
    }

	void Awake ()
    {
        DontDestroyOnLoad(gameObject);

        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            Debug.LogError("Platform not supported");
        }
	}

    /// <summary>
    /// Returns true only when playback was started. It returns false when the SDK is not
    /// initialized, e.g. on an unsupported platform, or when the zone has no ad ready.
    /// </summary>
    public bool ShowAd()
    {
        if (Advertisement.isInitialized)
        {
            if (Advertisement.isReady("rewardedVideoZone"))
            {
                Advertisement.Show("rewardedVideoZone", new ShowOptions()
                {
                    pause = true,
                    resultCallback = ShowAdCallback
                });
                return true;
            }
            else
            {
                Debug.LogError("Advertisement not ready");
            }
        }
        return false;
    }

    /// <summary>
    /// Only logs the outcome of the ad.
    /// </summary>
    private void ShowAdCallback(ShowResult result)
    {
        Debug.LogError("ShowAdCallback");
        Debug.Log(result.ToString());
    }
}
