/*
 * The proxy the download library goes through, as FrmUpdator reads it from its command line or
 * FrmProxy. With no host set, requests keep the default proxy.
 */
using System.Net;

namespace ALVEVAN.DL
{
    public static class VarDefine
    {
        public static string ProxyHostName;
        public static int ProxyHostPort;
        public static string ProxyUserName;
        public static string ProxyPassword;
        public static string ProxyDomain;

        internal static void ApplyProxy(WebRequest request)
        {
            if (string.IsNullOrEmpty(ProxyHostName))
            {
                return;
            }
            WebProxy proxy = new WebProxy(ProxyHostName, ProxyHostPort);
            if (!string.IsNullOrEmpty(ProxyUserName))
            {
                proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword, ProxyDomain);
            }
            request.Proxy = proxy;
        }
    }
}
