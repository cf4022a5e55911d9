/*
 * Result for one sensor in the counters report. The count, duration, mileage and counter totals
 * are all computed again from Operations on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.Counters
{
    public class SensorData
    {
        public long SensorId { get; set; }
        
        public string SensorName { get; set; }
        
        public int Count => Operations.Count;

        /// <summary>
        /// This uses a Sum overload from Dalrilin.Extensions, and a null total becomes
        /// TimeSpan.Zero.
        /// </summary>
        public System.TimeSpan Duration => Operations.Sum(state => (System.TimeSpan?)state.Duration) ?? System.TimeSpan.Zero;
        
        public double Mileage => Operations.Sum(state => state.Mileage);
        
        public double Counter => Operations.Sum(state => state.Counter);
        
        public List<CounterOperation> Operations { get; set; } = new List<CounterOperation>();
    }
}
