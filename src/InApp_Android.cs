using UnityEngine;
using System;
using System.Collections.Generic;
using Billing;

/// <summary>
/// In-app purchases through the Android store: product prices as the store shows them, and the
/// purchases, recorded with the analytics once paid.
/// </summary>
public class InApp_Android : MonoBehaviour {

    static InApp_Android instance;

    public static InApp_Android GetInstance()
    {
        if (instance == null)
        {
            GameObject go = GameObject.Find("InApp_Android");
            if (go == null)
            {
                go = new GameObject("InApp_Android");
                go.AddComponent<InApp_Android>();
            }
            instance = go.GetComponent<InApp_Android>();
        }
        return instance;
    }

    static readonly string[] skus = { "product1", "product2", "product3", "product4", "product5", "product6", "product7", "product8", "promotion1", "promotion2" };

    Dictionary<string, SkuDetails> inventory = new Dictionary<string, SkuDetails>();

    bool inventoryLoaded = false;
    public bool InventoryLoaded { get { return inventoryLoaded; } }

    /// <summary>
    /// Kept across scenes, so the product query is made once per run.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        BillingService.QueryInventory(skus, InventoryAnswered);
    }

    void InventoryAnswered(List<SkuDetails> _details)
    {
        foreach (SkuDetails details in _details)
            inventory[details.productId] = details;
        inventoryLoaded = true;
    }

    /// <summary>
    /// The price as the store formats it, e.g. "0,99 €"; empty for a product the store does not list.
    /// </summary>
    public string GetSkuPrice(string _sku)
    {
        if (inventory.ContainsKey(_sku))
            return inventory[_sku].price;
        return string.Empty;
    }

    /// <summary>
    /// _onCancel is for a purchase the player cancels in the store's dialog.
    /// </summary>
    public void BuyProduct(string _sku, Action<string> _onSuccess, Action<string> _onFail, Action<string> _onCancel)
    {
        BillingService.Purchase(_sku, delegate (Purchase _purchase)
        {
            SkuDetails details = inventory[_purchase.productId];
            UnityAnalyticsManager.GetInstance().Transaction(_purchase.productId, details.priceAmountMicros / 1000000m, details.priceCurrencyCode, _purchase.originalJson, _purchase.signature);
            // GameAnalytics takes the amount in cents.
            GameAnalyticsManager.NewBusinessEvent("Purchase:" + _purchase.productId, details.priceCurrencyCode, (int)(details.priceAmountMicros / 10000));

            _onSuccess(_purchase.productId);
        }, _onFail, _onCancel);
    }
}
