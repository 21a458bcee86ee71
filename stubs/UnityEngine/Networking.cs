// Stand-in for Unity's engine (UnityEngine.Networking): UnityWebRequest sends a real HTTP POST on a background task;
// the coroutine that yields SendWebRequest() resumes on the first frame after the reply (or the failure) has come.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : IDisposable
    {
        public string text { get; internal set; }
        public void Dispose() { }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public partial class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request fails as a network error after 30 seconds, while Unity's UnityWebRequest
        /// has no timeout unless its timeout property is set.
        /// </summary>
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        string url;
        WWWForm form;
        volatile bool networkError;
        volatile int responseCode;

        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError => networkError;
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest { url = uri, form = formData, downloadHandler = new DownloadHandler() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                    {
                        string body = await r.Content.ReadAsStringAsync();
                        if (downloadHandler != null) downloadHandler.text = body;
                        responseCode = (int)r.StatusCode;
                    }
                }
                catch (Exception)
                {
                    networkError = true;
                }
                op.done = true;
            });
            return op;
        }

        public void Dispose() { }
    }
}
