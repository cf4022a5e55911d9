/*
 * Track marker with a time, image, text and settable print flag, holding a geographic point and a
 * settable screen point, and drawing itself onto a Graphics.
 */
using System;
using System.Drawing;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS.Layers.Track.Markers
{
    public interface ITrackMarkerBase
    {
        DateTime Time { get; }
        Image Image { get; }
        bool Print { get; set; }
        string Text { get; }
        IPoint Location { get; }   // Метр
        Point ScreenLocation { get; set; }   // Пиксел
        void Draw(Graphics g);
    }
}
