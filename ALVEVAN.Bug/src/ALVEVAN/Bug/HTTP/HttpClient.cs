/*
 * Posts the data as JSON through the given proxy without blocking the caller. The completion
 * handler runs once the post has ended (sent or failed) on the synchronization context that was
 * current when SendAsync was called, so a window can close itself from it.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace ALVEVAN.Bug.HTTP
{
    public class HttpClient : IHttpClient
    {
        private string url;

        private object data;

        private IWebProxy proxy;

        private EventHandler completed;

        public void Connect (string url, object data, IWebProxy proxy, EventHandler completed)
        {
            this.url = url;
            this.data = data;
            this.proxy = proxy;
            this.completed = completed;
        }

        public void SendAsync ()
        {
            // WebClient raises UploadStringCompleted through the caller's synchronization context.
            WebClient client = new WebClient();
            client.Proxy = this.proxy;
            client.Encoding = Encoding.UTF8;
            client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
            client.UploadStringCompleted += (sender, e) =>
            {
                client.Dispose();
                if (this.completed != null)
                {
                    this.completed(this, e);
                }
            };
            client.UploadStringAsync(new Uri(this.url), "POST", JsonConvert.SerializeObject(this.data));
        }
    }
}
