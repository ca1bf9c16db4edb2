/*
 * The proxy for the program's web requests: the system's default proxy (under Mono it comes from
 * http_proxy).
 */
using System.Net;

namespace ALVEVAN.Business.Proxy
{
    public static class ProxySettings
    {
        public static IWebProxy GetWebProxy()
        {
            return WebRequest.DefaultWebProxy;
        }
    }
}
