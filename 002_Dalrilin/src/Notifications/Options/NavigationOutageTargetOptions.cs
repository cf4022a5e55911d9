using System;
using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    [JsonObject(MemberSerialization.OptIn)]
    public class NavigationOutageTargetOptions : OptionsBase
    {
        /// <summary>
        /// Разрешено слабое ГЛОНАСС покрытие в течении (минут)
        /// </summary>
        [JsonProperty(PropertyName = "max_allowed_time")]
        public double UIMaxAllowedTime
        {
            get => MaxAllowedTime.TotalMinutes;
            set => MaxAllowedTime = TimeSpan.FromMinutes(value);
        }

        /// <summary>
        /// Serialized through UIMaxAllowedTime in minutes; the default is 2.
        /// </summary>
        public TimeSpan MaxAllowedTime { get; set; } = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Список Id геоэон, внутри которых следит за потерей пакетов
        /// </summary>
        [JsonProperty(PropertyName = "zone_ids")]
        public long[] ZoneIds { get; set; }
    }
}
