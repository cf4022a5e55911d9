/*
 * Holds JSON-mapped options for geofence addresses: whether a containing geofence supplies the
 * address, whether its description is appended, and a bracketed address template.
 */
using Newtonsoft.Json;

namespace Dalrilin.GIS.Geocoding
{
    public class GeocodingSettings : IGeocodingSettings
    {
        [JsonProperty("use_geofences")]
        public bool UseGeofencesForAddresses { get; set; } = true;

        [JsonProperty("add_geofence_description")]
        public bool AddGeofenceDescriptionToAddress { get; set; }

        [JsonProperty("address_format")]
        public string AddressFormat { get; set; } = "[street] [house], [city], [state]";
    }
}
