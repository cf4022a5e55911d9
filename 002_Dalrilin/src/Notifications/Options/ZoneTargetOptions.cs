using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    /// <summary>
    /// Настроки события попадания в зону
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ZoneTargetOptions : OptionsBase
    {
        /// <summary>
        /// true means entry into a zone, false means exit; it also selects the template wording.
        /// </summary>
        [JsonProperty(PropertyName = "inside_zones")]
        public bool InsideZones { get; set; }

        /// <summary>
        /// Список Id геозон, по попаданию в которые генерируется событие
        /// </summary>
        [JsonProperty(PropertyName = "zone_ids")]
        public long[] ZoneIds { get; set; }

    }
}
