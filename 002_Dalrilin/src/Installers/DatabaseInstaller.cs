/*
 * Registers the data-access services with Autofac: connection helpers, four units of work with
 * their repositories, the fuel-card classes and the sensor context factory. Each unit of work is
 * one shared instance, and its two repositories are registered as lambdas that read properties of
 * that instance. A class that asks for a repository therefore works through the same unit of work
 * as one that asks for the unit of work itself.
 */
using Autofac;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Installers
{
    public class DatabaseInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            // Registrations without a lifetime use the Autofac default, so each resolve creates a
            // new instance.
            builder.RegisterType<ConnectionStringProvider>().As<IConnectionStringProvider>();
            builder.RegisterType<SqlConnectionFactory>().As<ISqlConnectionFactory>();

            // SingleInstance makes the container build this unit of work once, and every later
            // resolve returns it.
            builder.RegisterType<EquipmentUnitOfWork>().As<IEquipmentUnitOfWork>().SingleInstance();
            // The lambda registration has the default lifetime, but it only reads the property
            // from the shared unit of work.
            builder.Register(c => c.Resolve<IEquipmentUnitOfWork>().EquipmentRepository).As<IEquipmentRepository>();
            builder.Register(c => c.Resolve<IEquipmentUnitOfWork>().EquipmentGroupRepository).As<IEquipmentGroupRepository>();

            builder.RegisterType<DriverUnitOfWork>().As<IDriverUnitOfWork>().SingleInstance();
            builder.Register(c => c.Resolve<IDriverUnitOfWork>().DriverRepository).As<IDriverRepository>();
            builder.Register(c => c.Resolve<IDriverUnitOfWork>().DriverGroupRepository).As<IDriverGroupRepository>();

            builder.RegisterType<TrailerUnitOfWork>().As<ITrailerUnitOfWork>().SingleInstance();
            builder.Register(c => c.Resolve<ITrailerUnitOfWork>().TrailerRepository).As<ITrailerRepository>();
            builder.Register(c => c.Resolve<ITrailerUnitOfWork>().TrailerGroupRepository).As<ITrailerGroupRepository>();

            builder.RegisterType<GeofenceUnitOfWork>().As<IGeofenceUnitOfWork>().SingleInstance();
            builder.Register(c => c.Resolve<IGeofenceUnitOfWork>().GeofenceRepository).As<IGeofenceRepository>();
            builder.Register(c => c.Resolve<IGeofenceUnitOfWork>().GeofenceGroupRepository).As<IGeofenceGroupRepository>();

            builder.RegisterType<FuelCardGroupsRepository>().As<IFuelCardGroupsRepository>();
            builder.RegisterType<FuelPoliciesRepository>().As<IFuelPoliciesRepository>();
            builder.RegisterType<FuelCardCommands>().As<IFuelCardCommands>();
            builder.RegisterType<FuelCardQueries>().As<IFuelCardQueries>();
            builder.RegisterType<FuelEventsRepository>().As<IFuelEventsRepository>();

            // A new factory is created for each lifetime scope and reused within that scope.
            builder.RegisterType<SensorDbContextFactory>().As<ISensorDbContextFactory>().InstancePerLifetimeScope();
        }
    }
}
