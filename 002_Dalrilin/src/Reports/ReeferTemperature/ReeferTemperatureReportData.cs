/*
 * Holds the data of a reefer temperature report: for each piece of equipment, its rides with timed
 * temperature samples and its fuel operations, plus the report period. Sample decides whether one
 * reading is out of range. Ride sums the intervals of such samples. EquipmentData sums these over
 * its rides, relates them to total ride time and derives fuel figures from Operations and from
 * values the caller sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.ReeferTemperature
{
    public class EquipmentData
    {
        public long EquipmentId { get; set; }
        public string Name { get; set; }
        public string Registration { get; set; }
        public List<Ride> Rides { get; } = new List<Ride>();
        public int RidesCount => Rides.Count;
        public TimeSpan? RidesDuration { get; set; }
        public TimeSpan? EngineHours { get; set; }
        public List<Operation> Operations { get; } = new List<Operation>();
        public TimeSpan? OutOfRangeDuration => Rides.Sum(ride => ride.OutOfRangeDuration);
        public double? PercentDeviation
        {
            get
            {
                // Share of ride time spent out of range, in percent. For example, 30 out-of-range
                // minutes over rides totalling 120 minutes gives 3000 / 120 = 25. The result is
                // null unless both sums have a value.
                var outOfRange = OutOfRangeDuration?.TotalMinutes * 100;
                var total = Rides.Sum(ride => (TimeSpan?)ride.Duration)?.TotalMinutes;
                return outOfRange.HasValue && total.HasValue ? outOfRange.Value / total.Value : (double?)null;
            }
        }
        public double? TotalFilled => Operations.Where(op => op.Volume > 0).SumEx(op => op.Volume);
        public double? TotalStolen => Operations.Where(op => op.Volume < 0).SumEx(op => op.Volume);
        public double? Consumed { get; set; }
        /// <summary>
        /// Consumption per engine hour, given only when both Consumed and the engine hours exceed
        /// double.Epsilon, which keeps a zero duration out of the divisor. For example, 50 over 10
        /// hours gives 5. A null Consumed makes the comparison false, so the result is null.
        /// </summary>
        public double? FuelFlow => Consumed > double.Epsilon && EngineHours.HasValue && EngineHours.Value.TotalHours > double.Epsilon ?
            (Consumed / EngineHours.Value.TotalHours) : null;
        public double? Registered => Operations.SumEx(op => op.Registered);
        /// <summary>
        /// Missing totals count as zero: filled 200 with no registered value gives 200.
        /// </summary>
        public double? Difference => TotalFilled.GetValueOrDefault() - Registered.GetValueOrDefault();
    }
    public class ReeferTemperatureReportData : IReportData
    {
        public string FileName { get; }
        public DateTime From { get; set; }
        public DateTime Till { get; set; }
        public List<EquipmentData> Equipments { get; set; }
        public ReeferTemperatureReportData(string fileName)
        {
            FileName = fileName;
        }
    }
    public class Ride
    {
        #region Properties
        public DateTime Start { get; set; }
        public DateTime Stop { get; set; }
        public TimeSpan Duration => Stop - Start;
        [System.ComponentModel.Browsable(false)]
        public Range<DateTime> Range { get; set; }
        public TimeSpan? EngineHours { get; set; }
        public List<Sample> Samples { get; } = new List<Sample>();
        /// <summary>
        /// Each out-of-range sample adds its own Interval as seconds, so two flagged samples of 300
        /// seconds give 10 minutes.
        /// </summary>
        public TimeSpan? OutOfRangeDuration => Samples
            .Where(s => s.OutOfRange).Sum(s => (TimeSpan?)TimeSpan.FromSeconds(s.Interval));
        public string InitialLocation { get; set; }
        public string FinalLocation { get; set; }
        #endregion
        public override string ToString()
        {
            return $"{Start} {Stop} {Duration}";
        }
    }
    public class Sample
    {
        #region Fields
        /// <summary>
        /// Allowed gap, in the units of SetPoint and ReturnAir, before a sample counts as out of
        /// range.
        /// </summary>
        private const int Tolerance = 3;
        #endregion
        #region Constructors
        public Sample(int interval)
        {
            Interval = interval;
        }
        #endregion
        #region Properties
        [System.ComponentModel.Browsable(false)]
        public int Interval { get; }
        public DateTime Time { get; set; }
        public bool Door { get; set; }
        public double SetPoint { get; set; }
        public double ReturnAir { get; set; }
        public double? S1 { get; set; }
        public double? S2 { get; set; }
        /// <summary>
        /// The test is strictly greater than the tolerance: set point -18 with return air -15 is in
        /// range, and with -14 it is out of range.
        /// </summary>
        public bool OutOfRange => Math.Abs(SetPoint - ReturnAir) > Tolerance;
        #endregion
        public override string ToString()
        {
            return $"{Time:g} {Door} {SetPoint} {ReturnAir} {S1} {S2}";
        }
    }
}
