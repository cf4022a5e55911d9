/*
 * Carries the selected ship ids and reporting interval read by the group consumption handler.
 */
using Newtonsoft.Json;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.River.GroupConsumption
{
    public class GroupConsumptionReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }
        public ReportInterval Interval { get; set; }
    }
}
