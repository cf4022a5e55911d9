/*
 * Exception type with no state of its own; its three constructors pass the message and inner
 * exception straight to Exception.
 */
using System;

namespace Dalrilin.Exceptions
{
    public class BatchUpdateException : Exception
    {
        public BatchUpdateException(string message) : base(message)
        {

        }

        public BatchUpdateException()
        {

        }

        public BatchUpdateException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
