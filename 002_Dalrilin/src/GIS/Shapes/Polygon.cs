/*
 * Lets the user draw a polygon geofence and then edit it on a map control through mouse events.
 * Vertices are kept in geographic coordinates and converted to screen pixels with _map for every
 * hit test and every drawing pass. VisualState works as a state machine. In Creating, mouse
 * releases add vertices and End finishes the shape. In None, a left click inside the shape selects
 * it for dragging (Active). In Passive, vertices can be dragged, inserted or deleted. Releases
 * that end in Passive copy a valid ring into Geofence.Geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Controls;
using Point = System.Drawing.Point;

namespace Dalrilin.GIS.Shapes
{
    public class Polygon : ShapeBase
    {
        /// <summary>
        /// The ring is stored open: the first point is not repeated at the end. ScreenPolygon and
        /// GetGeometry append the closing point themselves.
        /// </summary>
        private readonly List<IPoint> _vertexes = new List<IPoint>();
        /// <summary>
        /// Index of the vertex that follows the cursor while VisualState is VertexMoving. MouseMove
        /// moves it and MouseUp may revert it, so it only means something in that state.
        /// </summary>
        private int _indexOfTheActiveVertex;
        /// <summary>
        /// Position of the dragged vertex before the drag, or null when the vertex was just
        /// inserted.
        /// </summary>
        private IPoint _vertexBeforeMove;

        /// <summary>
        /// The click position seeds _lastMouseLocation so that DrawGeometry can draw a rubber-band
        /// line from this first vertex to the cursor straight away.
        /// </summary>
        public Polygon(IMapControl map, Cursor cursorDefault, Point firstVertex) : base(map, cursorDefault)
        {
            _vertexes.Add(_map.ScreenToGeo(firstVertex));
            _lastMouseLocation = firstVertex;
            Geofence = new Geofence
            {
                Type = GeofenceType.Polygon
            };
            VisualState = ShapeVisualStates.Creating;
        }

        /// <summary>
        /// Geometry must be a Polygon, or the cast throws. The exterior ring's last point is
        /// skipped because it repeats the first, which keeps _vertexes open. For example, a stored
        /// ring of 5 points gives 4 vertexes.
        /// </summary>
        public Polygon(IMapControl map, Cursor cursorDefault, Geofence geofence) : base(map, cursorDefault, geofence)
        {
            //  The last vertex duplicates the first one.
            for (var i = 0; i < ((IPolygon) geofence.Geometry).ExteriorRing.NumPoints - 1; i++)
                _vertexes.Add(((IPolygon) geofence.Geometry).ExteriorRing.GetPointN(i));
        }

        /// <summary>
        /// Builds the closed ring in pixel coordinates rather than geographic ones, so that
        /// MouseDown can test a mouse position with Contains directly. For example, 3 vertexes
        /// become 4 coordinates.
        /// </summary>
        protected override IPolygon ScreenPolygon
        {
            get
            {
                var vertexes = new List<Coordinate>(_vertexes.Select(p => _map.GeoToScreen(p)).Select(p => new Coordinate(p.X, p.Y)));
                vertexes.Add(vertexes.First());
                var polygon = new NetTopologySuite.Geometries.Polygon(new LinearRing(vertexes.ToArray()));
                return polygon;
            }
        }

        /// <summary>
        /// Returns true only when the press starts a drag, either of the whole shape (Active) or of
        /// one vertex (VertexMoving). Vertex deletion, deselection and presses in other states
        /// return false.
        /// </summary>
        public override bool MouseDown(MouseEventArgs e)
        {
            switch (VisualState)
            {
                //  polygon is in passive mode
                case ShapeVisualStates.None:
                {
                    // Only the left button selects. The shape moves straight to Active, which
                    // MouseMove treats as dragging the whole polygon.
                    if (ScreenPolygon.Contains(new NetTopologySuite.Geometries.Point(e.X, e.Y)) && e.Button == MouseButtons.Left)
                    {
                        VisualState = ShapeVisualStates.Active;
                        return true;
                    }

                    break;
                }
                //  polygon is in active mode
                case ShapeVisualStates.Passive:
                {
                    // Scans from the last vertex down to the first. Each pass tests vertex i, then
                    // the edge from i to the next vertex. Where vertices overlap on screen, the
                    // one with the higher index wins.
                    var count = _vertexes.Count;
                    //  process selected vertex
                    for (var i = count - 1; i >= 0; i--)
                    {
                        // The 5 px hit radius matches the marker radius drawn in DrawGeometry and
                        // the hover test in MouseMove.
                        if (Length(_map.GeoToScreen(_vertexes[i]), e.Location) <= 5)
                        {
                            // A right click deletes the vertex only if more than three remain, so
                            // the ring never drops below a triangle. The state stays Passive, so
                            // the next MouseUp writes the smaller ring to Geofence.
                            if (e.Button == MouseButtons.Right && _vertexes.Count > 3)
                            {
                                _vertexes.RemoveAt(i);
                                return false;
                            }
                            // Buttons other than left stop the search without changing state. With
                            // a right click this also covers a polygon already down to three
                            // vertices.
                            if (e.Button != MouseButtons.Left) break;
                            _indexOfTheActiveVertex = i;
                            // The old position is saved so MouseUp can put it back if the drag
                            // produces an invalid polygon. The vertex then jumps to the cursor at
                            // once.
                            _vertexBeforeMove = _vertexes[i];
                            _vertexes[_indexOfTheActiveVertex] = _map.ScreenToGeo(e.Location);
                            VisualState = ShapeVisualStates.VertexMoving;
                            break;
                        }

                        //  Add a new vertex to the line if it is intersected in the edge
                        var start = _map.GeoToScreen(_vertexes[i]);
                        // The last vertex wraps to vertex 0, so the closing edge can also receive
                        // an inserted vertex.
                        var end = _map.GeoToScreen(i < count - 1 ? _vertexes[i + 1] : _vertexes[0]);

                        // topLine is the edge vector, and the other two are vectors from the
                        // edge's ends to the mouse. The dot products s1 and s2 check that the
                        // mouse projects strictly between the ends. For example, with start (0,0),
                        // end (10,0) and mouse (4,3): s1 = 4·10 = 40 > 0 and s2 = (4−10)·10 = −60
                        // < 0, so the mouse is inside the span.
                        var topLine = new Point(end.X - start.X, end.Y - start.Y);
                        var bottomLineMouse = new Point(e.X - start.X, e.Y - start.Y);
                        var bottomLineEndTop = new Point(e.X - end.X, e.Y - end.Y);

                        // The height of the triangle increases from the parallelogram
                        float s1 = bottomLineMouse.X * topLine.X + bottomLineMouse.Y * topLine.Y;
                        float s2 = bottomLineEndTop.X * topLine.X + bottomLineEndTop.Y * topLine.Y;

                        //  Take the angles: start, end. Position mouse coordinates lying in their height
                        //—i.e. triangle check on obtuse
                        if (s1 > 0 && s2 < 0)
                        {
                            // point becomes the foot of the perpendicular from the mouse onto the
                            // edge line. Vertical and horizontal edges are special-cased because
                            // the slope form below would divide by zero.
                            Point point;
                            //  Calculate the intersection point of the line and the height from the coordinates
                            //  to make vertical lines
                            if (start.X - end.X == 0)
                                point = new Point(start.X, e.Y);
                            //  for horizontal lines.
                            else if (start.Y - end.Y == 0)
                                point = new Point(e.X, start.Y);
                            //  in all other cases.
                            else
                            {
                                // The edge line is y = kx + b. The perpendicular through the mouse
                                // has slope −1/k and intercept b1 = y_m + x_m/k, and the two lines
                                // meet at x = (b1 − b)/(k − k1). For example, start (0,0), end
                                // (10,10) and mouse (2,6) give k = 1, b = 0, b1 = 8, x = 4, y = 4.
                                // The int casts truncate toward zero.
                                double k = ((double)end.Y - start.Y) / ((double)end.X - start.X);
                                double b = start.Y - k * start.X;
                                double k1 = -1 / k;
                                double b1 = e.X / k + e.Y;
                                double x = (b1 - b) / (k - k1);
                                double y = k * x + b;
                                point = new Point((int)x, (int)y);
                            }
                            // An insertion needs the mouse within 5 px of the edge and the foot
                            // more than 20 px from both ends. This keeps new vertices away from
                            // existing ones, whose 5 px hit areas would compete.
                            if (Length(e.Location, point) <= 5 && Length(start, point) > 20 && Length(end, point) > 20)
                            {
                                if (e.Button != MouseButtons.Left) break;
                                // The new vertex is placed at the foot on the edge, not at the
                                // mouse. A null _vertexBeforeMove tells MouseUp to remove the
                                // vertex, rather than restore it, if the result is invalid.
                                _vertexes.Insert(i + 1, _map.ScreenToGeo(point));
                                _indexOfTheActiveVertex = i + 1;
                                _vertexBeforeMove = null;
                                VisualState = ShapeVisualStates.VertexMoving;
                                break;
                            }
                        }
                    }
                    // If the loop neither grabbed nor inserted a vertex, the state is still
                    // Passive. A left click inside then starts a whole-shape drag, and a click
                    // outside deselects by returning to None.
                    if (e.Button == MouseButtons.Left)
                    {
                        if (VisualState == ShapeVisualStates.Passive)
                        {
                            if (ScreenPolygon.Contains(new NetTopologySuite.Geometries.Point(e.X, e.Y)))
                            {
                                VisualState = ShapeVisualStates.Active;
                                return true;    
                            }

                            VisualState = ShapeVisualStates.None;
                            return false;
                        }
                        _map.Control.Cursor = ShapeBase._cursorMovePointDrag;
                        return true;
                    }
                    break;
                }
            }
            // Active, VertexMoving and Creating presses fall through to here. While Creating,
            // vertices are added on MouseUp, not on press.
            return false;
        }

        /// <summary>
        /// The position is stored at the end of every call, so Shift gets the movement since the
        /// previous event. DrawGeometry also uses it for hover highlights and the rubber band.
        /// </summary>
        public override void MouseMove(MouseEventArgs e)
        {
            //  If you move the vertex
            if (VisualState == ShapeVisualStates.VertexMoving)
            {
                // The dragged vertex follows the cursor with no validity check. Validity is only
                // judged in MouseUp.
                _vertexes[_indexOfTheActiveVertex] = _map.ScreenToGeo(e.Location);
            }
            //  If there is a line shift
            else if (VisualState == ShapeVisualStates.Active)
            {
                // For example, a last position of (100,100) and a current one of (103,98) call
                // Shift(3, −2).
                Shift(e.X - _lastMouseLocation.X, e.Y - _lastMouseLocation.Y);
            }
            //  If you move the cursor on a passive polygon (just indicate that you can move the polygon by changing the cursor)
            else if (VisualState == ShapeVisualStates.Passive && e.Button == MouseButtons.None)
            {
                // This runs only when no button is held. It gives hover feedback with the same 5
                // px and 20 px thresholds as MouseDown, so the cursor shows what a press would do.
                // All vertices are checked before any edge.
                var isFind = false;

                //  check on the vertex
                foreach (var vertex in _vertexes.Select(p => _map.GeoToScreen(p)))
                {
                    if (Length(vertex, e.Location) <= 5)
                    {
                        _map.Control.Cursor = ShapeBase._cursorMovePoint;
                        isFind = true;
                        break;
                    }
                }

                //  check on the edge
                if (!isFind)
                {
                    // Repeats MouseDown's edge projection and foot calculation, but scans edges in
                    // forward order.
                    var count = _vertexes.Count;
                    for (var i = 0; i < count; i++)
                    {
                        var start = _map.GeoToScreen(_vertexes[i]);
                        Point end;
                        if (i < count - 1)
                            end = _map.GeoToScreen(_vertexes[i + 1]);
                        else
                            end = _map.GeoToScreen(_vertexes[0]);

                        var topLine = new Point(end.X - start.X, end.Y - start.Y);
                        var bottomLineMouse = new Point(e.X - start.X, e.Y - start.Y);
                        var bottomLineEndTop = new Point(e.X - end.X, e.Y - end.Y);

                        // The height of the triangle increases from the parallelogram
                        float s1 = bottomLineMouse.X * topLine.X + bottomLineMouse.Y * topLine.Y;
                        float s2 = bottomLineEndTop.X * topLine.X + bottomLineEndTop.Y * topLine.Y;

                        //  Take the angles: start, end. Position mouse coordinates lying in their height
                        //—i.e. triangle check on an obtuse.
                        if (s1 > 0 && s2 < 0)
                        {
                            Point point;
                            /*  Calculate the intersection point of the line and the height from the coordinates.
                              for vertical lines */
                            if (start.X - end.X == 0)
                                point = new Point(start.X, e.Y);
                            //  horizontal lines.
                            else if (start.Y - end.Y == 0)
                                point = new Point(e.X, start.Y);
                            //  in all other cases
                            else
                            {
                                double k = ((double)end.Y - start.Y) / ((double)end.X - start.X);
                                double b = start.Y - k * start.X;
                                double k1 = -1 / k;
                                double b1 = e.X / k + e.Y;
                                double x = (b1 - b) / (k - k1);
                                double y = k * x + b;
                                point = new Point((int)x, (int)y);
                            }
                            if (Length(e.Location, point) <= 5 && Length(start, point) > 20 && Length(end, point) > 20)
                            {
                                _map.Control.Cursor = ShapeBase._cursorInsertPoint;
                                isFind = true;
                                break;
                            }
                        }
                    }
                }
                // Neither a vertex nor an insertable edge point is under the cursor, so the
                // default cursor comes back.
                if (!isFind) _map.Control.Cursor = _cursorDefault;
            }
            // This must come after the Shift call above, or the delta would always be zero.
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            switch (VisualState)
            {
                //  Completed moving of  polygon 
                case ShapeVisualStates.Active:
                {
                    // The whole-shape drag is finished. The shape stays selected in Passive.
                    VisualState = ShapeVisualStates.Passive;
                    break;
                }
                //  Completed vertex move
                case ShapeVisualStates.VertexMoving:
                {
                    //  Restore a moved vertex or remove an inserted one if polygon is invalid
                    if (!GetGeometry().IsValid)
                    {
                        // A failed IsValid check, such as a ring that intersects itself, is
                        // undone. A dragged vertex goes back to its saved position, and a freshly
                        // inserted vertex is removed.
                        if (_vertexBeforeMove != null)
                            _vertexes[_indexOfTheActiveVertex] = _vertexBeforeMove;
                        else
                            _vertexes.RemoveAt(_indexOfTheActiveVertex);
                    }
                    // The state returns to Passive whether or not the move was kept, so the block
                    // below saves the result.
                    VisualState = ShapeVisualStates.Passive;
                    break;
                }
                //  Add a vertex with the left mouse button
                case ShapeVisualStates.Creating:
                {
                    // A left release adds a vertex unless it lands on the last vertex's pixel,
                    // which avoids consecutive duplicate points. Geofence.Geometry is not set
                    // while creating; End does that.
                    if (e.Button == MouseButtons.Left && e.Location != _map.GeoToScreen(_vertexes.Last()))
                    {
                        _vertexes.Add(_map.ScreenToGeo(e.Location));
                    }
                    break;
                }
            }
            // This runs for every release that leaves the shape Passive, including after a
            // right-click deletion in MouseDown. An invalid ring is left out of Geofence, and the
            // previous geometry is kept.
            if (VisualState == ShapeVisualStates.Passive)
            {
                var geometry = GetGeometry();
                if (geometry.IsValid)
                {
                    Geofence.Geometry = geometry;
                    // A valid move or reshape marks a loaded shape as modified, so it is saved.
                    if (DataState == ShapeDataStates.Unchanged)
                        DataState = ShapeDataStates.Modified;
                }
            }
        }

        /// <summary>
        /// Each vertex takes a round trip through screen space so that a pixel delta becomes the
        /// matching geographic move at the current zoom. Because screen points are integers, the
        /// vertices snap to the pixel grid.
        /// </summary>
        protected override void Shift(int dx, int dy)
        {
            for (var i = _vertexes.Count - 1; i >= 0; i--)
            {
                var point = _map.GeoToScreen(_vertexes[i]);
                point.Offset(dx, dy);
                _vertexes[i] = _map.ScreenToGeo(point);
            }
        }

        public override void DrawGeometry(Graphics g)
        {
            // The outline uses the fill color darkened with a brightness factor of −0.5.
            var color = Geofence.Color ?? DefaultColor;
            switch (VisualState)
            {
                //  In passive state
                case ShapeVisualStates.None:
                {
                    // In the unselected state the shape is drawn only with more than two vertices
                    // and screen bounds above 10 px on both axes. Tiny zoomed-out shapes and their
                    // labels are hidden.
                    if (_vertexes.Count > 2)
                    {
                        using (var path = new GraphicsPath())
                        {
                            // AsOrdered keeps the parallel projection in vertex order. Without it
                            // the outline's points could come out of order.
                            path.AddLines(_vertexes.AsParallel().AsOrdered().Select(p => _map.GeoToScreen(p)).ToArray());
                            path.CloseFigure();
                            var shapeBounds = path.GetBounds();
                            if (shapeBounds.Height > 10 && shapeBounds.Width > 10)
                            {
                                using (var backBrush = new SolidBrush(color))
                                using (var pen = new Pen(ChangeColorBrightness(color, -0.5F)))
                                {
                                    g.DrawPath(pen, path);
                                    g.FillPath(backBrush, path);
                                }
                                (_drawLabel, _labelLocation) = CalculateLabelLocation(g);

                            }
                            else
                            {
                                _drawLabel = false;
                            }
                        }
                    }
                    else
                        _drawLabel = false;
                    break;
                }
                //  In Active state
                case ShapeVisualStates.Active:
                case ShapeVisualStates.VertexMoving:
                case ShapeVisualStates.Passive:
                {
                    // A selected shape is drawn at any size. It also gets the selection
                    // decoration, vertex markers and the insertion hint.
                    if (_vertexes.Count > 2)
                    {
                        using (var path = new GraphicsPath())
                        {
                            path.AddLines(_vertexes.Select(p => _map.GeoToScreen(p)).ToArray());
                            path.CloseFigure();
                            using (var backBrush = new SolidBrush(color))
                            using (var pen = new Pen(ChangeColorBrightness(color, -0.5F)))
                            {
                                g.DrawPath(pen, path);
                                g.FillPath(backBrush, path);
                            }
                            (_drawLabel, _labelLocation) = CalculateLabelLocation(g);
                            DrawSelection(g, path);
                        }
                        // Each vertex gets a 10 px circle, radius 5, centered on it. It is red
                        // when the last mouse position is within the 5 px hit radius and yellow
                        // otherwise.
                        using (var selectedBrush = new SolidBrush(Color.Red))
                            using (var markerBrush = new SolidBrush(Color.Yellow))
                                using (var virtualSelectedBrush = new SolidBrush(Color.Chartreuse))
                                    using (var borderPen = new Pen(Color.Black, 1) {LineJoin = LineJoin.Round})
                        {
                            //  Draw the vertex selected by the marker, other 
                            foreach (var vertex in _vertexes.Select(p => _map.GeoToScreen(p)))
                            {
                                if (Length(vertex, _lastMouseLocation) <= 5)
                                {
                                    g.FillEllipse(selectedBrush, vertex.X - 5, vertex.Y - 5, 2 * 5, 2 * 5);
                                    g.DrawArc(borderPen, vertex.X - 5, vertex.Y - 5, 2 * 5, 2 * 5, 0, 360);
                                }
                                else
                                {
                                    g.FillEllipse(markerBrush, vertex.X - 5, vertex.Y - 5, 2 * 5, 2 * 5);
                                    g.DrawArc(borderPen, vertex.X - 5, vertex.Y - 5, 2 * 5, 2 * 5, 0, 360);
                                }
                            }
                            /*  Draw a point to insert a new vertex if the cursor is on the edge of the polygon.*/
                            var count = _vertexes.Count;
                            // Repeats the edge-foot test from MouseDown against
                            // _lastMouseLocation. The break means at most one green insertion
                            // marker is drawn.
                            for (var i = 0; i < count; i++)
                            {
                                var start = _map.GeoToScreen(_vertexes[i]);
                                Point end;
                                if (i < count - 1)
                                    end = _map.GeoToScreen(_vertexes[i + 1]);
                                else
                                    end = _map.GeoToScreen(_vertexes[0]);

                                var topLine = new Point(end.X - start.X, end.Y - start.Y);
                                var bottomLineMouse = new Point(_lastMouseLocation.X - start.X, _lastMouseLocation.Y - start.Y);
                                var bottomLineEndTop = new Point(_lastMouseLocation.X - end.X, _lastMouseLocation.Y - end.Y);

                                //  The height of the triangle increases from the parallelogram
                                float s1 = bottomLineMouse.X * topLine.X + bottomLineMouse.Y * topLine.Y;
                                float s2 = bottomLineEndTop.X * topLine.X + bottomLineEndTop.Y * topLine.Y;

                                //  Take the angles: start, end.
                                //  Position mouse coordinates lying in their height. i.e. triangle check on an obtuse.
                                if (s1 > 0 && s2 < 0)
                                {
                                    Point point;
                                    /*  Calculate the intersection point of the line and the height from the coordinates.
                                      for vertical lines */
                                    if (start.X - end.X == 0) point = new Point(start.X, _lastMouseLocation.Y);
                                    //  horizontal lines
                                    else if (start.Y - end.Y == 0) point = new Point(_lastMouseLocation.X, start.Y);
                                    //  in all other cases
                                    else
                                    {
                                        double k = ((double)end.Y - start.Y) / ((double)end.X - start.X);
                                        double b = start.Y - k * start.X;
                                        double k1 = -1 / k;
                                        double b1 = _lastMouseLocation.X / k + _lastMouseLocation.Y;
                                        double x = (b1 - b) / (k - k1);
                                        double y = k * x + b;
                                        point = new Point((int)x, (int)y);
                                    }
                                    if (Length(_lastMouseLocation, point) <= 5 && Length(start, point) > 20 && Length(end, point) > 20)
                                    {
                                        g.FillEllipse(virtualSelectedBrush, point.X - 5, point.Y - 5, 2 * 5, 2 * 5);
                                        g.DrawArc(borderPen, point.X - 5, point.Y - 5, 2 * 5, 2 * 5, 0, 360);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                        _drawLabel = false;
                    break;
                }
                //  Shape init
                case ShapeVisualStates.Creating:
                {
                    using (var pen = new Pen(Color.Black, 1) {LineJoin = LineJoin.Round})
                    {
                        // The last vertex's screen point is compared with the cursor so that the
                        // preview doesn't draw a zero-length segment to the cursor.
                        var point = _map.GeoToScreen(_vertexes.Last());
                        //  Draw a line of single vertex
                        if (_vertexes.Count == 1)
                        {
                            // With one vertex, a line runs from it to the cursor.
                            if (point != _lastMouseLocation)
                                g.DrawLine(pen, point, _lastMouseLocation);
                        }
                        //  Draw a line of two vertices
                        else if (_vertexes.Count == 2 && point == _lastMouseLocation)
                            g.DrawLine(pen, _map.GeoToScreen(_vertexes[0]), _lastMouseLocation);
                        //  Draw a polygon of three or more vertices
                        else
                        {
                            // This also covers two vertices with the cursor off the last one,
                            // which previews the triangle that End would create. The preview is
                            // outline only, with no fill.
                            using (var path = new GraphicsPath())
                            {
                                var points = new List<Point>();
                                points.AddRange(_vertexes.Select(p => _map.GeoToScreen(p)));
                                if (point != _lastMouseLocation) points.Add(_lastMouseLocation);
                                path.AddLines(points.ToArray());
                                path.CloseFigure();
                                g.DrawPath(pen, path);
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true and sets the state to None when creation finishes, and false when the shape
        /// stays in Creating.
        /// </summary>
        public bool End()
        {
            // Ending needs at least two clicked vertices. The cursor position may supply the next
            // one.
            if (VisualState != ShapeVisualStates.Creating) return false;
            //  No finish creation of the polygon
            if (_vertexes.Count < 2) return false;
            //  Fix the situation when the vertices are added by simply clicking on the map (without lines).
            if (_vertexes.Count == 2)
            {
                // With two vertices, the cursor becomes the third. The geometry is stored without
                // an IsValid check. If the cursor sits on the last vertex, the shape would only
                // have two points, so End refuses.
                if (_lastMouseLocation != _map.GeoToScreen(_vertexes.Last()))
                {
                    VisualState = ShapeVisualStates.None;
                    _vertexes.Add(_map.ScreenToGeo(_lastMouseLocation));

                    Geofence.Geometry = GetGeometry();
                    return true;
                }

                return false;
            }
            // With three or more vertices, the cursor is appended unless it repeats the last
            // vertex.
            if (_lastMouseLocation != _map.GeoToScreen(_vertexes.Last()))
            {
                _vertexes.Add(_map.ScreenToGeo(_lastMouseLocation));
            }
            var geometry = GetGeometry();
            if (geometry.IsValid)
            {
                VisualState = ShapeVisualStates.None;
                Geofence.Geometry = geometry;
                return true;
            }

            // An invalid ring leaves the shape in Creating. Any vertex added from the cursor above
            // stays in the list.
            return false;
        }

        /// <summary>
        /// Builds the closed ring from the geographic coordinates, not the screen ones. This is
        /// what IsValid checks and what is stored in Geofence.Geometry.
        /// </summary>
        private IPolygon GetGeometry()
        {
            var vertexes = new List<Coordinate>(_vertexes.Select(p => p.Coordinate));
            vertexes.Add(vertexes.First());
            var polygon = new NetTopologySuite.Geometries.Polygon(new LinearRing(vertexes.ToArray()))
            {
                // The geometry is tagged as SRID 4326.
                SRID = 4326
            };
            return polygon;
        }
    }
}
