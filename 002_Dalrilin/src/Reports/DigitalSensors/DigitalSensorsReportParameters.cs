/*
 * Inputs of the digital sensors report: the equipments, the period, optional duration bounds, a
 * detailing switch, and a wildcard name mask that matches all names by default.
 */
using System;

namespace Dalrilin.Reports.DigitalSensors
{
    public class DigitalSensorsReportParameters : ParametersBase
    {
        public long[] EquipmentIds { get; set; }
        public ReportInterval Interval { get; set; }
        public TimeSpan? MinDuration { get; set; }
        public TimeSpan? MaxDuration { get; set; }
        public bool Detailing { get; set; }
        public string NameMask { get; set; } = "*";
    }
}
