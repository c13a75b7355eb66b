// Stand-in for Unity's engine (UnityEngine.WWW) for this project: a real HTTP GET through
// HttpClient, started in the constructor through the http_proxy set at that moment.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        readonly string requestUrl;
        CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        string body = "";
        string failure;

        public WWW(string url)
        {
            requestUrl = url;
            HttpClient http = NewClient();
            Task.Run(() => Fetch(http, cancel.Token));
        }

        // A client per request: HttpClient reads http_proxy once per process, so the setting is
        // read here and a later change (another server's web port) takes effect.
        static HttpClient NewClient()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler h = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy)) h.Proxy = new System.Net.WebProxy(proxy);
            return new HttpClient(h) { Timeout = TimeSpan.FromSeconds(30) };
        }

        async Task Fetch(HttpClient http, CancellationToken token)
        {
            try
            {
                using (http)
                using (HttpResponseMessage r = await http.GetAsync(requestUrl, token))
                {
                    body = await r.Content.ReadAsStringAsync(token);
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
            finally { done = true; }
        }

        public string url { get { return requestUrl; } }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        // Null while running or on success; the message on failure or a non-2xx status.
        public string error { get { return done ? failure : null; } }
        public string text { get { return done ? body : ""; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }
}
