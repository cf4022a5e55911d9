/*
 * Shared machinery for notification handlers. The constructor builds a list of message parameters
 * by reflection, one of each concrete direct subclass of MessageParameterBase. ProcessNewMessage
 * then fills the message text through those parameters, raises NewMessage, and sends the text to
 * the notification's Telegram chat if there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NetTelebot;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Notifications.Parameters;

namespace Dalrilin.Notifications.Handlers
{
    public abstract class NotificationHandlerBase
    {
        public List<MessageParameterBase> Parameters { get; } = new List<MessageParameterBase>();

        public abstract void Process(Notification notification, ResponseProto responseProto);

        public event EventHandler<NewMessageEventArgs> NewMessage;

        protected void OnNewMessage(NewMessageEventArgs e)
        {
            NewMessage?.Invoke(this, e);
        }

        protected INotificationHandlerAggregateService AggregateService { get; }

        protected NotificationHandlerBase(INotificationHandlerAggregateService aggregateService)
        {
            AggregateService = aggregateService;
            // Each handler instance creates its own parameter objects. Each parameter's
            // constructor must take the parameter aggregate service.
            foreach (
                var type in Assembly.GetAssembly(typeof (MessageParameterBase)).GetTypes().Where(t => !t.IsAbstract))
            {
                if (type.BaseType != typeof (MessageParameterBase))
                    continue;
                var parameterBase = (MessageParameterBase) Activator.CreateInstance(type, aggregateService.MessageParameterAggregateService);
                Parameters.Add(parameterBase);
            }
        }

        protected virtual void ProcessNewMessage(Notification notification, Message message)
        {
            message.MessageText = notification.Text;
            // Every parameter receives the message carrying the text from the previous step, so
            // substitutions chain in GetTypes order.
            Parameters.ForEach(p => message.MessageText = p.Process(notification, message));
            // The event fires before sending, so subscribers get the message even when there is no
            // chat.
            OnNewMessage(new NewMessageEventArgs(message));
            SendMessage(notification, message);
        }

        private void SendMessage(Notification notification, Message message)
        {
            if (notification.Chat == null) return;
            // Any exception during sending is caught and discarded, so a failed send never stops
            // the handler.
            try
            {
                // A new client is created for every message, using the token current at that
                // moment.
                var client = new TelegramBotClient {Token = AggregateService.TelegramTokenProvider.TelegramToken};
                client.SendMessage(notification.Chat.Id, message.MessageText);
            }
            catch (Exception)
            {
            }
        }
    }
}
