// Stand-in for the Tapjoy SDK for Unity (TapjoyUnity): there is no ad network here, so a
// placement's content request fails with "no content" and nothing is ever shown; purchases
// tracked are kept.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnConnectFailureHandler();

        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnConnectFailureHandler OnConnectFailure;

        /// <summary>The purchases tracked so far: name, currency, price.</summary>
        public static readonly List<Tuple<string, string, double>> TrackedPurchases = new List<Tuple<string, string, double>>();

        public static void TrackPurchase(string productName, string currencyCode, double productPrice, string campaignId = null)
            => TrackedPurchases.Add(Tuple.Create(productName, currencyCode, productPrice));
    }

    /// <summary>A request from shown content for a purchase or a reward; none is ever made here.</summary>
    public class TJActionRequest
    {
    }

    public class TJPlacement
    {
        public delegate void OnRequestSuccessHandler(TJPlacement placement);
        public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
        public delegate void OnContentReadyHandler(TJPlacement placement);
        public delegate void OnContentShowHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);
        public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
        public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

        public static event OnRequestSuccessHandler OnRequestSuccess;
        public static event OnRequestFailureHandler OnRequestFailure;
        public static event OnContentReadyHandler OnContentReady;
        public static event OnContentShowHandler OnContentShow;
        public static event OnContentDismissHandler OnContentDismiss;
        public static event OnPurchaseRequestHandler OnPurchaseRequest;
        public static event OnRewardRequestHandler OnRewardRequest;

        readonly string mName;

        TJPlacement(string name) { mName = name; }

        public static TJPlacement CreatePlacement(string placementName) => new TJPlacement(placementName);

        public string GetName() => mName;

        /// <summary>No content can be fetched here: the request fails.</summary>
        public void RequestContent() => OnRequestFailure?.Invoke(this, "no content");

        public bool IsContentAvailable() => false;

        /// <summary>Shows nothing: there is never content.</summary>
        public void ShowContent() { }

        public override string ToString() => mName;
    }
}

namespace TapjoyUnity.Internal
{
    /// <summary>The Android binding installs nothing here.</summary>
    public static class ApiBindingAndroid
    {
        public static bool IsInstalled { get; private set; }
        public static void Install() { IsInstalled = true; }
    }
}

namespace TapjoyUnity.MiniJSON
{
    /// <summary>Tapjoy's copy of MiniJSON; the game imports it but calls none of its members.</summary>
    public static class Json
    {
    }
}
