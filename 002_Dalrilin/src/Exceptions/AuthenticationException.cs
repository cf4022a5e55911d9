/*
 * Exception that adds nothing beyond a constructor taking a message.
 */
using Dalrilin.Data.Network.DTO;
using System;

namespace Dalrilin.Exceptions
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message)
        {
        }
    }
}
