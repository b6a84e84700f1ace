// Stand-in for the Unity engine: UnityWebRequest, WWW, WWWForm and AssetBundle, with real http and file requests done on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    // One transfer: http(s) through HttpClient, file:// or a plain path read from disk.
    internal sealed class Transfer
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<(Transfer t, Action finish)> pending = new List<(Transfer, Action)>();
        static bool hooked;

        public volatile bool done;
        public byte[] data = new byte[0];
        public long status;
        public string error;
        public bool networkError;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        CancellationTokenSource cts;

        // Completion callbacks run on the main thread, at the first frame after the transfer ends.
        internal static void OnMainThread(Transfer t, Action finish)
        {
            lock (pending)
            {
                if (!hooked) { hooked = true; EngineLoop.Frame += Pump; }
                pending.Add((t, finish));
            }
        }
        static void Pump()
        {
            List<(Transfer t, Action finish)> ready;
            lock (pending) { ready = pending.Where(p => p.t.done).ToList(); pending.RemoveAll(p => p.t.done); }
            foreach (var r in ready) r.finish();
        }

        public void Start(string url, string method, byte[] body, string contentType, Dictionary<string, string> requestHeaders, int timeoutSeconds)
        {
            cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource();
            var token = cts.Token;
            Task.Run(async () =>
            {
                try
                {
                    Uri uri = null;
                    bool isWeb = Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https");
                    if (isWeb)
                    {
                        var msg = new HttpRequestMessage(new HttpMethod(method), uri);
                        if (body != null)
                        {
                            msg.Content = new ByteArrayContent(body);
                            if (!string.IsNullOrEmpty(contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                        foreach (var h in requestHeaders)
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            { msg.Content.Headers.Remove(h.Key); msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                        using var resp = await client.SendAsync(msg, token);
                        data = await resp.Content.ReadAsByteArrayAsync(token);
                        status = (long)resp.StatusCode;
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                        if (status >= 400) error = $"HTTP/1.1 {status} {resp.ReasonPhrase}";
                    }
                    else
                    {
                        string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                        // Unity also reads "file:///" + an absolute path, which gives four slashes on Unix.
                        if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && !File.Exists(path))
                        { var rest = Uri.UnescapeDataString(url.Substring(5).TrimStart('/')); path = rest.Length > 1 && rest[1] == ':' ? rest : "/" + rest; }
                        if (uri != null && !uri.IsFile && uri.Scheme.Length > 1) throw new IOException("Unsupported protocol: " + uri.Scheme);
                        data = await File.ReadAllBytesAsync(path, token);
                        status = 200;
                    }
                }
                catch (OperationCanceledException) { networkError = true; error = token.IsCancellationRequested ? "Request timeout" : "Request aborted"; }
                catch (Exception e) { networkError = true; error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot connect to destination host" : e.Message; status = 0; }
                finally { done = true; }
            });
        }
        public void Abort() { try { cts?.Cancel(); } catch (ObjectDisposedException) { } }
    }

    public class DownloadHandler : IDisposable
    {
        internal Transfer transfer;
        protected virtual byte[] GetData() => transfer?.data;
        public byte[] data => transfer != null && transfer.done ? GetData() : null;
        public string text => data == null ? null : Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
        /// <summary>
        /// Progress stays 0 until the transfer ends and then jumps to 1, and the setter ignores its
        /// value; Unity reports progress as the data arrives.
        /// </summary>
        public override float progress { get => isDone ? 1f : 0f; internal set { } }
        internal void Complete() => Finish();
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Transfer transfer;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = WithBody(uri, form.data, form.headers["Content-Type"]);
            return r;
        }
        static UnityWebRequest WithBody(string uri, byte[] body, string contentType)
            => new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent.");
            transfer = new Transfer();
            if (downloadHandler != null) downloadHandler.transfer = transfer;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            transfer.Start(url, method, uploadHandler?.payload, uploadHandler?.contentType, requestHeaders, timeout);
            Transfer.OnMainThread(transfer, op.Complete);
            return op;
        }
        public void Dispose() { if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose(); if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose(); }

        public bool isDone => transfer != null && transfer.done;
        public bool isNetworkError => isDone && transfer.networkError;
        public bool isHttpError => isDone && !transfer.networkError && transfer.status >= 400;
        public string error => isDone ? transfer.error : null;
    }

    internal static class WWWTranscoder
    {
        public static string Escape(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }

}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool multipart;

        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };

        public byte[] data
        {
            get
            {
                if (!multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWWTranscoder.Escape(f.name) + "=" + WWWTranscoder.Escape(Encoding.UTF8.GetString(f.value)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\n");
                    if (f.fileName == null) W($"Content-Disposition: form-data; name=\"{f.name}\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    else W($"Content-Disposition: form-data; name=\"{f.name}\"; filename=\"{f.fileName}\"\r\nContent-Type: {f.mime}\r\n\r\n");
                    ms.Write(f.value, 0, f.value.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    // Waits in a coroutine until the transfer ends; isDone can also be polled.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Transfer transfer = new Transfer();
        AssetBundle bundle;
        public string url { get; }

        public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var h = new Dictionary<string, string>(headers ?? new Dictionary<string, string>());
            h.TryGetValue("Content-Type", out var ct);
            h.Remove("Content-Type");
            transfer.Start(url, postData != null ? "POST" : "GET", postData, ct, h, 0);
        }

        public override bool keepWaiting => !transfer.done;
        public bool isDone => transfer.done;
        public string error => transfer.done ? transfer.error : null;
        public string text => transfer.done ? Encoding.UTF8.GetString(transfer.data).TrimStart('\uFEFF') : "";
        /// <summary>
        /// Any download that ended without error gives a bundle named after the url's file name,
        /// whatever bytes arrived, while Unity reads the bundle from the data and gives null when
        /// it is not one. A read before the transfer ends gives null without storing it, so a later
        /// read can still make the bundle.
        /// </summary>
        public AssetBundle assetBundle => bundle ??= transfer.done && transfer.error == null ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(url) } : null;
        public void Dispose() { transfer.Abort(); }
    }

    // Bundles are built by the editor and cannot be read here: a bundle that exists on disk loads
    // as a named container whose assets are blank placeholders.
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        public AssetBundle() { loaded.Add(this); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
        }

        /// <summary>
        /// The untyped overload asks for a GameObject here, while Unity's asks for any Object.
        /// </summary>
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type) => Resources.Placeholder(type, name);
        /// <summary>
        /// The argument is ignored, while Unity with true also destroys every asset already loaded
        /// from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); destroyed = true; }
    }
}
