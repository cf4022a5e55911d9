/*
 * Bundles what each notification handler is constructed with: equipment and geofence repositories,
 * the sensor context factory, the Telegram token provider, message parameter services and an
 * AutoMapper mapper.
 */
using AutoMapper;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Notifications.Parameters;

namespace Dalrilin.Notifications.Handlers
{
    public interface INotificationHandlerAggregateService
    {
        IEquipmentRepository EquipmentRepository { get; }
        ISensorDbContextFactory DbContextFactory { get; }
        IGeofenceRepository GeofenceRepository { get; }
        ITelegramTokenProvider TelegramTokenProvider { get; }
        IMessageParameterAggregateService MessageParameterAggregateService { get; }
        IMapper Mapper { get; }
    }
}
