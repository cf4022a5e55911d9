/*
 * Holds one trip as GetTrips builds it: start, stop, summed mileage and top speed, with Duration
 * derived from the times. GetTrips does not set ShiftDate.
 */
using System;
using System.ComponentModel;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
    public class TripBase
    {
        public DateTime ShiftDate { get; set; }

        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }

        public double Mileage { get; set; }

        public double MaxSpeed { get; set; }

        public TimeSpan Duration
        {
            get { return Stop - Start; }
        }

        /// <summary>
        /// Kept out of report templates by the Browsable processing that ReportRenderer configures.
        /// </summary>
        [Browsable(false)]
        public Range<DateTime> Range
        {
            get { return new Range<DateTime>(Start, Stop); }
        }
    }
}
