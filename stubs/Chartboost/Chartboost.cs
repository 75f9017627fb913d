// Stand-in for the Chartboost SDK (ChartboostSDK): interstitials and more-apps pages are cached,
// then shown, firing the display event; showing one that is not cached fires the load failure.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        /// <summary>
        /// Only HomeScreen is defined in this stub, while the Chartboost SDK's CBLocation offers
        /// many more named locations.
        /// </summary>
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        NoAdFound
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDisplayMoreApps;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;

        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> moreApps = new HashSet<CBLocation>();

        /// <summary>
        /// Caching takes effect at once in this stub and raises no event, unlike the Chartboost
        /// SDK, which fetches the ad over the network and reports it through didCacheInterstitial.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (interstitials.Remove(location))
            {
                UnityEngine.Debug.Log("[Chartboost] interstitial shown at " + location);
                if (didDisplayInterstitial != null)
                    didDisplayInterstitial(location);
            }
            else if (didFailToLoadInterstitial != null)
                didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
        }

        public static void cacheMoreApps(CBLocation location)
        {
            moreApps.Add(location);
        }

        public static bool hasMoreApps(CBLocation location)
        {
            return moreApps.Contains(location);
        }

        public static void showMoreApps(CBLocation location)
        {
            if (moreApps.Remove(location))
            {
                UnityEngine.Debug.Log("[Chartboost] more apps shown at " + location);
                if (didDisplayMoreApps != null)
                    didDisplayMoreApps(location);
            }
            else if (didFailToLoadMoreApps != null)
                didFailToLoadMoreApps(location, CBImpressionError.NoAdFound);
        }
    }
}
