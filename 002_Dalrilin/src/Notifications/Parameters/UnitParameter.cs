namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который заменяет [UNIT] 
    /// на имя объекта, с которого пришел срабатывание по уведомлению
    /// </summary>
    public class UnitParameter : MessageParameterBase
    {
        public override string Name => "[UNIT]";
        public override string Description => "Имя объекта";

        public UnitParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {
        }

        public override string Process(Notification notification, Message message)
        {
            // Equipment must be non-null or this throws.
            return message.MessageText.Replace(Name, message.Equipment.ToString());
        }
    }
}
