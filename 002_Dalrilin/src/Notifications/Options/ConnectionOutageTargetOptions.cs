using System;

using Newtonsoft.Json;
namespace Dalrilin.Notifications.Options
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ConnectionOutageTargetOptions : OptionsBase
    {
        /// <summary>
        /// Разрешено потеря связи в течении (минут)
        /// </summary>
        [JsonProperty(PropertyName = "max_allowed_time")]
        public double UIMaxAllowedTime
        {
            get => MaxAllowedTime.TotalMinutes;
            set => MaxAllowedTime = TimeSpan.FromMinutes(value);
        }

        /// <summary>
        /// Not serialized itself; stored through UIMaxAllowedTime in minutes, e.g. 2.5 means 2 min
        /// 30 s.
        /// </summary>
        public TimeSpan MaxAllowedTime { get; set; } = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Список Id геоэон, внутри которых следит за потерей пакетов
        /// </summary>
        [JsonProperty(PropertyName = "zone_ids")]
        public long[] ZoneIds { get; set; }
    }
}
