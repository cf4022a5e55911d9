/*
 * Report payload for driver assignments between From and Till: the flat assignment list, its
 * grouping into work schedules, and a fixed output file name.
 */
using System;
using System.Collections.Generic;

namespace Dalrilin.Reports.DriversAssignments
{
    public class DriversAssignmentsReportData : IReportData
    {
        public string FileName => "driver_assignments";
        public DateTime From { get; set; }
        public DateTime Till { get; set; }
        public List<DriverAssignment> Assignments { get; set; }
        public List<WorkSchedule> Schedules { get; set; }
    }
}
