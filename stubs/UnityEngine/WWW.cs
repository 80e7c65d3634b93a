// Stand-in for Unity's UnityEngine.WWW (no Unity here): real HTTP through HttpClient (every URL goes
// through StandInHost.MapUrl), local files for file:// URLs and plain paths. An HTTP request is done
// in the frame after it started (StandInHost waits for it), or once isDone is asked after its answer
// came (as in Unity, a blocking wait may spin on isDone); a file is read at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string requestUrl;
        internal Task<(byte[] body, string error, Dictionary<string, string> headers)> task;
        byte[] data;
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        bool done, disposed;
        Texture2D tex;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            var target = StandInHost.MapUrl(url);
            if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(target))
            {
                var path = target.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(target).LocalPath : target;
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { err = e.Message; }
                done = true;
                return;
            }
            task = Send(target, postData, headers);
            StandInHost.requests.Add(this);
        }

        static async Task<(byte[], string, Dictionary<string, string>)> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (var res = await client.SendAsync(req).ConfigureAwait(false))
                {
                    var body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var status = (int)res.StatusCode + " " + res.ReasonPhrase;
                    var got = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    got["STATUS"] = "HTTP/" + res.Version.ToString(2) + " " + status;
                    foreach (var h in res.Headers.Concat(res.Content.Headers)) got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    return (body, res.IsSuccessStatusCode ? null : status, got);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], (e.InnerException ?? e).Message, new Dictionary<string, string>());
            }
        }

        internal void Complete()
        {
            if (done || disposed) return;
            (data, err, headers) = task.Result;
            done = true;
        }

        public override bool keepWaiting { get { return !done; } }
        public string url { get { return requestUrl; } }
        public bool isDone { get { if (!done && task != null && task.IsCompleted) Complete(); return done; } }
        /// <summary>
        /// This is only ever 0 or 1, whereas Unity's WWW reports the fraction of the download done
        /// so far.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return err; } }
        public byte[] bytes { get { return done ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public int size { get { return bytes.Length; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(bytes); }
                return tex;
            }
        }
        /// <summary>
        /// This returns the same readable texture, whereas Unity builds one that is not readable.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }
        public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(bytes); } }
        /// <summary>
        /// This gives a clip with no samples and ignores the downloaded bytes, whereas Unity
        /// decodes them into the clip.
        /// </summary>
        public AudioClip audioClip { get { return AudioClip.Create(url, 0, 1, 44100, false); } }

        public void Dispose()
        {
            disposed = true;
            StandInHost.requests.Remove(this);
        }

        public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
    }
}
