// Stand-in for the Unity engine's UnityEngine.Resources (and TextAsset): assets are
// files under <Application.dataPath>/Resources, found by their path without the extension (letter
// case ignored): .prefab gives a GameObject (read by PrefabReader.cs), .txt/.bytes/.xml/.json/.csv a
// TextAsset, .png/.jpg a Texture2D, .wav/.ogg/.mp3 an AudioClip, .mat a Material (a text file whose
// line "shader = NAME" names its shader and whose other lines set its properties), .anim an
// AnimationClip (a text file whose lines set its length and wrapMode, the art left out). A path with
// no file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] s_Extensions = { ".prefab", ".txt", ".bytes", ".xml", ".json", ".csv", ".htm", ".html", ".yaml", ".png", ".jpg", ".jpeg", ".tga", ".wav", ".ogg", ".mp3", ".mat", ".anim" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static string Folder => Path.Combine(Application.dataPath, "Resources");
        internal static void ClearCache() { lock (s_Cache) s_Cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            foreach (var file in Candidates(path))
            {
                var asset = LoadFile(file);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }


        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            string dir = ResolveDirectory(path);
            if (dir == null) return found.ToArray();
            foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                var asset = LoadFile(file);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) found.Add(asset);
            }
            return found.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            lock (s_Cache)
                foreach (var pair in new List<KeyValuePair<string, Object>>(s_Cache))
                    if (ReferenceEquals(pair.Value, assetToUnload)) s_Cache.Remove(pair.Key);
        }
        /// <summary>
        /// This frees nothing and returns a new AsyncOperation, unlike Unity, which unloads the
        /// assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        /// <summary>The folder under Resources that the path names, letter case ignored; null if there is none.</summary>
        static string ResolveDirectory(string path)
        {
            string dir = Folder;
            if (!Directory.Exists(dir)) return null;
            foreach (var part in path.Replace('\\', '/').Split('/'))
            {
                if (part.Length == 0) continue;
                string next = null;
                foreach (var d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            return dir;
        }

        static IEnumerable<string> Candidates(string path)
        {
            path = path.Replace('\\', '/');
            int slash = path.LastIndexOf('/');
            string dir = ResolveDirectory(slash < 0 ? string.Empty : path.Substring(0, slash));
            if (dir == null) yield break;
            string name = path.Substring(slash + 1);
            var files = Directory.GetFiles(dir);
            foreach (var ext in s_Extensions)
                foreach (var f in files)
                    if (string.Equals(Path.GetFileName(f), name + ext, StringComparison.OrdinalIgnoreCase)) yield return f;
        }

        static Object LoadFile(string file)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(file, out var cached) && !cached.m_Destroyed) return cached;
                Object asset;
                string name = Path.GetFileNameWithoutExtension(file);
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".prefab": asset = PrefabReader.Read(file); break;
                    case ".png": case ".jpg": case ".jpeg": case ".tga": asset = Texture2D.FromFile(file); break;
                    // Sound files give an empty AudioClip here, and the file's samples are never
                    // read, unlike Unity, whose clip holds the imported audio.
                    case ".wav": case ".ogg": case ".mp3": asset = new AudioClip(); break;
                    case ".mat": asset = ReadMaterial(file); break;
                    case ".anim": asset = ReadClip(file); break;
                    case ".txt": case ".bytes": case ".xml": case ".json": case ".csv": case ".htm": case ".html": case ".yaml":
                        asset = new TextAsset(File.ReadAllBytes(file)); break;
                    default: return null;
                }
                if (asset == null) return null;
                asset.name = name;
                s_Cache[file] = asset;
                return asset;
            }
        }

        /// <summary>An .anim file: a clip whose "length = SECONDS" and "wrapMode = MODE" lines are read (# starts a comment).</summary>
        static AnimationClip ReadClip(string file)
        {
            var clip = new AnimationClip();
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0) continue;
                string name = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (name == "length") clip.length = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                else if (name == "wrapMode") clip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), value, true);
            }
            return clip;
        }

        /// <summary>
        /// A .mat file: the material of the shader its "shader = NAME" line names, with the values of
        /// its property lines ("_TintColor = 0.5 0.5 0.5 0.5": three or four numbers a colour, one a
        /// float); lines starting with # are comments.
        /// </summary>
        static Material ReadMaterial(string file)
        {
            string shader = null;
            var properties = new List<KeyValuePair<string, float[]>>();
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0) continue;
                string name = line.Substring(0, eq).Trim();
                if (name == "shader") { shader = line.Substring(eq + 1).Trim(); continue; }
                string[] parts = line.Substring(eq + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                properties.Add(new KeyValuePair<string, float[]>(name, Array.ConvertAll(parts, p => float.Parse(p, System.Globalization.CultureInfo.InvariantCulture))));
            }
            var material = new Material(Shader.Find(shader ?? string.Empty));
            foreach (var p in properties)
            {
                float[] v = p.Value;
                if (v.Length == 1) material.SetFloat(p.Key, v[0]);
                else if (v.Length >= 3) material.SetColor(p.Key, new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f));
            }
            return material;
        }
    }
}
