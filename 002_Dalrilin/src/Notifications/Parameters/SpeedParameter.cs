/*
 * Replaces every [SPEED] token with message.Speed formatted with no decimal places; under
 * interpolation a null Speed becomes an empty string.
 */
namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [SPEED] 
    /// на скорость движения объекта
    /// </summary>
    public class SpeedParameter : MessageParameterBase
    {
        public override string Name => "[SPEED]";
        public override string Description => "Скорость движения объекта";

        public SpeedParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {

        }

        public override string Process(Notification notification, Message message)
        {
            return message.MessageText.Replace(Name, $"{message.Speed:F0}");
        }
    }
}
