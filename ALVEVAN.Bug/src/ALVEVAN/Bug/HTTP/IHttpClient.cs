/*
 * A client that posts one piece of data to one URL: Connect sets it up, SendAsync starts the post.
 */
using System;
using System.Net;

namespace ALVEVAN.Bug.HTTP
{
    public interface IHttpClient
    {
        void Connect (string url, object data, IWebProxy proxy, EventHandler completed);

        void SendAsync ();
    }
}
