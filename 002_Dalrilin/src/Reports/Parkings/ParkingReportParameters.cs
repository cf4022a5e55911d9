/*
 * Holds the parking report settings: the vehicles, the period, the minimum parking length, the
 * zone filter and whether to show detail.
 */
using System;
using Dalrilin.Domain.Model;


namespace Dalrilin.Reports.Parkings
{
    public class ParkingReportParameters : ParametersBase
    {
        public long[] UnitIds { get; set; }
        public ReportInterval Interval { get; set; }
        /// <summary>
        /// By default, parkings of 6 minutes or less are dropped, because the handler's comparison
        /// is strict.
        /// </summary>
        public TimeSpan Duration { get; set; } = TimeSpan.FromMinutes(6);

        /// <summary>
        /// UIDuration shows Duration as minutes for the wizard. For example, 1.5 stores a Duration
        /// of 90 seconds.
        /// </summary>
        public double UIDuration
        {
            get { return this.Duration.TotalMinutes; }
            set { this.Duration = TimeSpan.FromMinutes(value); }
        }

        public bool InsideZone { get; set; }
        public long[] ZoneIds { get; set; }
        public bool Detailing { get; set; }
        


    }
}
