/*
 * Creates the web proxy for outgoing requests from the proxy settings in the application context,
 * read afresh each time the property is read.
 */
using System.Net;
using Dalrilin.GIS;
using Dalrilin.Options;


namespace Dalrilin.Data.Service
{
    public class ProxyProvider : IProxyProvider
    {
        public IWebProxy Proxy
        {
            get
            {
                var convertedProxySettings = DalrilinApplicationContext.Instance.ProxySettings;

                switch (convertedProxySettings.Mode)
                {
                    case ProxySettings.EProxyMode.DefaultProxy:
                        {
                            // Uses the operating system's configured proxy.
                            return WebRequest.GetSystemWebProxy();
                        }

                    case ProxySettings.EProxyMode.CustomProxySettings:
                        {
                            // Custom mode builds a proxy at the configured address and port that
                            // is bypassed for local addresses; credentials are attached only when
                            // authentication is enabled.
                            var proxyObject = new WebProxy(convertedProxySettings.Address, convertedProxySettings.Port);
                            proxyObject.BypassProxyOnLocal = true;
                            if (convertedProxySettings.UseAuthentication)
                            {
                                proxyObject.Credentials = new NetworkCredential(convertedProxySettings.User, convertedProxySettings.Password);
                            }

                            return proxyObject;
                        }

                    default:
                        {
                            // Any other mode yields no proxy object.
                            return null;
                        }
                }
            }
        }
    }
}
