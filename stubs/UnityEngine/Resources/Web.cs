// Stand-in for Unity's UnityWebRequest (GET only) and WWW: real HTTP GETs in the background that a
// coroutine waits on. With GAME_WEB_BASE set (e.g. http://127.0.0.1:8085) every request goes to that
// base + the path and query of the URL the code names; unset, it fails at once with no traffic.
// Leaves out POST/upload, headers, certificates, download handlers other than text, and bytes.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebResult
    {
        public string text = "";
        public string error;
        public bool networkError, httpError;
    }

    internal static class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static Task<WebResult> Start(string url)
        {
            string webBase = Environment.GetEnvironmentVariable("GAME_WEB_BASE");
            if (string.IsNullOrEmpty(webBase))
                return Task.FromResult(new WebResult { networkError = true, error = "Cannot connect to destination host (GAME_WEB_BASE is not set: no network here)" });
            return Fetch(webBase.TrimEnd('/') + new Uri(url).PathAndQuery);
        }

        static async Task<WebResult> Fetch(string url)
        {
            var result = new WebResult();
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    result.text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        result.httpError = true;
                        result.error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                result.networkError = true;
                result.error = e.Message;
            }
            return result;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<WebResult> task;

        public WWW(string url)
        {
            task = WebFetch.Start(url);
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return isDone ? task.Result.text : ""; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the resources the
        /// download holds.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        internal Task<WebResult> task;

        UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler(this);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get { return task != null && task.IsCompleted; } }
        internal WebResult Result { get { return isDone ? task.Result : null; } }
        public bool isNetworkError { get { return Result != null && Result.networkError; } }
        public bool isHttpError { get { return Result != null && Result.httpError; } }
        public string error { get { return Result != null ? Result.error : null; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = WebFetch.Start(url);
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Empty in this stub, while Unity's Dispose tells the request it is no longer used and
        /// frees its resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        readonly UnityWebRequest request;

        internal DownloadHandler(UnityWebRequest request)
        {
            this.request = request;
        }

        public string text { get { return request.Result != null ? request.Result.text : null; } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool isDone { get { return request.isDone; } }
        /// <summary>
        /// Here progress jumps from 0 to 1 on completion, whereas Unity's value rises between them
        /// as the transfer proceeds.
        /// </summary>
        public override float progress { get { return request.isDone ? 1f : 0f; } }
    }
}
