/*
 * Bundles get-only access to the report and icon repositories, the equipment, geofence and driver
 * repositories with their group repositories, a sensor database context factory and a Telegram
 * token provider, so a consumer receives one object in place of ten separate dependencies.
 */
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Reports
{
    public interface IWizardPageAggregateService
    {
        IReportsRepository ReportsRepository { get; }
        IIconRepository IconRepository { get; }
        IEquipmentRepository EquipmentRepository { get; }
        IEquipmentGroupRepository EquipmentGroupRepository { get; }
        IGeofenceRepository GeofenceRepository { get; }
        IGeofenceGroupRepository GeofenceGroupsRepository { get; }
        IDriverRepository DriverRepository { get; }
        IDriverGroupRepository DriverGroupRepository { get; }
        ISensorDbContextFactory DbContextFactory { get; }
        ITelegramTokenProvider TelegramTokenProvider { get; }
    }
}
