// Stand-in for the Unity engine's drawing types: cameras, renderers, materials, shaders, textures,
// meshes, lights, text meshes and the render settings. They keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        /// <summary>The first enabled camera of the scene tagged MainCamera, as in the engine.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in s_Cameras) if (c.isActiveAndEnabled && c.gameObject.m_InScene && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera current => null;
        public static Camera[] allCameras => s_Cameras.FindAll(c => c.isActiveAndEnabled && c.gameObject.m_InScene).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public Camera() { s_Cameras.Add(this); }
        internal override void DestroyNow() { base.DestroyNow(); s_Cameras.Remove(this); }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public float[] layerCullDistances { get; set; } = new float[32];
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;
        /// <summary>
        /// The setter drops the value, so aspect always follows the pixel rectangle, while the
        /// engine keeps a set aspect until ResetAspect.
        /// </summary>
        public float aspect { get => pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; set { } }
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public bool hdr { get; set; }

        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
        public Matrix4x4 projectionMatrix
        {
            get => orthographic
                ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            // A set matrix is dropped and the getter rebuilds it from the fields each time, while
            // the engine keeps a set projection matrix until ResetProjectionMatrix.
            set { }
        }

        /// <summary>World point to screen pixels (z: distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector4 clip = projectionMatrix * new Vector4(local.x, local.y, -local.z, 1f);
            if (clip.w == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        /// <summary>Viewport point (z: distance in front of the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float halfH = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            var local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, z);
            return transform.TransformPoint(local);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }
        /// <summary>Takes the other camera's settings and place, as the engine does.</summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
            cullingMask = other.cullingMask; clearFlags = other.clearFlags; backgroundColor = other.backgroundColor;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
        public void Render() { }
        public void ResetAspect() { }
        public void ResetProjectionMatrix() { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        /// <summary>The shader of that name (one object per name); the stand-in knows every name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
        /// <summary>
        /// IDs come from string hashing, so two names can share one, while the engine gives each
        /// name its own; a null name throws here.
        /// </summary>
        public static int PropertyToID(string name) => name.GetHashCode();
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static int globalMaximumLOD { get; set; }
        /// <summary>
        /// Both values are fixed: the engine tells whether the graphics device can run the shader
        /// and reads the queue from the shader.
        /// </summary>
        public bool isSupported => true;
        public int maximumLOD { get; set; }
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? string.Empty; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }
        /// <summary>
        /// Only the name is kept and shader stays null, while the engine builds a shader from this
        /// source text.
        /// </summary>
        public Material(string contents) { name = contents; }

        internal override Object CloneAsset() => new Material(this);

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public int passCount => 1;
        public string[] shaderKeywords { get => new List<string>(m_Keywords).ToArray(); set { m_Keywords.Clear(); foreach (var k in value) m_Keywords.Add(k); } }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        T Get<T>(string name, T fallback) => m_Props.TryGetValue(name, out var v) && v is T t ? t : fallback;
        /// <summary>
        /// This is true for _Color and _MainTex and for any name once set, whatever the shader is;
        /// the engine asks the shader instead.
        /// </summary>
        public bool HasProperty(string name) => m_Props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_ST_offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_ST_scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_ST_scale", Vector2.one);
        public void SetMatrix(string name, Matrix4x4 value) => m_Props[name] = value;
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.m_Props) m_Props[p.Key] = p.Value; }
        public void SetPass(int pass) { }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void Clear() => m_Props.Clear();
        public bool isEmpty => m_Props.Count == 0;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap flag, and the linear flag of the next constructor, are ignored and
        /// mipmapCount stays 1, unlike the engine.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

        public TextureFormat format { get; private set; }
        public int mipmapCount => 1;

        /// <summary>A texture of the image file's size (PNG header read; other formats 0 by 0).</summary>
        internal static Texture2D FromFile(string file) { var t = new Texture2D(0, 0); t.LoadImage(File.ReadAllBytes(file)); return t; }

        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[Math.Max(0, w * h)]; return true; }
        public bool Resize(int w, int h, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(w, h); }
        /// <summary>
        /// Only a PNG's width and height are read from its header, and the pixels stay clear. Any
        /// other non-empty data gives true and keeps the size. The engine decodes PNG and JPG into
        /// pixels and gives false for data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                int w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                int h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                Resize(w, h);
                return true;
            }
            return data != null && data.Length > 0;
        }
        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
        /// <summary>
        /// Coordinates are always clamped to the edges, whatever wrapMode holds, while the engine
        /// repeats them when the wrap mode is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? Color.clear : m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// This takes the nearest pixel and does not blend the neighbours as the engine does.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }
        /// <summary>
        /// Both give empty arrays, not encoded image bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
        /// <summary>
        /// Each get makes a new texture, while the engine hands out one built-in texture.
        /// </summary>
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.white; return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.black; return t; } }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public void DiscardContents() { }
        /// <summary>
        /// Nothing is pooled: each call makes a new texture and ReleaseTemporary does nothing,
        /// unlike the engine, which reuses released textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// The arrays are held as given and handed back as the same objects, while the engine's
        /// getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        /// <summary>
        /// uv2 and tangents are kept, though the engine's Clear empties all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// The body is empty, so no normals are computed, unlike the engine, which derives them
        /// from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void Optimize() { }
        public void MarkDynamic() { }
        /// <summary>
        /// The submesh index is ignored, so every submesh is the one triangles array.
        /// </summary>
        public int[] GetTriangles(int submesh) => triangles;
        public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
        public int[] GetIndices(int submesh) => triangles;
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// mesh and sharedMesh both use this one field. Once a shared mesh is set, mesh hands back
        /// that same object, while the engine gives mesh its own copy on the first get.
        /// </summary>
        Mesh m_Mesh;
        // As the engine does: a filter with no mesh gives a new one when its mesh is asked for.
        public Mesh mesh { get => m_Mesh ?? (m_Mesh = new Mesh()); set => m_Mesh = value; }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    /// <summary>
    /// As in the engine, material and materials hand out this renderer's own copies of the shared
    /// materials, made on first use (so that a setting made through one renderer leaves the others
    /// that share the material, and the copies of a prefab, as they were); sharedMaterial(s) hand out
    /// the shared ones.
    /// </summary>
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        [NonSerialized] Material[] m_Own;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Only enabled and active in the hierarchy are checked, while the engine's isVisible means
        /// some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material material { get { Material[] own = Own(); return own.Length > 0 ? own[0] : null; } set => m_Materials = new[] { value }; }
        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
        public Material[] materials { get => (Material[])Own().Clone(); set => m_Materials = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value ?? new Material[0]; }

        Material[] Own()
        {
            if (m_Own != null && m_Own.Length == m_Materials.Length && Array.TrueForAll(m_Materials, m => m == null || Array.IndexOf(m_Own, m) >= 0)) return m_Materials;
            m_Materials = Array.ConvertAll(m_Materials, m => m == null || (m_Own != null && Array.IndexOf(m_Own, m) >= 0) ? m : new Material(m) { name = m.name + " (Instance)" });
            m_Own = (Material[])m_Materials.Clone();
            return m_Materials;
        }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public UnityEngine.Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public bool useLightProbes { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        /// <summary>
        /// This is a zero-size box at the transform's position, while the engine gives the world
        /// bounds of what is drawn.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Both calls ignore the block: nothing is stored, and GetPropertyBlock leaves dest
        /// unchanged.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }
        public void BakeMesh(Mesh mesh) { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class ParticleRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float fieldOfView { get; set; } = 60f;
        public float aspectRatio { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 10f;
        public int ignoreLayers { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic => true;
        public int fontSize { get; set; }
        /// <summary>
        /// Always true, while the engine says whether the font has the character.
        /// </summary>
        public bool HasCharacter(char c) => true;
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        public static event Action<Font> textureRebuilt;
        internal static void RaiseRebuilt(Font f) => textureRebuilt?.Invoke(f);
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float offsetZ { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
        public int border { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; set; }
        public Texture2D texture { get; set; }
        public Vector2 pivot { get; set; }
        /// <summary>
        /// The size is in pixels from the rect and centred at the origin: pixelsPerUnit is ignored
        /// and the pivot plays no part, unlike the engine.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static float shadowDistance { get; set; } = 150f;
        public static int pixelLightCount { get; set; } = 4;
        public static int masterTextureLimit { get; set; }
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
        public static void IncreaseLevel() => s_Level = Math.Min(s_Level + 1, 5);
        public static void DecreaseLevel() => s_Level = Math.Max(s_Level - 1, 0);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}
