// Stand-in for Unity's WWW: a real HTTP GET. The setting hostAddresses points a host name (with its port)
// at another address, so the game's reward host can be reached at a server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        public static Dictionary<string, string> hostAddresses = new Dictionary<string, string>();
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url)
        {
            var uri = new UriBuilder(url);
            if (hostAddresses.TryGetValue(uri.Host + ":" + uri.Port, out string address))
            {
                string[] parts = address.Split(':');
                uri.Host = parts[0];
                uri.Port = int.Parse(parts[1]);
            }
            request = client.GetStringAsync(uri.Uri);
        }

        // The answer is waited for where the game first asks whether it has come.
        public bool isDone
        {
            get
            {
                try
                {
                    request.Wait();
                }
                catch (AggregateException)
                {
                }
                return true;
            }
        }

        public string text
        {
            get { return request.Status == TaskStatus.RanToCompletion ? request.Result : ""; }
        }

        public static string EscapeURL(string s, Encoding e)
        {
            return Uri.EscapeDataString(s);
        }
    }
}
