/*
 * Data types for a zone-visit report. Visit is one stay of a vehicle in a zone, with its movement
 * time, mileage, top speed and consumption. GroupedData gathers the visits of one vehicle to one
 * zone. GeofencesReportData carries the report period, the flat visit list and the grouped list,
 * and keeps the output file name fixed from construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports.Geofences
{
    /// <summary>
    /// Visits of one vehicle to one zone.
    /// </summary>
    public class GroupedData
    {
        public long ZoneId { get; set; }
        public string ZoneName { get; set; }
        public long EquipmentId { get; set; }
        public string EquipmentModel { get; set; }
        public string EquipmentName { get; set; }

        /// <summary>
        /// Starting with an empty list lets builders add visits without a null check, and lets
        /// ToString count them.
        /// </summary>
        public List<Visit> Visits { get; set; } = new List<Visit>();

        public override string ToString()
        {
            // A zone "A" with model "M", name "N" and three visits prints as "A: M N - 3".
            return $"{ZoneName}: {EquipmentModel} {EquipmentName} - {Visits.Count}";
        }
    }

    public class GeofencesReportData : IReportData
    {
        #region IReportData

        /// <summary>
        /// The file name is fixed by the constructor; the period and both lists are filled in
        /// afterwards.
        /// </summary>
        public string FileName { get; }

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<Visit> Visits { get; set; }

        public List<GroupedData> GroupedData { get; set; }
        #endregion

        public GeofencesReportData(string fileName)
        {
            FileName = fileName;
        }
    }

    public class Visit : VisitBase
    {
        public long EquipmentId { get; set; }

        public string EquipmentModel { get; set; }

        public string EquipmentName { get; set; }

        public TimeSpan MoveTime { get; set; }

        public double Mileage { get; set; }

        public double? MaxSpeed { get; set; }

        public double? Consumed { get; set; }

        /// <summary>
        /// An open visit runs to DepartureNotNull, the period end.
        /// </summary>
        [Browsable(false)]
        public Range<DateTime> Range => new Range<DateTime>(Arrival, DepartureNotNull);
    }
}
