/*
 * Reads the geocoding settings from the user properties on every call and keeps no copy, so it
 * always reflects what the user settings repository holds at that moment.
 */
using Dalrilin.Domain.Repository;
using Dalrilin.GIS.Geocoding;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// The geocoding part of the session user's properties.
    /// </summary>
    public class GeocodingSettingsRepository : IGeocodingSettingsRepository
    {
        private readonly IUserSettingsRepository _userSettingsRepository;

        public GeocodingSettingsRepository(IUserSettingsRepository userSettingsRepository)
        {
            _userSettingsRepository = userSettingsRepository;
        }

        public IGeocodingSettings Get()
        {
            return _userSettingsRepository.Get().GeocodingSettings;
        }
    }
}
