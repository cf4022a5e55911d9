using System;
using Dalrilin.Data.Network.DTO;

namespace Dalrilin.Exceptions
{
    /// <summary>
    /// Exception with no state of its own, which can be built either with no arguments or with a
    /// message.
    /// </summary>
    public class DisconnectedException : Exception
    {
        public DisconnectedException() : base()
        {
        }

        public DisconnectedException(string message) : base(message)
        {
        }
    }
}
