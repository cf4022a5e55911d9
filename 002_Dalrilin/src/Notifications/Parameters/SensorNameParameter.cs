/*
 * Replaces every [SENSOR] token with the triggering sensor's Name. It uses an empty string when
 * the message carries no sensor, as with messages built by the alarm handler, which sets no
 * Sensor.
 */
namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [SENSOR] 
    /// на наименование сработавшего датчика
    /// </summary>
    public class SensorNameParameter : MessageParameterBase
    {
        public override string Name => "[SENSOR]";
        public override string Description => "Наименование сработавшего датчика";

        public SensorNameParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {
        }

        public override string Process(Notification notification, Message message)
        {
            return message.MessageText.Replace(Name, message.Sensor != null ? message.Sensor.Name : "");
        }
    }
}
