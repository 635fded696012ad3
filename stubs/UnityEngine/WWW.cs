// Stand-in for the Unity engine's web request (UnityEngine.WWW): a real HTTP request, run in
// the background; isDone turns true when it ends.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// A web request: a POST when data is given, else a GET.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Task task;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.responseHeaders = new Dictionary<string, string>();
            this.task = this.SendAsync(url, postData, headers);
        }

        /// <summary>
        /// Gets or sets the address that requests go to instead of their own host: its scheme,
        /// host and port replace the request's, and the request's path stays. The player sets it
        /// from its command line (--telemetry=URL); when null, requests go where they are
        /// addressed.
        /// </summary>
        public static Uri Redirect { get; set; }

        public bool isDone
        {
            get
            {
                return this.task.IsCompleted;
            }
        }

        public string error { get; private set; }

        public Dictionary<string, string> responseHeaders { get; private set; }

        private async Task SendAsync(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri address = new Uri(url);
                if (WWW.Redirect != null)
                {
                    address = new Uri(WWW.Redirect, address.PathAndQuery);
                }

                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }

                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                HttpResponseMessage response = await WWW.Client.SendAsync(request).ConfigureAwait(false);
                foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                {
                    this.responseHeaders[header.Key] = string.Join(", ", header.Value);
                }

                if (!response.IsSuccessStatusCode)
                {
                    this.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
            }
        }
    }
}
