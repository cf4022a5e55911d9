/*
 * Carries the ship IDs and interval chosen in the wizard.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.GroupOfShips
{
    public class GroupOfShipsReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }
        public ReportInterval Interval { get; set; }
    }
}
