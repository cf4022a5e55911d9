/*
 * Inputs of the counters report: the equipments, the period, and a wildcard name mask that matches
 * all names by default.
 */
namespace Dalrilin.Reports.Counters
{
    public class CounterReportParameters : ParametersBase
    {
        public long[] EquipmentIds { get; set; }
        public ReportInterval Interval { get; set; }
        public string NameMask { get; set; } = "*";
    }
}
