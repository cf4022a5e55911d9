/*
 * Carries the selected ship ids and the reporting interval for the bunkering report.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.Bunkering
{
    public class BunkeringReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }

        public ReportInterval Interval { get; set; }
    }
}
