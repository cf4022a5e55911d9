/*
 * Typed layer between the base handler and concrete handlers. It casts the notification's target
 * to T and passes it to the subclass's Process.
 */
using Dalrilin.Data.Network.DTO;
using Dalrilin.Notifications.Targets;

namespace Dalrilin.Notifications.Handlers
{
    public abstract class NotificationHandler<T> : NotificationHandlerBase where T : TargetBase
    {
        public override void Process(Notification notification, ResponseProto responseProto)
        {
            // If the target is not a T, the cast throws InvalidCastException.
            Process(notification, (T)notification.Target, responseProto);
        }

        protected abstract void Process(Notification notification, T target, ResponseProto responseProto);

        protected NotificationHandler(INotificationHandlerAggregateService aggregateService) : base(aggregateService){}
    }
}
