// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and UnityWebRequest; real requests with HttpClient, file:// read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>What one request gave: status code (0 when none), body, error text, whether the network failed.</summary>
    internal sealed class WebAnswer
    {
        public long code;
        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
    }

    internal static class WebTransport
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>Runs the request off the main thread; file:// URLs are read from disk.</summary>
        public static Task<WebAnswer> Start(string method, string url, HttpContent body, CancellationToken cancel)
        {
            return Task.Run(async () =>
            {
                var answer = new WebAnswer();
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        answer.data = File.ReadAllBytes(uri.LocalPath);
                        return answer;
                    }
                    using (var request = new HttpRequestMessage(new HttpMethod(method), uri) { Content = body })
                    using (var response = await client.SendAsync(request, cancel))
                    {
                        answer.code = (long)response.StatusCode;
                        answer.data = await response.Content.ReadAsByteArrayAsync(cancel);
                        if (!response.IsSuccessStatusCode) answer.error = answer.code + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) { answer.error = "Request aborted"; answer.networkError = true; }
                catch (Exception e) { answer.error = e.Message; answer.networkError = true; }
                return answer;
            });
        }
    }

    public class WWWForm
    {
        /// <summary>
        /// Always multipart in this stub; Unity's WWWForm posts application/x-www-form-urlencoded
        /// unless binary data has been added.
        /// </summary>
        private readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) { content.Add(new StringContent(value ?? string.Empty, Encoding.UTF8), fieldName); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            var part = new ByteArrayContent(contents ?? new byte[0]);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            content.Add(part, fieldName, fileName);
        }
        internal HttpContent Content => content;
    }

    /// <summary>A download (GET) or, with a form, an upload (POST) that a coroutine can yield on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Task<WebAnswer> task;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Texture2D loadedTexture;
        private readonly string url;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = WebTransport.Start(form == null ? "GET" : "POST", url, form?.Content, cancel.Token);
        }

        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;

        private WebAnswer Answer => task.Result;
        public string error => isDone ? Answer.error : null;
        public byte[] bytes => isDone ? Answer.data : new byte[0];
        public string text => isDone ? Encoding.UTF8.GetString(Answer.data) : string.Empty;

        /// <summary>The body as a texture: the engine stand-in's own image layout (Texture2D.EncodeToPNG)
        /// gives its pixels back; any other data gives a blank 8x8 texture, as the engine gives for data it cannot read.</summary>
        public Texture2D texture => loadedTexture ?? (loadedTexture = WebImage.Decode(bytes));

        public void LoadImageIntoTexture(Texture2D tex) { WebImage.CopyInto(WebImage.Decode(bytes), tex); }

        /// <summary>The body as a bundle (null when the request failed).</summary>
        public AssetBundle assetBundle => isDone && Answer.error == null ? AssetBundle.Named(url) : null;

        public void Dispose() { if (!task.IsCompleted) cancel.Cancel(); }
    }

    internal static class WebImage
    {
        public static Texture2D Decode(byte[] data)
        {
            if (data != null && data.Length >= 8)
            {
                int w = BitConverter.ToInt32(data, 0), h = BitConverter.ToInt32(data, 4);
                if (w > 0 && h > 0 && (long)w * h * 4 + 8 == data.Length)
                {
                    var t = new Texture2D(w, h);
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                        {
                            int i = 8 + (y * w + x) * 4;
                            t.SetPixel(x, y, new Color32(data[i], data[i + 1], data[i + 2], data[i + 3]));
                        }
                    t.Apply();
                    return t;
                }
            }
            return new Texture2D(8, 8);
        }

        /// <summary>The target takes the image's size and pixels.</summary>
        public static void CopyInto(Texture2D from, Texture2D to)
        {
            to.Resize(from.width, from.height);
            for (int y = 0; y < to.height; y++)
                for (int x = 0; x < to.width; x++) to.SetPixel(x, y, from.GetPixel(x, y));
            to.Apply();
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data => bytes;
    }

    /// <summary>Done when its request is; a coroutine that yields it waits until then.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
        public override float progress => webRequest.downloadProgress;
    }

    public class UnityWebRequest : IDisposable
    {
        private Task<WebAnswer> task;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private WebAnswer answer;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() }; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        private WebAnswer Answer
        {
            get
            {
                if (answer == null && task != null && task.IsCompleted)
                {
                    answer = task.Result;
                    if (downloadHandler != null) downloadHandler.bytes = answer.data;
                }
                return answer;
            }
        }

        public bool isDone => Answer != null;
        /// <summary>
        /// Jumps from 0 to 1 in this stub; Unity reports fractions in between as body data arrives.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;
        public long responseCode => Answer?.code ?? 0;
        public bool isNetworkError => Answer != null && Answer.networkError;
        public bool isHttpError => Answer != null && !Answer.networkError && Answer.code >= 400;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call starts nothing new and hands back another operation on the same
            // request; Unity throws InvalidOperationException when a request is sent twice.
            if (task == null) task = WebTransport.Start(method, url, null, cancel.Token);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        public void Abort() { cancel.Cancel(); }
        public void Dispose() { cancel.Cancel(); }
    }
}
