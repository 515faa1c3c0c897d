// Stand-in for Unity's WWW: a real HTTP request (GET, or POST with a WWWForm) made with HttpClient.
// GAME_SERVER (e.g. http://127.0.0.1:8765), when set, replaces scheme, host and port of the URL.
// The request starts in the constructor; the first read of its state waits for it (up to 30 s),
// so a coroutine yielding a WWW resumes on the next frame and runs repeat.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        const int TimeoutMilliseconds = 30000;

        readonly Task<Tuple<byte[], string>> mRequest;
        bool mFinished;
        byte[] mBytes = new byte[0];
        string mError;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            string target = MapUrl(url);
            byte[] body = form == null ? null : form.data;
            mRequest = Task.Run(() => Send(target, body));
        }

        static string MapUrl(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server))
                return url;
            return new Uri(server).GetLeftPart(UriPartial.Authority) + new Uri(url).PathAndQuery;
        }

        static async Task<Tuple<byte[], string>> Send(string url, byte[] body)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await sClient.SendAsync(request))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    return Tuple.Create(bytes, error);
                }
            }
            catch (Exception e)
            {
                return Tuple.Create(new byte[0], e.Message);
            }
        }

        void Finish()
        {
            if (mFinished)
                return;
            mFinished = true;
            if (mRequest.Wait(TimeoutMilliseconds))
            {
                mBytes = mRequest.Result.Item1;
                mError = mRequest.Result.Item2;
            }
            else
            {
                mError = "Request timeout";
            }
        }

        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { Finish(); return true; } }
        public byte[] bytes { get { Finish(); return mBytes; } }
        public string error { get { Finish(); return mError; } }
        public string text { get { Finish(); return Encoding.UTF8.GetString(mBytes); } }
    }
}
