/*
 * Holds the geofence report's choices: vehicles, zones, period, detail flag and nullable duration
 * and mileage bounds that the report handler applies as filters.
 */
using System;


namespace Dalrilin.Reports.Geofences
{
    public class GeofencesReportParameters : ParametersBase
    {
        public long[] EquipmentIds { get; set; }

        public long[] ZoneIds { get; set; }

        public ReportInterval Interval { get; set; }

        public bool Detailing { get; set; }

        public TimeSpan? MinDuration { get; set; }

        public TimeSpan? MaxDuration { get; set; }

        public double? MinMileage { get; set; }

        public double? MaxMileage { get; set; }
    }
}
