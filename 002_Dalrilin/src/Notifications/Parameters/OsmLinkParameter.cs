using System;

using NetTelebot;

namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [OSM_LINK] на ссылку на сервис OpenStreetMap
    /// с местоположением объекта на момент исполнения уведомления
    /// </summary>
    public class OsmLinkParameter : MessageParameterBase
    {
        public override string Name => "[OSM_LINK]";
        public override string Description => "Ссылка на OpenStreetMap с местоположением объекта на момент уведомления";

        public OsmLinkParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {
        }

        public override string Process(Notification notification, Message message)
        {
            // Five decimals, about a metre of precision; Y is latitude and X is longitude.
            return message.MessageText.Replace(Name, string.Format(_numberFormatInfo, "http://www.openstreetmap.org/?mlat={0:F5}&mlon={1:F5}&zoom=15&layers=M",
                message.Position.Y,
                message.Position.X));
        }
    }
}
