/*
 * The address of one download. BindProtocolProviderType picks the request type that serves its
 * scheme: HttpWebRequest for http and https, none (null) for any other.
 */
using System;
using System.Net;

namespace ALVEVAN.DL.Resource
{
    public class ResourceLocation
    {
        public string URL { get; set; }

        public Type ProtocolProviderType { get; private set; }

        public void BindProtocolProviderType()
        {
            Uri uri;
            ProtocolProviderType = null;
            if (Uri.TryCreate(URL, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                ProtocolProviderType = typeof(HttpWebRequest);
            }
        }
    }
}
