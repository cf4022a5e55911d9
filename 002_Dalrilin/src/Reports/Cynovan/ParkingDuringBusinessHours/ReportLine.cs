/*
 * Holds one output row of the parking report. Beginning, End and Address stay null on days without
 * qualifying stops.
 */
using System;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
    public class ReportLine

    {
        public DateTime Date { get; set; }
        public DateTime? ShiftStart { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public double Mileage { get; set; }
        public DateTime? Beginning { get; set; }
        public DateTime? End { get; set; }
        public string Address { get; set; }
    }
}
