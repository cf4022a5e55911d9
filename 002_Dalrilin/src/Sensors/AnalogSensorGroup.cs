/*
 * Group of analog value providers, with two shared presets: an unassigned placeholder and the
 * external supply voltage group with GroupId -1. The Sensors collection has no JsonProperty, so
 * opt-in serialization leaves it out.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Dalrilin.Sensors
{
    /// <summary>
    /// Группа аналоговых датчиков.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AnalogSensorGroup : SensorGroup
    {
        /// <summary>
        /// Датчики, принадлежащие группе.
        /// </summary>
        public virtual ObservableCollection<IProviderOfAnalogValues> Sensors { get; } =
            new ObservableCollection<IProviderOfAnalogValues>();

        /// <summary>
        /// Every access returns this one shared instance, and its GroupId keeps the int default of
        /// 0.
        /// </summary>
        public static AnalogSensorGroup Dummy { get; } = new AnalogSensorGroup()
        {
            Name = "Не назначена"
        };

        public static AnalogSensorGroup PowerSupply { get; } = new AnalogSensorGroup()
        {
            Name = "Напряжение внешнего питания", GroupId = -1
        };
    }
}
