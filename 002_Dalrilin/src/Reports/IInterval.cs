/*
 * A span with a read-only duration and settable mileage and geometry.
 */
using System;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Dalrilin.Reports
{
    public interface IInterval
    {
        TimeSpan Duration { get; }
        double Mileage { get; set; }
        IGeometry Geometry { get; set; }
    }
}
