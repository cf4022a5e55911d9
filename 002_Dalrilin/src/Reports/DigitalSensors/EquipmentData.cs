/*
 * Groups one vehicle's sensor results. States is rebuilt as a new flattened list on each access.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.DigitalSensors
{
    public class EquipmentData
    {
        public long EquipmentId { get; set; }

        public string Name { get; set; }
        
        public string Label { get; set; }

        public double Mileage { get; set; } = 0;
        
        public List<SensorData> Sensors { get; set; } = new List<SensorData>();
        
        public List<State> States => Sensors.SelectMany(s => s.States).ToList();
    }
}
