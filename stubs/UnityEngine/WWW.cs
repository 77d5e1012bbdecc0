// Stand-in for UnityEngine.WWW: a real HTTP(S) GET, or a file read for file:// URLs and plain
// paths, run on a background task so that it completes without the frame loop (callers may
// busy-wait on isDone).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();

        volatile bool done;
        byte[] data;
        string failure;

        public string url { get; }
        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        using var resp = await http.GetAsync(url);
                        data = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                    else
                    {
                        string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                        data = File.ReadAllBytes(path);
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }
    }
}
