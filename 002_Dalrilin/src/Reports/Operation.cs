/*
 * Describes one tank-volume interval with its measured and registered amounts. GetOperationsList
 * fills the sensor fields and the location keys, FillTransactions adds registered amounts and
 * addresses, and Difference and Error compare the measured and registered amounts.
 */
using System;
using System.ComponentModel;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
    public class Operation
    {
        public double? TankVolume { get; set; }
        public DateTime Beginning { get; set; }
        public DateTime End { get; set; }
        [Browsable(false)]
        public Range<DateTime> Range => new Range<DateTime>(Beginning, End);
        public double? InitialVolume { get; set; }
        public double? FinalVolume { get; set; }
        public double? Volume { get; set; }
        public double? Registered { get; set; }
        /// <summary>
        /// A missing value counts as zero, so Volume 50 with no Registered gives a Difference of
        /// 50.
        /// </summary>
        public double? Difference => Volume.GetValueOrDefault() - Registered.GetValueOrDefault();
        /// <summary>
        /// Gives the difference as a percentage of tank size: Volume 50, Registered 40 and
        /// TankVolume 200 give 5. It is null when Volume is negative, when Registered is missing or
        /// when TankVolume is null.
        /// </summary>
        public double? Error
        {
            get
            {
				if (Volume < 0) return null;

                if (Registered == null) return null;

                return (Difference * 100) / TankVolume;
            }
        }
		public string Address { get; set; }

		[Browsable(false)]
		internal long? LocationId { get; set; }

		[Browsable(false)]
		internal DateTime? LocationTime { get; set; }
	}
}
