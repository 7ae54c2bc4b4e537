// Stand-in for the rest of the Unity engine's names the game uses: AssetBundle (a bundle file read
// as a folder of assets is beyond the stand-in: it holds the bytes and finds nothing in them),
// Caching, ScriptableObject, JsonUtility, ParticleSystem (keeps its state, emits nothing),
// Gradient, Ping, the Android bridge (there is no Java side: calls return defaults), UnityException,
// Social (no one is signed in) and the SceneManagement namespace.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public sealed class AssetBundle : Object
    {
        internal byte[] m_Bytes = new byte[0];
        internal static AssetBundle FromBytes(string name, byte[] bytes) => new AssetBundle { name = name, m_Bytes = bytes };
        public static AssetBundle LoadFromFile(string path) => System.IO.File.Exists(path) ? FromBytes(path, System.IO.File.ReadAllBytes(path)) : null;
        public static AssetBundle LoadFromMemory(byte[] binary) => FromBytes(string.Empty, binary);
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) => new AssetBundleCreateRequest { assetBundle = FromBytes(string.Empty, binary) };
        public Object mainAsset => null;
        public bool Contains(string name) => false;
        public Object Load(string name) => null;
        public Object Load(string name, Type type) => null;
        public Object LoadAsset(string name) => null;
        public Object LoadAsset(string name, Type type) => null;
        public T LoadAsset<T>(string name) where T : Object => null;
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest();
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest();
        public Object[] LoadAll() => new Object[0];
        public Object[] LoadAll(Type type) => new Object[0];
        public Object[] LoadAllAssets() => new Object[0];
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() => new string[0];
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public static class Caching
    {
        public static bool enabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static long spaceFree => maximumAvailableDiskSpace;
        public static long spaceOccupied => 0;
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
        public static bool ready => true;
        public static bool CleanCache() => true;
        public static bool IsVersionCached(string url, int version) => false;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className) => CreateInstance(Type.GetType(className));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    /// <summary>Public and [SerializeField] fields of plain values, strings, vectors and their arrays and lists, as JSON.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null: sb.Append("null"); return;
                case string s:
                    sb.Append('"');
                    foreach (char c in s)
                    {
                        if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                        else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                    }
                    sb.Append('"'); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum e: sb.Append(Convert.ToInt64(e)); return;
                case IFormattable f when value.GetType().IsPrimitive: sb.Append(f.ToString(null, System.Globalization.CultureInfo.InvariantCulture)); return;
                case System.Collections.IList list:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(sb, list[i]); }
                    sb.Append(']'); return;
            }
            sb.Append('{');
            bool first = true;
            for (var t = value.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true))) continue;
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(field.Name).Append("\":");
                    Write(sb, field.GetValue(value));
                }
            sb.Append('}');
        }
    }

    [Serializable]
    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    [Serializable]
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        /// <summary>The colour at the time, blended linearly between the keys.</summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (time <= colorKeys[i].time || i == colorKeys.Length - 1)
                {
                    if (i == 0 || time >= colorKeys[i].time) { c = colorKeys[i].color; break; }
                    var a = colorKeys[i - 1]; var b = colorKeys[i];
                    c = Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time));
                    break;
                }
            }
            float alpha = 1f;
            for (int i = 0; i < alphaKeys.Length; i++)
            {
                if (time <= alphaKeys[i].time || i == alphaKeys.Length - 1)
                {
                    if (i == 0 || time >= alphaKeys[i].time) { alpha = alphaKeys[i].alpha; break; }
                    var a = alphaKeys[i - 1]; var b = alphaKeys[i];
                    alpha = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / (b.time - a.time));
                    break;
                }
            }
            c.a = alpha;
            return c;
        }
    }

    /// <summary>A ping that never gets an answer (no network probe is made).</summary>
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        public bool isDone => false;
        public int time => -1;
        public void DestroyPing() { }
    }

    public sealed class ParticleSystem : Component
    {
        float m_PlayedAt = -1f;
        bool m_Paused;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public int particleCount => 0;
        public float time { get => m_PlayedAt < 0f ? 0f : Time.time - m_PlayedAt; set { m_PlayedAt = Time.time - value; } }
        public bool isPlaying => m_PlayedAt >= 0f && !m_Paused && (loop || time < duration);
        public bool isPaused => m_Paused;
        public bool isStopped => m_PlayedAt < 0f;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_PlayedAt = Time.time; m_Paused = false; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_PlayedAt = -1f; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Stop(false); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { m_Paused = true; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => isPlaying;
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    /// <summary>The Android bridge: there is no Java side here, so calls do nothing and return defaults.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal string className { get; }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) => default;
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() => IntPtr.Zero;
        public IntPtr GetRawClass() => IntPtr.Zero;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    /// <summary>The social platform: no user is signed in, so nothing is reported or loaded.</summary>
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    using System;

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        bool GetLoading(ILeaderboard board);
    }

    public interface ILeaderboard { string id { get; set; } bool loading { get; } }

    /// <summary>The local platform: sign-in answers "not signed in".</summary>
    public class Local : ISocialPlatform
    {
        sealed class User : ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
            public void Authenticate(Action<bool, string> callback) => callback?.Invoke(false, "not signed in");
            public void LoadFriends(Action<bool> callback) => callback?.Invoke(false);
            public IUserProfile[] friends => new IUserProfile[0];
            public bool authenticated => false;
            public bool underage => false;
            public string userName => string.Empty;
            public string id => string.Empty;
            public bool isFriend => false;
            public UserState state => UserState.Offline;
            public Texture2D image => null;
        }
        readonly User m_User = new User();
        public ILocalUser localUser => m_User;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
        public bool GetLoading(ILeaderboard board) => false;
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
        public static void ResetAllAchievements(System.Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name ?? string.Empty;
        public bool isLoaded => true;
        public int buildIndex => 0;
    }
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>Loading a scene clears the scene (but DontDestroyOnLoad objects) and calls PlayerLoopHost.SceneLoader.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoopHost.LoadScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => PlayerLoopHost.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => PlayerLoopHost.LoadScene(sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) { PlayerLoopHost.LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static Scene GetActiveScene() => new Scene { m_Name = Application.loadedLevelName };
        public static int sceneCount => 1;
    }
}

namespace UnityEngine.UI
{
    /// <summary>The base of the engine's uGUI widgets; the game only names the namespace.</summary>
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngineInternal
{
    /// <summary>The engine's internal namespace; the game only names it.</summary>
    public static class APIUpdaterRuntimeServices { }
}
