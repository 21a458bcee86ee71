// Stand-in for Unity's engine (UnityEngine): WWWForm (the fields of a form POST) and WWW (fetches a URL in the
// background; the coroutine that yields it resumes once the bytes or the error have come).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;
        byte[] bytes;
        string err;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await Networking.UnityWebRequest.client.GetAsync(url))
                    {
                        if (r.IsSuccessStatusCode) bytes = await r.Content.ReadAsByteArrayAsync();
                        else err = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    err = e.Message;
                }
                done = true;
            });
        }

        public override bool keepWaiting => !done;

        public string error => done ? err : null;

        // 按下载的 PNG 定尺寸
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (done && bytes != null) t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }
    }
}
