// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB): billing supported, no purchases; every purchase fails as unpaid.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
    public static class GoogleIAB
    {
        private const string Price = "$1.99";
        private const int ResponseError = 6;

        private static bool initialised;
        private static readonly List<string> ownedProducts = new List<string>();

        /// <summary>
        /// The public key is ignored here; the Prime31 plug-in uses it to verify purchase
        /// signatures.
        /// </summary>
        public static void init(string publicKey)
        {
            initialised = true;
            UnityEngine.StandIn.Later(() => GoogleIABManager.OnBillingSupported());
        }

        public static void queryInventory(string[] skus)
        {
            if (!initialised)
            {
                UnityEngine.StandIn.Later(() => GoogleIABManager.OnQueryInventoryFailed("billing is not initialised: call init first"));
                return;
            }

            List<GooglePurchase> purchases = new List<GooglePurchase>();
            foreach (string owned in ownedProducts)
            {
                purchases.Add(new GooglePurchase(owned, GooglePurchase.GooglePurchaseState.Purchased));
            }

            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            if (skus != null)
            {
                foreach (string sku in skus.Where(s => !string.IsNullOrEmpty(s)).Distinct())
                {
                    // Every non-empty SKU is listed here at one fixed price, whereas Google Play
                    // returns only products defined for the app, each with its own price.
                    skuInfos.Add(new GoogleSkuInfo(sku, Price));
                }
            }

            UnityEngine.StandIn.Later(() => GoogleIABManager.OnQueryInventorySucceeded(purchases, skuInfos));
        }

        public static void purchaseProduct(string sku)
        {
            if (!initialised)
            {
                UnityEngine.StandIn.Later(() => GoogleIABManager.OnPurchaseFailed("billing is not initialised: call init first (response: " + ResponseError + ")", ResponseError));
                return;
            }

            if (sku == null || !ownedProducts.Contains(sku))
            {
                UnityEngine.StandIn.Later(() => GoogleIABManager.OnPurchaseFailed("unpaid: the store stand-in takes no payment for " + sku + " (response: " + ResponseError + ")", ResponseError));
                return;
            }

            GooglePurchase purchase = new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased);
            string purchaseData = JsonSerializer.Serialize(new Dictionary<string, object> { { "productId", sku }, { "purchaseState", (int)purchase.purchaseState } });
            UnityEngine.StandIn.Later(() =>
            {
                GoogleIABManager.OnPurchaseCompleteAwaitingVerification(purchaseData, string.Empty);
                GoogleIABManager.OnPurchaseSucceeded(purchase);
            });
        }

        public static void TestOnly_AddOwnedProduct(string sku)
        {
            if (!string.IsNullOrEmpty(sku) && !ownedProducts.Contains(sku))
            {
                ownedProducts.Add(sku);
            }
        }

        public static void TestOnly_ClearOwnedProducts()
        {
            ownedProducts.Clear();
        }
    }
}
