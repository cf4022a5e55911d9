/*
 * Ship ids and interval collected by the daily report wizard.
 */
namespace Dalrilin.Reports.WelriZo.River.PortTenderDailyReport
{
    public class PortTenderDailyReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }

        public ReportInterval Interval { get; set; }
    }
}
