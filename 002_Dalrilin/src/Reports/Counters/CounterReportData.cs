/*
 * Result of the counters report: the requested period and one entry per equipment that had at
 * least one matching counter sensor.
 */
using System.Collections.Generic;

namespace Dalrilin.Reports.Counters
{
    public class CounterReportData : IReportData
    {
        public string FileName
        {
            get { return "counters"; }
        }
        
        public System.DateTime From { get; set; }
        
        public System.DateTime Till { get; set; }
        
        public List<EquipmentData> Equipments { get; set; }
    }
}
