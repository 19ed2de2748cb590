// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient.
using System;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        internal static int inFlight;

        readonly HttpRequestMessage message;

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(HttpMethod method, string url, HttpContent content)
        {
            message = new HttpRequestMessage(method, url) { Content = content };
        }

        public static UnityWebRequest Post(string url, WWWForm form)
        {
            return new UnityWebRequest(HttpMethod.Post, url, form.Content());
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(HttpMethod.Get, url, null);
        }

        public void SetRequestHeader(string name, string value)
        {
            message.Headers.TryAddWithoutValidation(name, value);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Interlocked.Increment(ref inFlight);
            // The answer is filled in on a pool thread as soon as it arrives, while Unity updates
            // the request on its main thread during the frame loop.
            client.SendAsync(message).ContinueWith(task =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    downloadHandler.text = task.Result.Content.ReadAsStringAsync().Result;
                    isHttpError = !task.Result.IsSuccessStatusCode;
                    error = isHttpError ? "HTTP/1.1 " + (int)task.Result.StatusCode + " " + task.Result.ReasonPhrase : null;
                }
                else
                {
                    isNetworkError = true;
                    error = task.Exception?.GetBaseException().Message ?? "Request aborted";
                }
                operation.isDone = true;
                Interlocked.Decrement(ref inFlight);
            });
            return operation;
        }

        public void Dispose()
        {
            message.Dispose();
        }
    }
}
