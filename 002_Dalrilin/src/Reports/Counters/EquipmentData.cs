/*
 * Report entry for one equipment and its sensors. Operations builds a new list of every sensor's
 * operations each time it is read.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.Counters
{
    public class EquipmentData
    {
        public List<SensorData> Sensors { get; set; } = new List<SensorData>();
        
        public long EquipmentId { get; set; }
        
        public string Name { get; set; }
        
        public string Label { get; set; }

        public List<CounterOperation> Operations => Sensors.SelectMany(s => s.Operations).ToList();
    }
}
