/*
 * Gathers the dependencies the UI layer uses behind one interface: units of work for equipment,
 * drivers, trailers and geofences; fuel card group, policy and event repositories, with separate
 * fuel card commands and queries; a sensor database context factory; report and settings
 * repositories; an equipment marker service; geocoding and routing; an event aggregator; and
 * uniqueness checks. Every member is a get-only property, so consumers can read these dependencies
 * but cannot replace them through this interface.
 */
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.EventBus;
using Dalrilin.GIS.Routing;

namespace Dalrilin.UI
{
    public interface IUiAggregateService
    {
        IEquipmentUnitOfWork EquipmentUnitOfWork { get; }
        IDriverUnitOfWork DriverUnitOfWork { get; }
        ITrailerUnitOfWork TrailerUnitOfWork { get; }
        IGeofenceUnitOfWork GeofenceUnitOfWork { get; }
        IFuelCardGroupsRepository FuelCardGroupsRepository { get; }
        IFuelPoliciesRepository FuelPoliciesRepository { get; }
        IFuelCardCommands FuelCardCommands { get; }
        IFuelCardQueries FuelCardQueries { get; }
        IFuelEventsRepository FuelEventsRepository { get; }
        ISensorDbContextFactory DbContextFactory { get; }
        IReportsRepository ReportsRepository { get; }
        IEquipmentMarkerAggregateService EquipmentMarkerAggregateService { get; }
        IGeocoder Geocoder { get; }
        IRouter Router { get; }
        IEventAggregator EventAggregator { get; }
        IACL ACL { get; }
        IUniquenessCheckService UniquenessCheckService { get; }
        ISettingsRepository SettingsRepository { get; }
    }
}
