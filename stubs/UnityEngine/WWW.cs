// Stand-in for the Unity engine's UnityEngine.WWW: a download that runs in the
// background; a coroutine that yields it waits until isDone. http(s) URLs are fetched with
// HttpClient; file:// URLs and plain paths read the file; "jar:file://...!/assets/NAME" (the
// Android package's assets) reads NAME from Application.streamingAssetsPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Task.Run(() => Fetch(postData, headers));
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null) request.Content = new ByteArrayContent(postData);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var response = await s_Client.SendAsync(request).ConfigureAwait(false))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        var rh = new Dictionary<string, string>();
                        foreach (var h in response.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        foreach (var h in response.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        rh["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        responseHeaders = rh;
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    m_Bytes = File.ReadAllBytes(LocalPath(url));
                }
            }
            catch (Exception e)
            {
                m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message;
            }
        }

        static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                int assets = url.IndexOf("!/assets/", StringComparison.Ordinal);
                if (assets >= 0) return Path.Combine(Application.streamingAssetsPath, url.Substring(assets + 9));
                return url.Substring(11);
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return url;
        }

        public string url { get; }
        public bool isDone => m_Task.IsCompleted;
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Gives only 0 or 1 here, unlike Unity, where progress reports the fraction of the
        /// download done so far.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public int bytesDownloaded => isDone ? m_Bytes.Length : 0;
        public string error { get { Wait(); return m_Error; } }
        public byte[] bytes { get { Wait(); return m_Bytes; } }
        public int size => bytes.Length;
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public Texture2D texture { get { if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(bytes); } return m_Texture; } }
        public Texture2D textureNonReadable => texture;
        /// <summary>
        /// Each of these gives a new empty clip and ignores the downloaded bytes and the arguments,
        /// unlike Unity, which builds the clip from the downloaded audio.
        /// </summary>
        public AudioClip audioClip => new AudioClip();
        public AudioClip GetAudioClip(bool threeD) => new AudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream) => new AudioClip();
        public AssetBundle assetBundle { get { Wait(); return m_Error == null ? AssetBundle.FromBytes(url, m_Bytes) : null; } }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose aborts a download still running and frees
        /// it.
        /// </summary>
        public void Dispose() { }

        // The engine blocks on these properties until the download is done.
        void Wait() { try { m_Task.Wait(); } catch (AggregateException) { } }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? string.Empty).Replace('+', ' '));
        /// <summary>
        /// Nothing is cached here: version and crc are ignored and every call downloads anew,
        /// unlike Unity, which keeps a versioned cache.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
    }
}
