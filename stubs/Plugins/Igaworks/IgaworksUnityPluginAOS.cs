// Stand-in for the IGAWorks (AdBrix) analytics plug-ins for Android and iOS: nothing is sent
// anywhere; each call is kept in the plug-in's event list.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        /// <summary>The calls made so far, oldest first ("firstTimeExperience:1_App Start"...).</summary>
        public static readonly List<string> Events = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void InitPlugin() { IsInitialized = true; }

        public static class Common
        {
            public static bool InSession { get; private set; }

            public static void startApplication() => Events.Add("startApplication");
            public static void startSession() { InSession = true; Events.Add("startSession"); }
            public static void endSession() { InSession = false; Events.Add("endSession"); }
        }

        public static class Adbrix
        {
            public static void firstTimeExperience(string name) => Events.Add("firstTimeExperience:" + name);
            public static void buy(string productId) => Events.Add("buy:" + productId);
        }
    }
}

public static class AdBrixPluginIOS
{
    public static void FirstTimeExperience(string name) => IgaworksUnityAOS.IgaworksUnityPluginAOS.Events.Add("ios:firstTimeExperience:" + name);
}

public static class IgaworksCorePluginIOS
{
    public static void InitPlugin() => IgaworksUnityAOS.IgaworksUnityPluginAOS.Events.Add("ios:InitPlugin");
}
