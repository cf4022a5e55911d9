/*
 * Holds the parking report's inputs. A null MinDuration means no stop-length filter.
 */
using System;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
    public class ParkingDuringBusinessHoursReportParameters: ParametersBase
    {
        public long[] EquipmentIds { get; set; }

        public ReportInterval Interval { get; set; }

        public TimeSpan? MinDuration { get; set; }
    }
}
