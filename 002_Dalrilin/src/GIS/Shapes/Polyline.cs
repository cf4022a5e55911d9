/*
 * Edits a line geofence on a map through mouse events, and every handler switches on VisualState.
 * Vertices are kept in geographic coordinates in _vertexes and turned into screen points on each
 * draw and hit test, so the line follows pans and zooms. Moves and drags work in pixels and
 * convert back. The first constructor starts in CreatePolyline, where each MouseUp appends a
 * vertex until End stores the line. After that, MouseDown picks a vertex, an edge or the body,
 * MouseMove drags it, and MouseUp returns to Selected and writes the vertices into
 * Geofence.Geometry. _lastMouseLocation is set at the end of every MouseMove and is shared by
 * shifting, the rubber-band segment and the highlights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using ILineString = NetTopologySuite.Geometries.LineString;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.GIS.Controls;
using Point = System.Drawing.Point;

namespace Dalrilin.GIS.Shapes
{
    /// <summary>
    /// Line geofence: an open list of vertices in geographic coordinates drawn as a band Wide
    /// metres across. It is created click by click, then can be moved, and its vertices dragged,
    /// inserted on an edge or removed with a right click.
    /// </summary>
    public class Polyline : ShapeBase
    {
        /// <summary>
        /// Band width in metres given to a new line, and used for drawing when a loaded geofence
        /// has no Wide.
        /// </summary>
        private const int DefaultWide = 50;

        private readonly List<IPoint> _vertexes = new List<IPoint>();
        /// <summary>
        /// Index into _vertexes of the vertex being dragged; only meaningful while VisualState is
        /// NodeMotion.
        /// </summary>
        private int _indexOfTheActiveVertex;

        public Polyline(IMapControl map, Cursor cursorDefault, Point firstVertex) : base(map, cursorDefault)
        {
            // The press point becomes the first vertex, and _lastMouseLocation starts on it, so
            // the rubber-band segment has zero length and nothing is drawn until the mouse moves.
            _vertexes.Add(_map.ScreenToGeo(firstVertex));
            _lastMouseLocation = firstVertex;
            Geofence = new Geofence
            {
                Type = GeofenceType.Line,
                Wide = DefaultWide
            };
            VisualState = ShapeVisualStates.CreatePolyline;
        }

        public Polyline(IMapControl map, Cursor cursorDefault, Geofence geofence) : base(map, cursorDefault, geofence)
        {
            // The geofence geometry must be a LineString, because the cast fails otherwise; its
            // coordinates become the editable vertex list.
            _vertexes.AddRange(((ILineString) geofence.Geometry).Coordinates.Select(c => new IPoint(c)));
        }

        /// <summary>
        /// Ширина линии в пикселях, не меньше одного
        /// </summary>
        private float WidthInPixels => Math.Max((float) ((Geofence.Wide ?? DefaultWide) / _map.MetrePerDot), 1);

        /// <summary>
        /// The screen line buffered by half its drawn width, but never thinner than the vertex
        /// markers, so a thin line can still be grabbed.
        /// </summary>
        protected override IPolygon ScreenPolygon
        {
            get
            {
                var line = new LineString(_vertexes.Select(p => _map.GeoToScreen(p)).Select(p => new Coordinate(p.X, p.Y)).ToArray());
                // With Wide 50 m at 2 m per pixel the band is 25 px wide and the buffer 12.5 px.
                // At 100 m per pixel the width clamps to 1 px and the buffer falls back to
                // NodeRadius.
                return (IPolygon) line.Buffer(Math.Max(WidthInPixels / 2, NodeRadius));
            }
        }

        public override bool MouseDown(MouseEventArgs e)
        {
            // Returns true only when the press starts a move or a vertex drag; removals, other
            // buttons and misses return false.
            switch (VisualState)
            {
                case ShapeVisualStates.Inactive:
                    // A left press on an inactive line starts moving it at once, and the following
                    // MouseUp turns it Selected.
                    if (e.Button == MouseButtons.Left && HitTest(e))
                    {
                        VisualState = ShapeVisualStates.Move;
                        return true;
                    }
                    break;

                case ShapeVisualStates.Selected:
                    // Vertices are tested from last to first, so the one drawn on top is hit.
                    for (var i = _vertexes.Count - 1; i >= 0; i--)
                    {
                        if (Length(_map.GeoToScreen(_vertexes[i]), e.Location) > NodeRadius)
                            continue;
                        // A right click removes a vertex, but never below two.
                        if (e.Button == MouseButtons.Right && _vertexes.Count > 2)
                        {
                            _vertexes.RemoveAt(i);
                            return false;
                        }
                        // With only two vertices left, a right click on one reaches this line and
                        // is ignored.
                        if (e.Button != MouseButtons.Left)
                            return false;
                        _indexOfTheActiveVertex = i;
                        VisualState = ShapeVisualStates.NodeMotion;
                        _map.Control.Cursor = _cursorMovePointDrag;
                        return true;
                    }

                    if (e.Button != MouseButtons.Left)
                        break;

                    // Vertices are tested before edges, so a press near a vertex drags it instead
                    // of inserting a new one.
                    var edge = FindInsertPoint(e.Location, out var point);
                    if (edge >= 0)
                    {
                        // The new vertex goes between the edge's ends and is dragged at once; on
                        // edge 0, for example, it becomes index 1.
                        _vertexes.Insert(edge + 1, _map.ScreenToGeo(point));
                        _indexOfTheActiveVertex = edge + 1;
                        VisualState = ShapeVisualStates.NodeMotion;
                        _map.Control.Cursor = _cursorMovePointDrag;
                        return true;
                    }

                    if (HitTest(e))
                    {
                        VisualState = ShapeVisualStates.Move;
                        return true;
                    }

                    // A left press that misses the vertices, the insert points and the band
                    // deselects the line.
                    VisualState = ShapeVisualStates.Inactive;
                    break;
            }
            return false;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            switch (VisualState)
            {
                case ShapeVisualStates.NodeMotion:
                    // The dragged vertex is set to the cursor position itself, so no delta is
                    // needed.
                    _vertexes[_indexOfTheActiveVertex] = _map.ScreenToGeo(e.Location);
                    break;

                case ShapeVisualStates.Move:
                    // Move shifts by the pixel distance since the previous event, which is why
                    // _lastMouseLocation is updated below on every call.
                    Shift(e.X - _lastMouseLocation.X, e.Y - _lastMouseLocation.Y);
                    break;

                case ShapeVisualStates.Selected:
                    if (e.Button == MouseButtons.None)
                    {
                        // With no button held, the cursor shows what a press would do, in the
                        // order MouseDown tests: vertex first, then edge insert point.
                        if (_vertexes.Any(p => Length(_map.GeoToScreen(p), e.Location) <= NodeRadius))
                            _map.Control.Cursor = _cursorMovePoint;
                        else if (FindInsertPoint(e.Location, out _) >= 0)
                            _map.Control.Cursor = _cursorInsertPoint;
                        else
                            _map.Control.Cursor = _cursorDefault;
                    }
                    break;
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            switch (VisualState)
            {
                case ShapeVisualStates.Move:
                case ShapeVisualStates.NodeMotion:
                    // After a drag the state becomes Selected, so the code below also runs and
                    // stores the new geometry.
                    VisualState = ShapeVisualStates.Selected;
                    _map.Control.Cursor = _cursorDefault;
                    break;

                case ShapeVisualStates.CreatePolyline:
                    // A click on the last vertex's spot adds no duplicate point.
                    if (e.Button == MouseButtons.Left && e.Location != _map.GeoToScreen(_vertexes.Last()))
                        _vertexes.Add(_map.ScreenToGeo(e.Location));
                    // Creation writes nothing into the geofence here; End stores the line.
                    return;
            }

            if (VisualState != ShapeVisualStates.Selected)
                return;

            var geometry = GetGeometry();
            // An invalid line leaves the previous Geofence.Geometry in place, while the vertex
            // list keeps the edit.
            if (geometry.IsValid)
            {
                Geofence.Geometry = geometry;
                // A move or reshape of a loaded line marks it as modified, so it is saved.
                if (DataState == ShapeDataStates.Unchanged)
                    DataState = ShapeDataStates.Modified;
            }
        }

        protected override void Shift(int dx, int dy)
        {
            // Each vertex goes to screen, is offset in pixels and goes back to geographic
            // coordinates, so the line moves with the mouse at any zoom.
            for (var i = _vertexes.Count - 1; i >= 0; i--)
            {
                var point = _map.GeoToScreen(_vertexes[i]);
                point.Offset(dx, dy);
                _vertexes[i] = _map.ScreenToGeo(point);
            }
        }

        public override void DrawGeometry(Graphics g)
        {
            var points = _vertexes.Select(p => _map.GeoToScreen(p)).ToList();
            // While creating, the cursor position is appended as the rubber-band end, unless it
            // sits on the last vertex.
            if (VisualState == ShapeVisualStates.CreatePolyline && points.Last() != _lastMouseLocation)
                points.Add(_lastMouseLocation);
            // A single point draws nothing, for example just after the first click with the cursor
            // unmoved.
            if (points.Count < 2)
                return;

            var color = Geofence.Color ?? DefaultColor;
            using (var path = new GraphicsPath())
            using (var pen = new Pen(color, WidthInPixels) { LineJoin = LineJoin.Round, StartCap = LineCap.Round, EndCap = LineCap.Round })
            using (var axisPen = new Pen(ChangeColorBrightness(color, BorderColorCorrectionFactor), 1) { LineJoin = LineJoin.Round })
            {
                path.AddLines(points.ToArray());
                // The wide band is drawn first, then a 1-px axis in a shade of the same colour on
                // top of it.
                g.DrawPath(pen, path);
                g.DrawPath(axisPen, path);

                switch (VisualState)
                {
                    case ShapeVisualStates.Selected:
                    case ShapeVisualStates.Move:
                    case ShapeVisualStates.NodeMotion:
                        using (var band = (GraphicsPath) path.Clone())
                        using (var widenPen = new Pen(Color.Black, Math.Max(WidthInPixels, NodeRadius * 2)) { LineJoin = LineJoin.Round, StartCap = LineCap.Round, EndCap = LineCap.Round })
                        {
                            // The selection outline uses a band at least 2 × NodeRadius wide,
                            // matching the ScreenPolygon buffer used for hit tests.
                            band.Widen(widenPen);
                            DrawSelection(g, band);
                        }
                        DrawVertexes(g, points);
                        break;
                }
            }
        }

        /// <summary>
        /// Finishes creation, taking the cursor position as the last vertex. Returns true only when
        /// a valid line of at least two vertices was stored; the shape then leaves CreatePolyline.
        /// </summary>
        public bool End()
        {
            if (VisualState != ShapeVisualStates.CreatePolyline)
                return false;
            // The cursor position is appended only when it is off the last vertex's screen point.
            if (_lastMouseLocation != _map.GeoToScreen(_vertexes.Last()))
                _vertexes.Add(_map.ScreenToGeo(_lastMouseLocation));
            // Fewer than two vertices are left only when the cursor is still on the first vertex.
            if (_vertexes.Count < 2)
                return false;

            var geometry = GetGeometry();
            // On an invalid line the shape stays in CreatePolyline, and the vertex added from the
            // cursor stays in the list.
            if (!geometry.IsValid)
                return false;

            VisualState = ShapeVisualStates.Inactive;
            Geofence.Geometry = geometry;
            return true;
        }

        /// <summary>
        /// Описание по умолчанию: адреса начала и конца линии
        /// </summary>
        public string GetPolylineAddress(IGeocoder geocoder)
        {
            var line = (ILineString) Geofence.Geometry;
            // Start and end are reverse geocoded, empty results are dropped, and equal addresses
            // give one, e.g. "A" rather than "A - A".
            var addresses = new[] { geocoder.DefaultReverseGeocoding(line.StartPoint), geocoder.DefaultReverseGeocoding(line.EndPoint) };
            return string.Join(" - ", addresses.Where(a => !string.IsNullOrEmpty(a)).Distinct());
        }

        private ILineString GetGeometry()
        {
            // Coordinates are copied so the stored geometry shares none with the vertex list; SRID
            // 4326 marks them as WGS 84 longitude and latitude.
            return new LineString(_vertexes.Select(p => p.Coordinate.Copy()).ToArray()) { SRID = 4326 };
        }

        /// <summary>
        /// Index of the edge whose middle part lies within NodeRadius of the location, or -1; the
        /// foot of the perpendicular must be more than 20 px from both ends, as for polygons.
        /// </summary>
        private int FindInsertPoint(Point location, out Point point)
        {
            for (var i = 0; i < _vertexes.Count - 1; i++)
            {
                var start = _map.GeoToScreen(_vertexes[i]);
                var end = _map.GeoToScreen(_vertexes[i + 1]);
                double dx = end.X - start.X, dy = end.Y - start.Y;
                var lengthSquared = dx * dx + dy * dy;
                // Two vertices on the same pixel give an edge with no direction, so it is skipped,
                // which also avoids a division by zero.
                if (lengthSquared == 0)
                    continue;
                // t is the location's projection onto the edge as a fraction of its length. For
                // start (0,0), end (100,0) and location (50,3), t = 5000 / 10000 = 0.5 and the
                // foot is (50,0). The foot is 3 px from the location and 50 px from each end, so
                // edge 0 is returned if NodeRadius is at least 3.
                var t = ((location.X - start.X) * dx + (location.Y - start.Y) * dy) / lengthSquared;
                point = new Point((int) (start.X + t * dx), (int) (start.Y + t * dy));
                if (t > 0 && t < 1 && Length(location, point) <= NodeRadius && Length(start, point) > 20 && Length(end, point) > 20)
                    return i;
            }
            // No edge matched, so point carries no position and callers check the -1 first.
            point = Point.Empty;
            return -1;
        }

        private void DrawVertexes(Graphics g, IEnumerable<Point> points)
        {
            using (var borderPen = new Pen(Color.Black, 1) { LineJoin = LineJoin.Round })
            {
                foreach (var vertex in points)
                {
                    // The vertex under the cursor is red, the others yellow.
                    var brush = Length(vertex, _lastMouseLocation) <= NodeRadius ? Brushes.Red : Brushes.Yellow;
                    g.FillEllipse(brush, vertex.X - NodeRadius, vertex.Y - NodeRadius, 2 * NodeRadius, 2 * NodeRadius);
                    g.DrawArc(borderPen, vertex.X - NodeRadius, vertex.Y - NodeRadius, 2 * NodeRadius, 2 * NodeRadius, 0, 360);
                }
                // The insert point under the cursor, if any, gets a green marker at the spot where
                // a left press would insert.
                if (FindInsertPoint(_lastMouseLocation, out var point) >= 0)
                {
                    g.FillEllipse(Brushes.Chartreuse, point.X - NodeRadius, point.Y - NodeRadius, 2 * NodeRadius, 2 * NodeRadius);
                    g.DrawArc(borderPen, point.X - NodeRadius, point.Y - NodeRadius, 2 * NodeRadius, 2 * NodeRadius, 0, 360);
                }
            }
        }
    }
}
