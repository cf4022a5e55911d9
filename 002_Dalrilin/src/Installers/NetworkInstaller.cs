/*
 * Registers the network connection and the live equipment and driver data repositories as single
 * shared instances. It also registers the event service, which the container creates eagerly.
 */
using Autofac;
using Autofac.Extras.AggregateService;
using Dalrilin.Data.Network;
using Dalrilin.Data.Repository;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors.Events;

namespace Dalrilin.Installers
{
    public class NetworkInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            builder.RegisterType<Connection>().SingleInstance();
            builder.RegisterType<EquipmentDataRepository>().As<IEquipmentDataRepository>().SingleInstance();
            builder.RegisterType<DriverDataRepository>().As<IDriverDataRepository>().SingleInstance();
            // AutoActivate makes Autofac create EventService when the container is built, even if
            // nothing ever resolves it.
            builder.RegisterType<EventService>().AutoActivate().SingleInstance();
        }
    }
}
