/*
 * Holds one parking for a vehicle, from its start to its last known time, along with the idling
 * time, location and address that the parking report adds to it.
 */
using Dalrilin.Domain.Model;
using System;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System.ComponentModel;

namespace Dalrilin.Reports.Parkings
{

    public class Interval: IInterval
    {
        public DateTime Beginning { get; set; }
        public DateTime LastTime { get; set; }
        public DateTime? End { get; set; }
        /// <summary>
        /// If the parking has no end, LastTime holds the report's end, so Duration measures up to
        /// that point.
        /// </summary>
        public TimeSpan Duration => LastTime - Beginning;
        public double Mileage { get; set; }
        public TimeSpan? Idling { get; set; }
        [Browsable(false)]
        public IGeometry Geometry { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Range is rebuilt on every read from Beginning and LastTime, and is used to overlap the
        /// parking with ignition periods.
        /// </summary>
        public Range<DateTime> Range { get => new Range<DateTime>(Beginning, LastTime); }
    }
}
