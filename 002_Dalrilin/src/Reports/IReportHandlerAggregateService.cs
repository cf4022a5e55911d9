/*
 * Bundles into one dependency the connection string provider, repositories for equipment,
 * geofences, drivers, trailers, fuel events and user settings, the sensor context factory and the
 * geocoder.
 */
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Reports
{
    public interface IReportHandlerAggregateService
    {
        IConnectionStringProvider ConnectionStringProvider { get; }
        IEquipmentRepository EquipmentRepository { get; }
        IGeofenceRepository GeofenceRepository { get; }
        IDriverRepository DriverRepository { get; }
        ITrailerRepository TrailerRepository { get; }
        IFuelEventsRepository FuelEventsRepository { get; }
        ISensorDbContextFactory DbContextFactory { get; }
        IGeocoder Geocoder { get; }
        IUserSettingsRepository UserSettingsRepository { get; }
    }
}
