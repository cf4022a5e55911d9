using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    /// <summary>
    /// Настроки события на изменение состояния цифрового датчика
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DigitalSensorOptions : OptionsBase
    {
        /// <summary>
        /// Маска наименования датчика
        /// </summary>
        [JsonProperty(PropertyName = "name_mask")]
        public string NameMask { get; set; }

    }
}
