// Stand-in for the rest of the Unity engine's names the game uses: AssetBundle (the engine's bundle
// format is not read: a bundle file here is the text of one prefab in the format of PrefabReader.cs,
// which is its main asset, read once; other bytes hold no asset), ScriptableObject,
// JsonUtility, ParticleSystem (keeps its state, emits nothing), the Android bridge (there is no Java
// side: calls return defaults), UnityException, Social (no one is signed in) and the namespaces
// UnityEngine.SceneManagement, UnityEngine.UI and UnityEngineInternal.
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
        GameObject m_MainAsset;
        public Object mainAsset
        {
            get
            {
                if (m_MainAsset is null && m_Bytes.Length > 0)
                {
                    try { m_MainAsset = PrefabReader.Read(Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF').Split('\n'), System.IO.Path.GetFileName(name)); }
                    catch (FormatException e) { Debug.LogWarning("AssetBundle " + name + ": " + e.Message); return null; }
                }
                return m_MainAsset;
            }
        }
        public bool Contains(string name) => false;
        public Object LoadAsset(string name) => null;
        public Object LoadAsset(string name, Type type) => null;
        public T LoadAsset<T>(string name) where T : Object => null;
        public Object[] LoadAllAssets() => new Object[0];
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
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

    /// <summary>Keeps whether it plays (a non-looping system until its duration has passed); emits nothing.</summary>
    public sealed class ParticleSystem : Component
    {
        float m_PlayedAt = -1f;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startRotation { get; set; }
        public bool isPlaying => m_PlayedAt >= 0f && (loop || Time.time - m_PlayedAt < duration);
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            m_PlayedAt = Time.time;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) c.m_PlayedAt = Time.time;
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            m_PlayedAt = -1f;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) c.m_PlayedAt = -1f;
        }
    }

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

    /// <summary>The social platform: no user is signed in, so nothing is reported or loaded.</summary>
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    using System;

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
    }

    /// <summary>The local platform: sign-in answers "not signed in"; nothing is reported or loaded.</summary>
    public class Local : ISocialPlatform
    {
        sealed class User : ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
            public bool authenticated => false;
        }
        readonly User m_User = new User();
        public ILocalUser localUser => m_User;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
        public void ShowAchievementsUI() { }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>The namespace the game names; the platform is the local one (no one signed in).</summary>
    public class GameCenterPlatform : Local { }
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

    /// <summary>Loading a scene clears the scene (but DontDestroyOnLoad objects; an additive load keeps all) and calls PlayerLoopHost.SceneLoader.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoopHost.LoadScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => PlayerLoopHost.LoadScene(sceneName, mode == LoadSceneMode.Additive);
        public static void LoadScene(int sceneBuildIndex) => PlayerLoopHost.LoadScene(sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) { PlayerLoopHost.LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }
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
