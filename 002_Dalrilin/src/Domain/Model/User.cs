/*
 * JSON shapes for a user and the user's stored preferences: equipment icon settings, visible
 * geofence ids, custom colors, geocoding settings and per-grid column layouts. Nested objects
 * start as non-null instances with defaults, and a JSON document that omits a field leaves its
 * default in place.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dalrilin.GIS.Geocoding;

namespace Dalrilin.Domain.Model
{
    public class User
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("host_mask")]
        public string HostMask { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("firstname")]
        public string Firstname { get; set; }

        [JsonProperty("patronymic")]
        public string Patronymic { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// The three capability flags are false when JSON omits them.
        /// </summary>
        [JsonProperty("can_create_items")]
        public bool CanCreateItems { get; set; }

        [JsonProperty("can_change_password")]
        public bool CanChangePassword { get; set; }

        [JsonProperty("can_change_settings")]
        public bool CanChangeSettings { get; set; }

        [JsonProperty("properties")]
        public UserProperties Properties { get; set; } = new UserProperties();
    }

    /// <summary>
    /// VisibleGeofences has no setter, so JSON fills the existing set and duplicate ids collapse
    /// into one entry; CustomGeofenceColors stays null when absent.
    /// </summary>
    public class UserProperties
    {
        /// <summary>
        /// Qurilmani ko'rsatish turlari
        /// </summary>
        [JsonProperty("equipment_visualization")]
        public EquipmentVisualization EquipmentVisualization { get; set; } = new EquipmentVisualization();

        /// <summary>
        /// To'rda ko'rinadigan geollar ID si
        /// </summary>
        [JsonProperty("visible_geofences")]
        public HashSet<long> VisibleGeofences { get; } = new HashSet<long>();

        /// <summary>
        /// Foydalanuvchi geofence ranglari tartibi
        /// </summary>
        [JsonProperty("custom_geofence_colors")]
        public List<int> CustomGeofenceColors { get; set; }

        [JsonProperty("geocoding")]
        public GeocodingSettings GeocodingSettings { get; set; } = new GeocodingSettings();

        /// <summary>
        /// Holds UI layout: grids keyed by name, each holding column settings keyed by column name.
        /// </summary>
        [JsonProperty("ui")]
        public UiSettings Ui { get; set; } = new UiSettings();
    }

    /// <summary>
    /// When JSON omits a field, state icons stay on, inactive blur stays off, and the three icon
    /// names below apply; CustomEquipmentColors stays null.
    /// </summary>
    public class EquipmentVisualization
    {
        [JsonProperty("use_state_icons")]
        public bool UseStateIcons { get; set; } = true;
    
        [JsonProperty("blur_inactive")]
        public bool BlurInactive { get; set; }

        [JsonProperty("moving_icon")]
        public string MovingIcon { get; set; } = "arrow-vehicle";

        [JsonProperty("parking_icon")]
        public string ParkingIcon { get; set; } = "parking";

        [JsonProperty("inactive_icon")]
        public string InactiveIcon { get; set; } = "gear";

        /// <summary>
        /// Qurilmalarni standart ranglari
        /// </summary>
        [JsonProperty("custom_equipment_colors")]
        public List<int> CustomEquipmentColors { get; set; }
    }

    /// <summary>
    /// Layout of one grid column; a column missing from JSON gets index 0, width 0 and Visible
    /// false.
    /// </summary>
    public sealed class GridColumnSettings
    {
        [JsonProperty("display_index")]
        public int DisplayIndex { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }
    }

    public sealed class GridSettings
    {
        /// <summary>
        /// Keys compare ordinally, so names that differ only in case are separate entries, and grid
        /// names in UiSettings follow the same rule.
        /// </summary>
        [JsonProperty("columns")]
        public Dictionary<string, GridColumnSettings> Columns { get; set; } = new Dictionary<string, GridColumnSettings>(StringComparer.Ordinal);
    }

    public sealed class UiSettings
    {
        [JsonProperty("grids")]
        public Dictionary<string, GridSettings> Grids { get; set; } = new Dictionary<string, GridSettings>(StringComparer.Ordinal);
    }
}
