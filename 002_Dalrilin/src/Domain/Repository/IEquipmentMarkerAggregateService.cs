/*
 * Bundles the icon repository and user settings repository as one dependency.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IEquipmentMarkerAggregateService
    {
        IIconRepository IconRepository { get; }
        IUserSettingsRepository UserSettings { get; }
    }
}
