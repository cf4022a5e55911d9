using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    /// <summary>
    /// Настроки события превышения скорости
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SpeedTargetOptions : OptionsBase
    {
        /// <summary>
        /// Максимально допустимая скокрость
        /// </summary>
        [JsonProperty(PropertyName = "max_speed")]
        public int MaxSpeed { get;set; } = 90;

        /// <summary>
        /// Used together with ZoneIds; it is only set from the page when zones exist.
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
