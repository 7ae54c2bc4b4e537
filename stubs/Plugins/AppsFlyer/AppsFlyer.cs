// Stand-in for the AppsFlyer SDK for Unity: nothing is sent anywhere; the keys and the events
// given are kept.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static bool IsInitialized { get; private set; }

    /// <summary>The events tracked so far, with their values.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void setAppsFlyerKey(string key) { DevKey = key; }
    public static void setAppID(string appId) { AppId = appId; }
    public static void init(string key) { DevKey = key; IsInitialized = true; }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
        => TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues != null ? new Dictionary<string, string>(eventValues) : new Dictionary<string, string>()));
}

/// <summary>AppsFlyer's names for in-app events and their values.</summary>
public static class AFInAppEvents
{
    public const string PURCHASE = "af_purchase";
    public const string CURRENCY = "af_currency";
    public const string QUANTITY = "af_quantity";
    public const string REVENUE = "af_revenue";
}
