// Stand-in for UnityEngine.WWW (Unity 5): fetches http(s) and file:// URLs for real; empty text and an error when it can't.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public readonly string text = string.Empty;
        public readonly string error;

        /// <summary>
        /// Blocks until the answer or the 5 s timeout; Unity's WWW loads asynchronously.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                    text = File.ReadAllText(uri.LocalPath);
                else
                {
                    using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                        text = client.GetStringAsync(uri).Result;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        // Nothing stays open once the answer is read.
        public void Dispose()
        {
        }
    }
}
