/*
 * Declares a router that builds a route from a sequence of waypoints; the route exposes its line
 * geometry, an integer distance and a duration.
 */
using System.Collections.Generic;
using IPoint = NetTopologySuite.Geometries.Point;
using ILineString = NetTopologySuite.Geometries.LineString;

namespace Dalrilin.GIS.Routing
{
    public interface IRoute
    {
        ILineString Geometry { get; }

        int Distance { get; }

        System.TimeSpan Duration { get; }
    }

    public interface IRouter
    {
        IRoute GetRoute(IEnumerable<IPoint> waypoints);
    }
}
