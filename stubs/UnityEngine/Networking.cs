// Stand-in for the Unity engine (written for this project, not Unity's code): UnityWebRequest over the
// framework's HTTP client, and scenes that the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Requests here run synchronously inside SendWebRequest and hand back an operation that is
    /// already done, where Unity's finish over later frames; scenes are built from delegates the
    /// host registers, and LoadScene swaps them at once rather than in the next frame as Unity
    /// does.
    /// </summary>
    public class UploadHandler { internal byte[] data; }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>Sends at once with the normal certificate checks and returns an operation that is already done.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The 20-second timeout differs from Unity, whose request timeout defaults to zero,
        /// meaning none.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (headers.TryGetValue("Content-Type", out var type))
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                foreach (var h in headers.Where(h => h.Key != "Content-Type"))
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = client.SendAsync(request).GetAwaiter().GetResult())
                {
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null)
                        downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (responseCode >= 400)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                var inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                error = "Cannot connect to destination host: " + inner.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1 };
        }

        /// <summary>Releases the handlers and their buffers; the request is not to be read after it.</summary>
        public void Dispose() { uploadHandler = null; downloadHandler = null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>The host registers each scene's builder by name, as the build settings list the scenes.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, AsyncOperation op)> loading = new List<(string, AsyncOperation)>();
        static Scene active;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            // An unregistered name throws here, where Unity logs an error and loads nothing.
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build settings");
            Engine.Unload();
            active = new Scene { name = name };
            Engine.Build(builders[name]);
        }

        /// <summary>Loading stops at 0.9 until allowSceneActivation is true; the switch happens in the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build settings");
            var op = new AsyncOperation { progress = 0.9f };
            loading.Add((name, op));
            return op;
        }

        internal static void Activate()
        {
            foreach (var l in loading.Where(l => l.op.allowSceneActivation).ToList())
            {
                loading.Remove(l);
                LoadScene(l.name);
                l.op.progress = 1;
                l.op.isDone = true;
            }
        }

        internal static void Clear() { loading.Clear(); active = default(Scene); }
    }
}
