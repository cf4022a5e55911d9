/*
 * Holds a named set of sensor groups and sensors for Newtonsoft.Json to save and load.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Profile
    {
        /// <summary>
        /// Without JsonProperty under opt-in serialization, FileName is never written or read.
        /// </summary>
        public string FileName { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public IList<SensorGroup> SensorGroups { get; set; }

        [JsonProperty]
        public IList<SensorBase> Sensors { get; set; }
    }
}
