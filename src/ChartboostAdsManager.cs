/*
 * Shows a Chartboost interstitial at most once every few menu visits and keeps one cached.
 * GetInstance lazily finds or creates a persistent object carrying the component. ShowElement
 * counts calls and asks the SDK for an interstitial once the counter reaches max. The SDK display
 * callbacks reset the counter, credit the player's ad viewing and cache the next ad, and load
 * failures retry the cache.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAdsManager : MonoBehaviour {

    static ChartboostAdsManager Instance;

    int max = 5;
    int count = 0;

    /// <summary>
    /// Reuses an object named ChartboostAdsManager already in the scene before creating one, then
    /// caches the component in the static field.
    /// </summary>
    public static ChartboostAdsManager GetInstance()
    {
       if(Instance == null)
        {
            GameObject go = GameObject.Find("ChartboostAdsManager");
            if(go == null)
            {
                go = new GameObject();
                go.name = "ChartboostAdsManager";
                go.AddComponent<ChartboostAdsManager>();
            }
            Instance = go.GetComponent<ChartboostAdsManager>();
        }
        return Instance;
    }

    void Awake ()
    {
        DontDestroyOnLoad(gameObject);
        // Starting at max - 1 makes the very first ShowElement call try an ad (4 + 1 = 5 reaches
        // max); after a display the count restarts at 0, so the next try comes on the fifth call.
        count = max - 1;
    }


    /// <summary>
    /// The SDK events are static, so OnDisable removes these handlers to keep callbacks from
    /// reaching a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        Chartboost.didDisplayInterstitial += DidDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
        Chartboost.didFailToLoadMoreApps += DidFailToLoadMoreApps;
        Chartboost.didDisplayMoreApps += DidDisplayMoreApps;
    }



    void OnDisable()
    {
        Chartboost.didDisplayInterstitial -= DidDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
        Chartboost.didFailToLoadMoreApps -= DidFailToLoadMoreApps;
        Chartboost.didDisplayMoreApps -= DidDisplayMoreApps;
    }

    public void CacheElements()
    {
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
    }

    public void ShowElement()
    {
        count++;

        // The counter is not reset when no interstitial is ready, so every later call tries again
        // until one is actually displayed.
        if (count >= max)
        {
            ShowAd();
        }
    }

    void ShowAd()
    {
        if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Chartboost.showInterstitial(CBLocation.HomeScreen);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            Debug.Log("Have not Interstitial");
        }
    }

    void ShowMoreApps()
    {
        if (Chartboost.hasMoreApps(CBLocation.HomeScreen))
        {
            Chartboost.showMoreApps(CBLocation.HomeScreen);
        }
        else
        {
            Chartboost.cacheMoreApps(CBLocation.HomeScreen);
            Debug.Log("Have not more apps");
        }
    }


    void DidDisplayInterstitial(CBLocation location)
    {
        count = 0;
        DataManager.GetInstance().PlayerData.LookAtAdsPicture();
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);

    }

    void DidFailToLoadInterstitial(CBLocation location, CBImpressionError _error)
    {
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);

    }

    void DidDisplayMoreApps(CBLocation location)
    {
        count = 0;
        DataManager.GetInstance().PlayerData.LookAtAdsPicture();
        Chartboost.cacheMoreApps(CBLocation.HomeScreen);
    }

    void DidFailToLoadMoreApps(CBLocation location, CBImpressionError _error)
    {
        // retry the more app so one is preloaded when needed
        Chartboost.cacheMoreApps(CBLocation.HomeScreen);
    }
}
