using System.Net;

namespace Dalrilin.GIS
{
    public interface IProxyProvider
    {
        /// <summary>
        /// Null means no proxy.
        /// </summary>
        IWebProxy Proxy { get; }
    }
}
