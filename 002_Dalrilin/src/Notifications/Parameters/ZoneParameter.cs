/*
 * Replaces every [ZONE] token with the name of the geofence attached to the message. It uses an
 * empty string when no geofence is set, so the token never stays in the text.
 */
namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [ZONE] 
    /// на наименование сработавшей геозоны
    /// </summary>
    public class ZoneParameter : MessageParameterBase
    {
        public override string Name => "[ZONE]";
        public override string Description => "Наименование сработавшей геозоны";

        public ZoneParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {
        }

        public override string Process(Notification notification, Message message)
        {
            return message.MessageText.Replace(Name, message.Geofence != null ? message.Geofence.Name : "");
        }
    }
}
