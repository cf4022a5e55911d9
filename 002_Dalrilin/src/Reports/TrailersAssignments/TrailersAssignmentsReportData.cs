/*
 * Holds the result of a trailer assignments report: the reporting period, a flat list of
 * individual trailer bindings, and compound entries that each wrap a list of bindings under one
 * set of equipment, driver and trailer fields. CompoundBinding has no stored totals. Its Count,
 * Duration and gap totals are computed from its Bindings list each time they are read, so that
 * list must be assigned before any of them is used.
 */
using Dalrilin.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.TrailersAssignments
{
    public class CompoundBinding
    {
        public long EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public long? DriverId { get; set; }
        public string DriverName { get; set; }
        public long TrailerId { get; set; }
        public string TrailerName { get; set; }

        /// <summary>
        /// Adds up the seconds as a double and then drops the fraction, so 90.7 s + 30.6 s = 121.3
        /// s gives 121 s. Only DurationNotNull is summed, so a null Duration on a binding does not
        /// leave a gap in the total.
        /// </summary>
        public TimeSpan Duration => TimeSpan.FromSeconds((long)Bindings.Sum(b => b.DurationNotNull.TotalSeconds));
        public TimeSpan EquipmentTimeBetween => TimeSpan.FromSeconds((long)Bindings.Sum(b => b.EquipmentTimeBetween.TotalSeconds));
        public TimeSpan TrailerTimeBetween => TimeSpan.FromSeconds((long)Bindings.Sum(b => b.TrailerTimeBetween.TotalSeconds));

        /// <summary>
        /// Reads Bindings directly, so a null list throws here, just as it does in the three totals
        /// above.
        /// </summary>
        public int Count => Bindings.Count;
        public List<TrailerBinding> Bindings { get; set; }
    }

    /// <summary>
    /// One binding row. End and Duration may be null, and each has a non-null twin: EndNotNull and
    /// DurationNotNull. The compound totals use only the non-null twins.
    /// </summary>
    public class TrailerBinding
    {
        public long EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public long? DriverId { get; set; }
        public string DriverName { get; set; }

        public long TrailerId { get; set; }
        public string TrailerName { get; set; }

        public DateTime Begin { get; set; }
        public DateTime? End { get; set; }
        public DateTime EndNotNull { get; set; }
        public TimeSpan? Duration { get; set; }
        public TimeSpan DurationNotNull { get; set; }
        public bool HighlightDuration { get; set; }

        public TimeSpan EquipmentTimeBetween { get; set; }
        public bool HighlightEquipmentTimeBetween { get; set; }

        public TimeSpan TrailerTimeBetween { get; set; }
        public bool HighlightTrailerTimeBetween { get; set; }

        public int BindingCount { get; set; }

        public Range<DateTime> Range { get; set; }
    }

    /// <summary>
    /// FileName is fixed by the constructor and cannot be changed afterwards. The period and both
    /// binding lists are set by the producer.
    /// </summary>
    public class TrailersAssignmentsReportData : IReportData
    {
        public string FileName { get; }

        public DateTime From { get; set; }
        public DateTime Till { get; set; }

        public List<CompoundBinding> CompoundBindings { get; set; }

        public List<TrailerBinding> Bindings { get; set; }

        public TrailersAssignmentsReportData(string fileName)
        {
            FileName = fileName;
        }
    }
}
