/*
 * Shows a geofence circle on the map and lets the user move it or resize it with the mouse. The
 * circle's centre is stored in geographic coordinates and its radius in Geofence.Wide, which is a
 * ground distance. Every screen step converts between the two through the map control.
 * RadiusInPixels does this by measuring how much ground a fixed run of pixels covers. MouseDown
 * picks the action, MouseMove applies it and MouseUp returns the shape to Focused. MouseMove
 * records _lastMouseLocation, which is the basis for drag offsets and for placing the rim handle
 * in DrawGeometry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.Shapes
{
    public class Circle : ShapeBase
    {
        private const int DefaultRadiusInPixels = 50;

        /// <summary>
        /// Buffers the centre's screen point by the pixel radius, giving a polygon in screen
        /// coordinates. The base HitTest tests clicks against this polygon.
        /// </summary>
        protected override IPolygon ScreenPolygon
        {
            get
            {
                var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
                var radius = RadiusInPixels;
                var circle = new NetTopologySuite.Geometries.Point(point.X, point.Y).Buffer(radius);
                return (IPolygon)circle;
            }
        }
        /// <summary>
        /// Measures the ground distance covered by MaxWide pixels to the right of the centre, then
        /// scales Wide by that ratio. For example, if 1000 pixels span 2000 ground units, a Wide of
        /// 100 gives a radius of 50 pixels. The result depends on the current zoom, so it is
        /// recomputed on every use.
        /// </summary>
        private int RadiusInPixels
        {
            get
            {
                var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
                point.Offset(MaxWide, 0);
                var wide = Distance(Geofence.Geometry.Centroid, _map.ScreenToGeo(point));
                return (int)(Geofence.Wide.Value * MaxWide / wide);
            }
        }

        /// <summary>
        /// Creates a new shape at the clicked screen point. Its ground radius is the map's
        /// MetrePerDot times 50, clamped to MinWide..MaxWide. For example, 2 × 50 = 100 is kept as
        /// is, while 0.2 × 50 = 10 is raised to 25. The base sets DataState to New, and this
        /// constructor sets VisualState itself.
        /// </summary>
        public Circle(IMapControl map, Cursor cursorDefault, Point center) : base(map, cursorDefault)
        {
            var scaledRadiusInPixels = (int)(_map.MetrePerDot * DefaultRadiusInPixels);
            Geofence = new Geofence
            {
                Type = GeofenceType.Circle,
                Geometry = map.ScreenToGeo(center),
                Wide = scaledRadiusInPixels > MinWide ? Math.Min(scaledRadiusInPixels, MaxWide) : MinWide
            };
            VisualState = ShapeVisualStates.Common;
        }
        public Circle(IMapControl map, Cursor cursorDefault, Geofence geofence) : base(map, cursorDefault, geofence) { }

        /// <summary>
        /// Returns true when the press is taken by this shape.
        /// </summary>
        public override bool MouseDown(MouseEventArgs e)
        {
            var center = _map.GeoToScreen(Geofence.Geometry.Centroid);
            var radius = RadiusInPixels;

            switch (VisualState)
            {
                // An unselected circle only reacts to a press inside it, which starts a move.
                case ShapeVisualStates.Common:
                    if (Length(center, e.Location) <= radius)
                    {
                        VisualState = ShapeVisualStates.Move;
                        return true;
                    }
                    break;

                case ShapeVisualStates.Focused:
                    // The rim test comes before the inside test. A press within NodeRadius pixels
                    // of the edge, on either side, therefore resizes rather than moves. A press
                    // outside both deselects the shape and returns false.
                    if (Math.Abs(Length(center, e.Location) - radius) <= NodeRadius)
                    {
                        VisualState = ShapeVisualStates.SelectedScaling;
                        _map.Control.Cursor = _cursorMovePointDrag;
                        return true;
                    }
                    if (Length(center, e.Location) <= radius)
                    {
                        VisualState = ShapeVisualStates.Move;
                        return true;
                    }
                    VisualState = ShapeVisualStates.Common;
                    break;
            }
            return false;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            switch (VisualState)
            {
                case ShapeVisualStates.Move:
                    // The offset is relative to the previous mouse position, which is refreshed at
                    // the end of every call.
                    Shift(e.X - _lastMouseLocation.X, e.Y - _lastMouseLocation.Y);
                    break;

                case ShapeVisualStates.SelectedScaling:
                    {
                        // The new Wide is the ground distance from the centre to the cursor,
                        // clamped to MinWide..MaxWide.
                        var wide = (int)Distance(Geofence.Geometry.Centroid, _map.ScreenToGeo(e.Location));
                        if (wide < MinWide)
                        {
                            Geofence.Wide = MinWide;
                        }
                        else if (wide > MaxWide)
                        {
                            Geofence.Wide = MaxWide;
                        }
                        else
                        {
                            Geofence.Wide = (int)wide;
                        }
                        break;
                    }
                case ShapeVisualStates.Focused:
                    // Hovering near the rim shows the move-point cursor, to signal that a drag
                    // will resize the circle.
                    var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
                    _map.Control.Cursor = Math.Abs(Length(point, e.Location) - RadiusInPixels) <= NodeRadius ? _cursorMovePoint : _cursorDefault;
                    break;
            }

            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            switch (VisualState)
            {
                case ShapeVisualStates.Move:
                case ShapeVisualStates.SelectedScaling:
                    VisualState = ShapeVisualStates.Focused;
                    break;
            }

            // Any press and release while the shape is selected marks an Unchanged shape as
            // Modified, even with no drag. A New shape stays New.
            if (VisualState == ShapeVisualStates.Focused && DataState == ShapeDataStates.Unchanged)
                DataState = ShapeDataStates.Modified;
        }

        /// <summary>
        /// The move is done in pixel space: the centre goes to the screen, is offset, and comes
        /// back to geographic coordinates.
        /// </summary>
        protected override void Shift(int dx, int dy)
        {
            var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
            point.Offset(dx, dy);
            Geofence.Geometry = _map.ScreenToGeo(point);
        }

        public override void DrawGeometry(Graphics g)
        {
            var r = RadiusInPixels;
            // Circles of 5 pixels or less are not drawn, and their label is turned off.
            if (r > 5)
            {
                var center = _map.GeoToScreen(Geofence.Geometry.Centroid);
                using (var path = new GraphicsPath())
                {
                    path.AddArc(center.X - r, center.Y - r, r * 2, r * 2, 0, 360);
                    var color = Geofence.Color ?? ShapeBase.DefaultColor;
                    using (var brush = new SolidBrush(color))
                    using (var pen = new Pen(ChangeColorBrightness(color, BorderColorCorrectionFactor)))
                    {
                        // The outline is a darker shade of the fill colour. The fill is drawn
                        // after it and, being translucent by default, tints the outline.
                        g.DrawPath(pen, path);
                        g.FillPath(brush, path);
                    }

                    (_drawLabel, _labelLocation) = CalculateLabelLocation(g);

                    // Label placement is refreshed on each draw, so DrawLabel must be called after
                    // this method.
                    switch (VisualState)
                    {
                        case ShapeVisualStates.Move:
                        case ShapeVisualStates.SelectedScaling:
                        case ShapeVisualStates.Focused:
                            DrawSelection(g, path);

                            // When the last mouse position is on the rim, a red handle is drawn at
                            // the rim point nearest to the cursor.
                            if (Math.Abs(Length(center, _lastMouseLocation) - r) <= NodeRadius)
                            {
                                var scalePoint = NearestCirclePoint(center, r, _lastMouseLocation);
                                using (var brushScalePoint = new SolidBrush(Color.Red))
                                using (var penScalePoint = new Pen(Color.Black))
                                {
                                    g.FillEllipse(brushScalePoint, scalePoint.X - NodeRadius, scalePoint.Y - NodeRadius, NodeRadius * 2, NodeRadius * 2);
                                    g.DrawArc(penScalePoint, scalePoint.X - NodeRadius, scalePoint.Y - NodeRadius, NodeRadius * 2, NodeRadius * 2, 0, 360);
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                _drawLabel = false;
            }
        }
    }
}
