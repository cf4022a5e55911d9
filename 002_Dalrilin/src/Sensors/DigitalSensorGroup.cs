/*
 * Group of digital sensors, with two shared presets: an unassigned placeholder and the engine
 * group with GroupId 0. DigitalSensors has no JsonProperty, so opt-in serialization leaves it out.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Dalrilin.Sensors
{
    /// <summary>
    /// Группа дискретных датчиков.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DigitalSensorGroup : SensorGroup
    {
        /// <summary>
        /// Датчики, принадлежащие группе.
        /// </summary>
        public virtual ObservableCollection<DigitalSensor> DigitalSensors { get; } =
            new ObservableCollection<DigitalSensor>();

        /// <summary>
        /// Every access returns this one shared instance, and its GroupId also stays at the int
        /// default of 0.
        /// </summary>
        public static DigitalSensorGroup Dummy { get; } = new DigitalSensorGroup()
        {
            Name = "Не назначена"
        };

        public static DigitalSensorGroup Engine { get; } = new DigitalSensorGroup()
        {
            Name = "Двигатель", GroupId = 0
        };
    }
}
