/*
 * Holds report inputs: selected unit ids, the period and a detailing flag.
 */
namespace Dalrilin.Reports.TrailersAssignments
{
	public class TrailersAssignmentsReportParameters : ParametersBase
	{
		public long[] UnitIds { get; set; }

		public ReportInterval Interval { get; set; }

        public bool Detailing { get; set; }
	}
}
