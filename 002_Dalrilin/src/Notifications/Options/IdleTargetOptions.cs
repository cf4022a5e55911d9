using System;

using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    [JsonObject(MemberSerialization.OptIn)]
    public class IdleTargetOptions : OptionsBase
    {
        /// <summary>
        /// Разрешено стоять в течении (минут)
        /// </summary>
        [JsonProperty(PropertyName = "max_allowed_time")]
        public double UIMaxAllowedTime
        {
            get => MaxAllowedTime.TotalMinutes;
            set => MaxAllowedTime = TimeSpan.FromMinutes(value);
        }

        /// <summary>
        /// Serialized through UIMaxAllowedTime in minutes; the default is 10.
        /// </summary>
        public TimeSpan MaxAllowedTime { get; set; } = TimeSpan.FromMinutes(10);

        [JsonProperty(PropertyName = "inside_zones")]
        public bool InsideZones { get; set; }

        /// <summary>
        /// Список Id геозон, внутри которых производится проверка простоя
        /// </summary>
        [JsonProperty(PropertyName = "zone_ids")]
        public long[] ZoneIds { get; set; }
    }
}
