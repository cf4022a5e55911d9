using System;
using Dalrilin.Data.Network.DTO;

namespace Dalrilin.Exceptions
{
    /// <summary>
    /// Exception that records a StatusCode. No message is passed to the base, so its message is the
    /// default one.
    /// </summary>
    public class ServerException : Exception
    {
        public StatusCode Code { get; }

        public ServerException(StatusCode code)
        {
            Code = code;
        }
    }
}
