/*
 * Bundles a geofence repository and Telegram token provider as one dependency.
 */
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Notifications.Parameters
{
    public interface IMessageParameterAggregateService
    {
        IGeofenceRepository GeofenceRepository { get; }
        ITelegramTokenProvider TelegramTokenProvider { get; }
    }
}
