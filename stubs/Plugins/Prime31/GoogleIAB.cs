// Stand-in for Prime31's Google In-App Billing plug-in: billing answers that it is supported
// and the inventory holds no purchases (nothing is paid); only a test's own call
// (GoogleIAB.AddTestPurchase) may put a purchase there.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }

        public string packageName;
        public string orderId;
        public string productId;
        public string developerPayload;
        public string type = "inapp";
        public long purchaseTime;
        public GooglePurchaseState purchaseState;
        public string purchaseToken;
        public string signature;
        public string originalJson;

        public override string ToString() => "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", state: " + purchaseState;
    }

    public class GoogleSkuInfo
    {
        public string title;
        public string price;
        public string type = "inapp";
        public string description;
        public string productId;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();
        internal static void InventoryQueried(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
    }

    public static class GoogleIAB
    {
        static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();

        public static string PublicKey { get; private set; }

        /// <summary>For a test only: the store now holds this paid purchase.</summary>
        public static void AddTestPurchase(GooglePurchase purchase) { if (purchase != null) s_Owned.Add(purchase); }

        public static void init(string publicKey)
        {
            PublicKey = publicKey;
            GoogleIABManager.BillingSupported();
        }

        /// <summary>Answers with the purchases the store holds for the SKUs (none unless a test added one).</summary>
        public static void queryInventory(string[] skus)
        {
            List<GooglePurchase> owned = s_Owned.FindAll(p => skus == null || Array.IndexOf(skus, p.productId) >= 0);
            List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
            if (skus != null) foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku, title = sku });
            GoogleIABManager.InventoryQueried(owned, infos);
        }
    }
}
