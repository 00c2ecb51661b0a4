// Stand-in for Prime31's GoogleIABManager: the static billing events the app listens to, raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        internal static void OnBillingSupported()
        {
            Action handler = billingSupportedEvent;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
            if (handler != null)
            {
                handler(purchases, skus);
            }
        }

        internal static void OnQueryInventoryFailed(string error)
        {
            Action<string> handler = queryInventoryFailedEvent;
            if (handler != null)
            {
                handler(error);
            }
        }

        internal static void OnPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
        {
            Action<string, string> handler = purchaseCompleteAwaitingVerificationEvent;
            if (handler != null)
            {
                handler(purchaseData, signature);
            }
        }

        internal static void OnPurchaseSucceeded(GooglePurchase purchase)
        {
            Action<GooglePurchase> handler = purchaseSucceededEvent;
            if (handler != null)
            {
                handler(purchase);
            }
        }

        internal static void OnPurchaseFailed(string error, int response)
        {
            Action<string, int> handler = purchaseFailedEvent;
            if (handler != null)
            {
                handler(error, response);
            }
        }
    }
}
