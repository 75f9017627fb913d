// Stand-in for Unity Analytics (UnityEngine.Analytics, built into Unity 5.2+): events, purchases
// and user data are logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    /// <summary>
    /// Only logs each call; Unity Analytics sends the data to its service.
    /// </summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value));
            Debug.Log("[UnityAnalytics] event " + customEventName + " {" + data + "}");
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("[UnityAnalytics] transaction " + productId + " " + amount + " " + currency);
        }

        public static void SetUserGender(Gender gender)
        {
            Debug.Log("[UnityAnalytics] user gender " + gender);
        }

        public static void SetUserBirthYear(int birthYear)
        {
            Debug.Log("[UnityAnalytics] user birth year " + birthYear);
        }
    }
}
