// Stand-in for the Unity engine's UnityEngine.Application: the player's settings and its paths,
// all under the data folder that the player sets (PlayerLoopHost.DataFolder); Quit is seen by the loop.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Engine settings and paths are all rooted in a data folder that the player sets, by default a
    /// temporary folder; SetDataFolder also clears the Resources cache and reloads PlayerPrefs.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18,
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        /// <summary>-1 is the platform's default rate, as in the engine.</summary>
        public static int targetFrameRate = -1;

        internal static string s_DataPath = Path.Combine(Path.GetTempPath(), "UnityPlayerData");
        internal static bool s_QuitRequested;
        internal static string s_LoadedLevelName = string.Empty;

        internal static void SetDataFolder(string folder)
        {
            s_DataPath = Path.GetFullPath(folder);
            Resources.ClearCache();
            PlayerPrefs.Reload();
        }

        static string Folder(string name)
        {
            string path = Path.Combine(s_DataPath, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string dataPath => s_DataPath;
        public static string persistentDataPath => Folder("Persistent");
        public static string streamingAssetsPath => Path.Combine(s_DataPath, "StreamingAssets");
        public static string temporaryCachePath => Folder("Cache");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static string unityVersion => "5.6.0f1";
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = string.Empty;
        public static string identifier => bundleIdentifier;
        public static string productName { get; set; } = string.Empty;
        public static string companyName { get; set; } = string.Empty;
        /// <summary>The language of the machine's culture, as the engine reads the system's.</summary>
        public static SystemLanguage systemLanguage { get; set; } = FromCulture(System.Globalization.CultureInfo.CurrentUICulture);

        static SystemLanguage FromCulture(System.Globalization.CultureInfo culture)
        {
            string name = culture.Name;
            if (name.StartsWith("zh")) return name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                if (l.ToString() == culture.TwoLetterISOLanguageName || l.ToString() == culture.EnglishName.Split(' ')[0]) return l;
            return culture.TwoLetterISOLanguageName == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
        }
        /// <summary>The machine's network as the player reports it (a desktop: the local network).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int streamedBytes => 0;
        public static int levelCount => 1;
        public static string loadedLevelName => s_LoadedLevelName;
        public static bool isLoadingLevel => false;

        /// <summary>The player loop ends the frame, sends OnApplicationQuit and stops (PlayerLoopHost.HasQuit).</summary>
        public static void Quit() { s_QuitRequested = true; }
        /// <summary>
        /// This only logs the address, where Unity opens it in the system's browser; ExternalCall
        /// and CaptureScreenshot do nothing, where Unity would call the web page's script or write
        /// an image file.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void ExternalCall(string functionName, params object[] args) { }
        public static void LoadLevel(string name) => PlayerLoopHost.LoadScene(name);
        public static AsyncOperation LoadLevelAsync(string name) { PlayerLoopHost.LoadScene(name); return new AsyncOperation(); }
        public static void CaptureScreenshot(string filename) { }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived = handler; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
