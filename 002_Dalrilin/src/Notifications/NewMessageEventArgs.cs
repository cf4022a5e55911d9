/*
 * Carries one Message to event handlers; the message is set once at construction.
 */
using System;

namespace Dalrilin.Notifications
{
    public class NewMessageEventArgs : EventArgs
    {
        public Message Message { get; }

        public NewMessageEventArgs(Message message)
        {
            Message = message;
        }
    }
}
