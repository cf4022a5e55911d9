/*
 * Holds the reefer temperature report's settings: the vehicles, an optional duration range, the
 * period and a detailing flag.
 */
using Dalrilin.Domain.Model;
using System;

namespace Dalrilin.Reports.ReeferTemperature
{
    public class ReeferTemperatureParameters: ParametersBase
    {
        public long[] EquipmentIds { get; set; }
        public TimeSpan? MinDuration { get; set; }
        public TimeSpan? MaxDuration { get; set; }
        public ReportInterval Interval { get; set; }
        public bool Detailing { get; set; }
    }
}
