// Stand-in for the Android in-app billing service (the Google Play store plugin) behind
// InApp_Android: the store's product listing with its prices, and purchases. Every purchase
// answers unpaid through the fail callback; only a test's own call to ApproveNextPurchase lets
// the next one through.
using System;
using System.Collections.Generic;

namespace Billing
{
    /// <summary>A product as the store lists it.</summary>
    public class SkuDetails
    {
        public string productId;
        /// <summary>Formatted for the player, e.g. "0,99 €".</summary>
        public string price;
        public long priceAmountMicros;
        public string priceCurrencyCode;
    }

    /// <summary>A paid purchase.</summary>
    public class Purchase
    {
        public string productId;
        public string orderId;
        public string originalJson;
        public string signature;
    }

    public static class BillingService
    {
        static readonly Dictionary<string, SkuDetails> listing = new Dictionary<string, SkuDetails>();
        static bool approveNext;
        static int orders;

        static BillingService()
        {
            List("product1", "0,99 €", 990000);
            List("product2", "1,99 €", 1990000);
            List("product3", "4,99 €", 4990000);
            List("product4", "9,99 €", 9990000);
            List("product5", "19,99 €", 19990000);
            List("product6", "29,99 €", 29990000);
            List("product7", "49,99 €", 49990000);
            List("product8", "99,99 €", 99990000);
            List("promotion1", "1,99 €", 1990000);
            List("promotion2", "4,99 €", 4990000);
        }

        static void List(string sku, string price, long micros)
        {
            listing[sku] = new SkuDetails { productId = sku, price = price, priceAmountMicros = micros, priceCurrencyCode = "EUR" };
        }

        /// <summary>Answers with the details of the asked products the store lists.</summary>
        public static void QueryInventory(IEnumerable<string> skus, Action<List<SkuDetails>> onAnswer)
        {
            List<SkuDetails> answer = new List<SkuDetails>();
            foreach (string sku in skus)
                if (listing.ContainsKey(sku))
                    answer.Add(listing[sku]);
            UnityEngine.Debug.Log("[Billing] inventory: " + answer.Count + " products");
            onAnswer(answer);
        }

        /// <summary>
        /// onCanceled is for a player who closes the store's payment dialog; nobody sits at this
        /// stand-in's dialog, so it is never called.
        /// </summary>
        public static void Purchase(string sku, Action<Purchase> onPurchased, Action<string> onFailed, Action<string> onCanceled)
        {
            if (!listing.ContainsKey(sku))
            {
                UnityEngine.Debug.Log("[Billing] purchase " + sku + ": item unavailable");
                onFailed("Item unavailable: " + sku);
                return;
            }
            if (!approveNext)
            {
                UnityEngine.Debug.Log("[Billing] purchase " + sku + ": not paid");
                onFailed("Payment declined: " + sku + " was not paid");
                return;
            }
            approveNext = false;
            orders++;
            string orderId = "order." + orders;
            UnityEngine.Debug.Log("[Billing] purchase " + sku + ": paid, " + orderId);
            onPurchased(new Purchase
            {
                productId = sku,
                orderId = orderId,
                originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\"}",
                signature = string.Empty
            });
        }

        /// <summary>For tests only: lets the next purchase be paid.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }
    }
}
