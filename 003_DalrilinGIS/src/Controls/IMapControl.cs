/*
 * Declares the contract a map view offers as a plugin: its layer list, scale limits and current
 * scale, visible envelope, active tool, and conversions between geographic points or line strings
 * and screen points. Navigation members recenter, shift, zoom, or replace the shown area. Two
 * events report mouse-location and scale changes. The view also exposes its WinForms control,
 * settings, an optional web proxy, and an image of the map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using ILineString = NetTopologySuite.Geometries.LineString;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Tools;

namespace Dalrilin.GIS.Controls
{
    public interface IMapControl : IPlugin
    {
        event EventHandler<MouseLocationChangedEventArgs> MouseLocationChanged;
        event EventHandler<ScaleChangedEventArgs> MapScaleChanged;
        List<ILayerBase> Layers { get; }
        int MaxScale { get; set; }
        int MinScale { get; set; }
        Envelope Envelope { get; }
        double MetrePerDot { get; }
        int MapScale { get; set; }
        MapToolBase Tool { get; set; }
        int Width { get; }
        int Height { get; }
        Point GeoToScreen(IPoint point);
        Point[] GeoToScreen(ILineString lineString);
        IPoint ScreenToGeo(Point point);
        void SetMapCenter(IPoint point);
        void ShiftScreen(int dx, int dy);
        void ZoomIn();
        void ZoomIn(Point screenLocation);
        void ZoomOut();
        void ZoomOut(Point screenLocation);
        /// <summary>
        /// The shown area can be set either as a centre with a scale or as an envelope.
        /// </summary>
        void SetNewArea(IPoint center, int scale);
        void SetNewArea(Envelope envelope);
        Control Control { get; }
        MapControlInfo MapInfo { get; }
        IMapSettings Settings { get; }
        SettingsControl SettingsControl { get; }
        IWebProxy Proxy { get; set; }
        void Refresh();
        Image GetBitmap();
    }
}
