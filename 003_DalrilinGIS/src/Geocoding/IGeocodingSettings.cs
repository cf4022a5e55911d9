/*
 * Declares geocoding address options (geofence use, appending the geofence description, a format
 * string) and a repository whose Get returns them.
 */
namespace Dalrilin.GIS.Geocoding
{
    public interface IGeocodingSettings
    {
        bool UseGeofencesForAddresses { get; set; }
        bool AddGeofenceDescriptionToAddress { get; set; }
        string AddressFormat { get; set; }
    }

    public interface IGeocodingSettingsRepository
    {
        IGeocodingSettings Get();
    }
}
