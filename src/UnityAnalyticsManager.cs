/*
 * Persistent, lazily created wrapper over Unity Analytics that forwards transactions, custom
 * events, user gender and birth year. Each call is forwarded only when Debug.isDebugBuild is
 * false, so the Editor drops every call.
 */
using UnityEngine;

using UnityEngine.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsManager : MonoBehaviour
{
    static UnityAnalyticsManager instance;

    /// <summary>
    /// Looks up an object named UnityAnalyticsManager before creating one, so a scene-placed
    /// instance is reused, and caches the result in the static field.
    /// </summary>
    public static UnityAnalyticsManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = GameObject.Find("UnityAnalyticsManager");
            if (go == null)
            {
                go = new GameObject("UnityAnalyticsManager");
                go.AddComponent<UnityAnalyticsManager>();
            }
            instance = go.GetComponent<UnityAnalyticsManager>();
        }
        return instance;
    }

    void Awake()
    {
        // Kept across scene loads so the cached instance stays valid.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
    {
        if (!Debug.isDebugBuild)
        {
            Analytics.Transaction(productId, amount, currency, receiptPurchaseData, signature);
        }
    }

    public void CustomEvent(string _name, IDictionary<string, object> _dimensions)
    {
        if (!Debug.isDebugBuild)
        {
            Analytics.CustomEvent(_name, _dimensions);
        }
    }

    public void SetUserGender(Gender gender)
    {
        if (!Debug.isDebugBuild)
        {
            Analytics.SetUserGender(gender);
        }
    }

    public void SetUserBirthYear(int birthYear)
    {
        if (!Debug.isDebugBuild)
        {
            Analytics.SetUserBirthYear(birthYear);
        }
    }
}
