/*
 * Holds the model for the rides report. Each Ride carries one trip's times, mileage and fuel
 * figures. GroupedData collects one equipment item's rides and fuel operations and derives its
 * totals and averages each time they are read. RidesReportData holds the report period and the
 * list of groups. Nothing is cached, so every derived value follows later changes to the Rides or
 * Operations lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.Rides
{
    public class GroupedData
    {
        public int Quantity => Rides.Count;
        public long EquipmentId { get; set; }
        public string EquipmentModel { get; set; }
        public string EquipmentName { get; set; }
        /// <summary>
        /// Totals are summed from Rides on each access, and AvgSpeed and AvgConsumption below sum
        /// them again each time they are read.
        /// </summary>
        public double Mileage => Rides.Sum(dd => dd.Mileage);
        public TimeSpan MoveTime => TimeSpan.FromSeconds(Rides.Sum(dd => dd.MoveTime.TotalSeconds));
        public TimeSpan Parkings => TimeSpan.FromSeconds(Rides.Sum(dd => dd.Parkings.TotalSeconds));
        public TimeSpan Duration => TimeSpan.FromSeconds(Rides.Sum(dd => dd.Duration.TotalSeconds));
        /// <summary>
        /// Speed is given only when mileage is over 1000 and move time is nonzero. The 3.6 factor
        /// turns metres per second into kilometres per hour, so 36000 over 1800 s gives 72.
        /// </summary>
        public double? AvgSpeed => Mileage > 1000 && MoveTime.TotalSeconds > double.Epsilon
            ? Mileage * 3.6 / MoveTime.TotalSeconds
            : (double?) null;

        /// <summary>
        /// On an empty Rides list, the nullable Max returns null instead of throwing.
        /// </summary>
        public double? MaxSpeed => Rides.Max(dd => dd.MaxSpeed);

        public List<Ride> Rides { get; set; } = new List<Ride>();
        public List<Operation> Operations { get; } = new List<Operation>();

        public double? Consumed => Rides.SumEx(dd => dd.Consumed);

        public double? ConsumedInMotion => Rides.SumEx(dd => dd.ConsumedInMotion);

        public double? ConsumedInIdle => Rides.SumEx(dd => dd.ConsumedInIdle);

        public double? NormalConsumption => Rides.SumEx(dd => dd.NormalConsumption);

        public double? Filled => Rides.SumEx(dd => dd.Filled);

        public double? Stolen => Rides.SumEx(dd => dd.Stolen);

        public TimeSpan? EngineHours => Rides.Sum(dd => dd.EngineHours);

        public TimeSpan? Idling => Rides.Sum(dd => dd.Idling);

        /// <summary>
        /// Consumption per 100 km, with mileage in metres: 20 consumed in motion over 200000 gives
        /// 20 * 100000 / 200000 = 10. The result is null when mileage is 1000 or less or there is
        /// no fuel used in motion.
        /// </summary>
        public double? AvgConsumption => ConsumedInMotion > double.Epsilon && Mileage > 1000
            ? (ConsumedInMotion * 100 * 1000) / Mileage
            : null;

        /// <summary>
        /// Idle fuel per hour of idling: 3 over 1.5 hours gives 2. The result is null when either
        /// value is missing or zero.
        /// </summary>
        public double? FuelFlow => ConsumedInIdle > double.Epsilon && Idling != null && Idling.Value.TotalHours > double.Epsilon
            ? ConsumedInIdle / Idling.Value.TotalHours
            : null;

        /// <summary>
        /// Only operations with a positive Volume count as fills, while Registered below sums every
        /// operation.
        /// </summary>
        public double? TotalFilled => Operations.Where(op => op.Volume > 0).SumEx(op => op.Volume);

        public double? Registered => Operations.SumEx(op => op.Registered);

        /// <summary>
        /// Missing totals count as zero, so with no operations the difference is 0, not null.
        /// </summary>
        public double? Difference => (TotalFilled ?? 0) - (Registered ?? 0);

        public override string ToString()
        {
            return $"{EquipmentModel} {EquipmentName} - {Rides.Count}";
        }
    }
    public class Ride
    {
        /// <summary>
        /// Each instance gets a fresh identifier when it is built, so two rides with identical data
        /// still differ by Id.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        public long EquipmentId { get; set; }

        public string EquipmentModel { get; set; }

        public string EquipmentName { get; set; }

        /// <summary>
        /// Hidden from components that honour BrowsableAttribute, such as property grids. The name
        /// field next to it is the one that shows.
        /// </summary>
        [Browsable(false)]
        public long StartingPointId { get; set; }

        public string StartingPoint { get; set; }

        [Browsable(false)]
        public long TerminalPointId { get; set; }

        public string TerminalPoint { get; set; }

        public DateTime Departure { get; set; }

        public DateTime Arrival { get; set; }

        public TimeSpan Duration => Arrival - Departure;

        [Browsable(false)]
        public Range<DateTime> Range => new Range<DateTime>(Departure, Arrival);

        public double Mileage { get; set; }

        public TimeSpan Parkings => Duration - MoveTime;

        public TimeSpan MoveTime { get; set; } = TimeSpan.Zero;

        public double? AvgSpeed => Mileage > 1000 && MoveTime.TotalSeconds > double.Epsilon
            ? Mileage * 3.6 / MoveTime.TotalSeconds
            : (double?) null;

        public double? MaxSpeed { get; set; }

        public double? InitialVolume { get; set; }

        public double? FinalVolume { get; set; }

        public double? Consumed { get; set; }

        public double? ConsumedInMotion { get; set; }

        /// <summary>
        /// The part of Consumed not used in motion, clamped at zero: Consumed 10 with
        /// ConsumedInMotion 12 gives 0. A missing ConsumedInMotion counts as 0, and the result is
        /// null only when Consumed is missing.
        /// </summary>
        public double? ConsumedInIdle => Consumed.HasValue
            ? Math.Max(Consumed.Value - (ConsumedInMotion ?? 0), 0)
            : (double?) null;

        public double? NormalConsumption { get; set; }

        public double? Filled { get; set; }

        public double? Stolen { get; set; }

        public TimeSpan? EngineHours { get; set; }

        public TimeSpan? Idling { get; set; }

        public double? AvgConsumption => ConsumedInMotion > double.Epsilon && Mileage > 1000
            ? (ConsumedInMotion * 100 * 1000) / Mileage
            : null;

        public double? FuelFlow => ConsumedInIdle > double.Epsilon && Idling != null && Idling.Value.TotalHours > double.Epsilon
            ? ConsumedInIdle / Idling.Value.TotalHours
            : null;

        public List<Visit> Visits { get; set; } = new List<Visit>();

        [Browsable(false)]
        public List<TripBase> Trips { get; } = new List<TripBase>();

        public override string ToString()
        {
            return $"{Departure} {StartingPoint} - {TerminalPoint} {Arrival}";
        }
    }

    public class RidesReportData: IReportData
    {
        #region IReportData

        public string FileName { get; }

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<GroupedData> Equipments { get; set; }
        #endregion

        /// <summary>
        /// The file name is fixed at construction, while the period and groups are filled in later
        /// through setters.
        /// </summary>
        public RidesReportData(string fileName)
        {
            FileName = fileName;
        }
    }

    public class Visit: VisitBase
    {
        public double Mileage { get; set; }
    }
}
