/*
 * Registers the notification services with the Autofac container: the notification service as one
 * shared instance, two aggregate services resolved as generated proxies, and the Telegram token
 * provider and the settings as a new instance on each resolution.
 */
using Autofac;
using Autofac.Extras.AggregateService;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Service;
using Dalrilin.Notifications;
using Dalrilin.Notifications.Handlers;
using Dalrilin.Notifications.Parameters;

namespace Dalrilin.Installers
{
    public class NotificationInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance();

            builder.RegisterAggregateService<INotificationHandlerAggregateService>();
            builder.RegisterAggregateService<IMessageParameterAggregateService>();
            builder.RegisterType<TelegramTokenProvider>().As<ITelegramTokenProvider>();
            builder.RegisterType<NotificationSettings>().As<INotificationSettings>();
        }
    }
}
