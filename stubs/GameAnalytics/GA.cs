// Stand-in for the GameAnalytics SDK as GameAnalyticsManager calls it (`using GA;` then
// API.Design.NewEvent and API.Business.NewEvent): design and business events are logged.
namespace GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName)
            {
                UnityEngine.Debug.Log("[GameAnalytics] design " + eventName);
            }

            public static void NewEvent(string eventName, float eventValue)
            {
                UnityEngine.Debug.Log("[GameAnalytics] design " + eventName + " = " + eventValue);
            }
        }

        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
                UnityEngine.Debug.Log("[GameAnalytics] business " + eventName + " " + amount + " " + currency);
            }
        }
    }
}
