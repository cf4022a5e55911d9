using System;

using NetTelebot;

namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [G_LINK] на ссылку на сервис Google Maps
    /// с местоположением объекта на момент исполнения уведомления
    /// </summary>
    public class GoogleLinkParameter : MessageParameterBase
    {
        public override string Name => "[G_LINK]";
        public override string Description => "Ссылка на Google Maps с местоположением объекта на момент уведомления";

        public GoogleLinkParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {

        }

        public override string Process(Notification notification, Message message)
        {
            // Writes the result into MessageText and returns it. Coordinates use hemisphere
            // letters, e.g. Y = -33.5 gives 33.50000S; zero counts as S or W.
            return message.MessageText = message.MessageText.Replace(Name, string.Format(_numberFormatInfo, "http://maps.google.com/?q={0:F5}{1},{2:F5}{3}",
                Math.Abs(message.Position.Y), message.Position.Y > 0 ? "N" : "S",
                Math.Abs(message.Position.X), message.Position.X > 0 ? "E" : "W"));
        }
    }
}
