/*
 * Event data raised by the maps: the mouse position as a map point, and a new map scale carried as
 * Zoom.
 */
using System;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS.Controls
{
    public class MouseLocationChangedEventArgs : EventArgs
    {
        public MouseLocationChangedEventArgs(IPoint location)
        {
            Location = location;
        }

        public IPoint Location { get; }
    }

    /// <summary>
    /// MapControlManager passes the same instance on from the active map through its own
    /// MapScaleChanged.
    /// </summary>
    public class ScaleChangedEventArgs : EventArgs
    {
        public ScaleChangedEventArgs(long zoom)
        {
            Zoom = zoom;
        }

        public long Zoom { get; }
    }
}
