// Stand-in for UnityEngine's WWW: a real HTTP GET through System.Net.Http, run in the background.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task download;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            download = Task.Run(() => Get(url));
        }

        public bool isDone { get { return download.IsCompleted; } }
        /// <summary>
        /// This stub gives 0 until the download task ends and 1 after it; Unity's WWW reports
        /// fractional progress while the data arrives.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // Drops the downloaded bytes; nothing native is held here.
        public void Dispose()
        {
            data = null;
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        async Task Get(string address)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(address))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }
    }
}
