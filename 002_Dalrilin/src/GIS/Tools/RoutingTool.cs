/*
 * Builds a route between markers placed on the map. Clicks create the boundary markers A and B and
 * then intermediate markers, and a press can pick up any marker while the release drops it. Every
 * change calls Route, which sends the waypoint list to the router on a worker task. Route, Paint
 * and Clear share three fields: _request numbers the requests, _routing marks one as outstanding,
 * and _route holds the last accepted answer. Paint draws the route line under the markers and,
 * once B exists, a box with distance and travel time or a not-found message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.GIS.Routing;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Маршрут: the first click sets the start A, the second the finish B; further clicks insert
    /// intermediate points into the leg they lengthen least. Markers can be dragged, a right click
    /// removes an intermediate point and Escape clears everything. The route is asked from the
    /// router in the background after every change; only the answer to the latest request is kept.
    /// </summary>
    public class RoutingTool : MapToolBase
    {
        private static readonly Color RouteColor = Color.FromArgb(160, Color.RoyalBlue);
        private static readonly Color RouteInfoColor = Color.FromArgb(200, Color.SteelBlue);
        private static readonly Cursor _cursorDefault = Cursors.Cross;

        private readonly IRouter _router;
        /// <summary>
        /// Set by the first click. _finish is only set while _start exists, so a non-null _finish
        /// means both ends are present.
        /// </summary>
        private BoundaryMarker _start;
        private BoundaryMarker _finish;
        /// <summary>
        /// Intermediate markers, in route order between A and B.
        /// </summary>
        private readonly List<IntermediateMarker> _intermediates = new List<IntermediateMarker>();
        /// <summary>
        /// The marker being dragged; while it is set, moves and the release go to it instead of
        /// panning or placing points.
        /// </summary>
        private Marker _movingMarker;
        /// <summary>
        /// The last route accepted from the router; it is null before any answer, after a failure
        /// and after Clear.
        /// </summary>
        private IRoute _route;
        /// <summary>
        /// True from sending a request until its answer is applied; Paint shows placeholders in the
        /// meantime.
        /// </summary>
        private bool _routing;
        /// <summary>
        /// Request counter; only an answer whose number still equals it is applied.
        /// </summary>
        private int _request;
        private bool _draggingMap;
        private Point _lastMouseLocation;

        public override Cursor CursorDefault => _cursorDefault;

        public RoutingTool(IUiAggregateService uiAggregateService)
        {
            _router = uiAggregateService.Router;
        }

        /// <summary>
        /// Markers in drawing order, so the last one is on top.
        /// </summary>
        private IEnumerable<Marker> Markers => _intermediates.Cast<Marker>().Concat(new Marker[] { _start, _finish }).Where(m => m != null);

        /// <summary>
        /// Start, intermediates, finish. Both ends must be set before this is read, which Route and
        /// InsertIntermediate ensure.
        /// </summary>
        private IEnumerable<IPoint> Waypoints => new[] { _start.Position }.Concat(_intermediates.Select(m => m.Position)).Concat(new[] { _finish.Position });

        public override void MouseDown(MouseEventArgs e)
        {
            _draggingMap = false;
            _lastMouseLocation = e.Location;

            // Markers are tried topmost first, so of two overlapping markers the one drawn last
            // takes the press.
            foreach (var marker in Markers.Reverse())
            {
                marker.MouseDown(e);
                // A marker that did not take the press is skipped; if none takes it, the press may
                // become a pan or a click.
                if (!marker.IsMoving)
                    continue;
                // A right click removes an intermediate point instead of dragging it.
                if (e.Button == MouseButtons.Right && marker is IntermediateMarker intermediate)
                {
                    intermediate.MouseUp(e);
                    // The marker is released, removed from the list and disposed, and the route is
                    // then recomputed without it.
                    _intermediates.Remove(intermediate);
                    intermediate.Dispose();
                    Route();
                    return;
                }
                // Any other button starts dragging this marker, and the first marker that takes
                // the press ends the search.
                _movingMarker = marker;
                return;
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            // A dragged marker takes every move, ahead of panning.
            if (_movingMarker != null)
            {
                _movingMarker.MouseMove(e);
                _map.Refresh();
            }
            else if (e.Button == MouseButtons.Left)
            {
                _draggingMap = true;
                _map.Control.Cursor = CursorDrag;
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            else if (e.Button == MouseButtons.None)
            {
                foreach (var marker in Markers)
                    marker.MouseMove(e);
                // Hovering over any marker shows a hand cursor.
                _map.Control.Cursor = Markers.Any(m => m.IsMouseOver) ? Cursors.Hand : CursorDefault;
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (_movingMarker != null)
            {
                _movingMarker.MouseUp(e);
                _movingMarker = null;
                // Dropping a dragged marker recomputes the route, and the release is not also
                // treated as a click.
                Route();
                return;
            }

            if (e.Button == MouseButtons.Left && !_draggingMap)
            {
                var position = _map.ScreenToGeo(e.Location);
                // The first click sets A, the second sets B, and each later click adds an
                // intermediate point.
                if (_start == null)
                    _start = new BoundaryMarker(position) { Label = "A", MapControl = _map };
                else if (_finish == null)
                    _finish = new BoundaryMarker(position) { Label = "B", MapControl = _map };
                else
                    InsertIntermediate(new IntermediateMarker(position) { MapControl = _map });
                Route();
            }
            _draggingMap = false;
            _map.Control.Cursor = CursorDefault;
        }

        public override void DoubleClick(EventArgs e)
        {
        }

        public override void MouseWheel(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None)
                return;
            if (e.Delta > 0)
                _map.ZoomIn(e.Location);
            else if (e.Delta < 0)
                _map.ZoomOut(e.Location);
        }

        public override void MouseHWheel(MouseEventArgs e)
        {
        }

        public override void KeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Left:
                    _map.ShiftScreen(-OffsetValue, 0);
                    break;
                case Keys.Right:
                    _map.ShiftScreen(OffsetValue, 0);
                    break;
                case Keys.Up:
                    _map.ShiftScreen(0, -OffsetValue);
                    break;
                case Keys.Down:
                    _map.ShiftScreen(0, OffsetValue);
                    break;
                case Keys.Subtract:
                    _map.ZoomOut();
                    break;
                case Keys.Add:
                    _map.ZoomIn();
                    break;
                case Keys.Escape:
                    Clear();
                    _map.Refresh();
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            var graph = e.Graphics;
            // A route with fewer than two points cannot be drawn as a line.
            if (_route?.Geometry != null && _route.Geometry.NumPoints > 1)
            {
                using (var pen = new Pen(RouteColor, 5) { LineJoin = LineJoin.Round, StartCap = LineCap.Round, EndCap = LineCap.Round })
                {
                    graph.DrawLines(pen, _map.GeoToScreen(_route.Geometry));
                }
            }

            // Markers are drawn after the route, so they sit on top of it.
            foreach (var marker in Markers)
                marker.OnPaint(graph);

            // The info box appears only once B exists, since before that no route has been
            // requested.
            if (_finish == null)
                return;

            string distance, duration;
            if (_routing)
            {
                distance = "Расстояние: …";
                duration = "Время в пути: …";
            }
            else if (_route == null)
            {
                distance = "Маршрут не найден";
                duration = string.Empty;
            }
            else
            {
                distance = $"Расстояние: {_route.Distance / 1000.0:0.0} км";
                // Hours are whole total hours and minutes are the remainder: 1 h 30 min prints as
                // 1 ч 30 мин, and 26 h 5 min as 26 ч 5 мин.
                duration = $"Время в пути: {(int)_route.Duration.TotalHours} ч {_route.Duration.Minutes} мин";
            }

            using (var brush = new SolidBrush(RouteInfoColor))
            {
                graph.FillRectangle(brush, 4, 4, 230, 32);
                graph.DrawString(distance, _map.Control.Font, Brushes.White, 6, 6);
                graph.DrawString(duration, _map.Control.Font, Brushes.White, 6, 22);
            }
        }

        public override void Exit()
        {
            // Markers and the route stay when the tool is left; only an interrupted drag or pan is
            // dropped.
            _movingMarker = null;
            _draggingMap = false;
        }

        /// <summary>
        /// The point goes into the leg where it adds the least length.
        /// </summary>
        private void InsertIntermediate(IntermediateMarker marker)
        {
            var waypoints = Waypoints.ToList();
            // For each leg i, from waypoints[i] to waypoints[i+1], the detour is the two new legs
            // minus the old one; the smallest detour wins, and ties go to the earlier leg. Leg i
            // lies just after intermediate i-1, so i is also the list index: with A, I0, B, a
            // cheapest leg 1 gives A, I0, new, B.
            var index = Enumerable.Range(0, waypoints.Count - 1)
                .OrderBy(i => Length(waypoints[i], marker.Position) + Length(marker.Position, waypoints[i + 1]) - Length(waypoints[i], waypoints[i + 1]))
                .First();
            _intermediates.Insert(index, marker);
        }

        /// <summary>
        /// Asks the router in the background; the answer is applied on the map's thread, and an
        /// answer to an older request is dropped.
        /// </summary>
        private void Route()
        {
            _map.Refresh();
            if (_finish == null)
                return;

            // Numbering the request lets a later request, or Clear, make this one stale.
            var request = ++_request;
            // The waypoints are collected into a new list here, so adding or removing markers
            // while the router works does not change this request's list.
            var waypoints = Waypoints.ToList();
            var control = _map.Control;
            _routing = true;
            Task.Run(() => _router.GetRoute(waypoints)).ContinueWith(t =>
            {
                void Apply()
                {
                    // A stale answer is dropped and leaves _routing as the newer request set it.
                    if (request != _request)
                        return;
                    _routing = false;
                    // Reading Result of a faulted task would throw, so a failure is stored as no
                    // route, which Paint reports as not found.
                    _route = t.IsFaulted ? null : t.Result;
                    control.Refresh();
                }

                // If the control has a window handle, the answer is applied on the control's
                // thread through BeginInvoke; without one, Apply runs directly on the
                // continuation's thread.
                if (control.IsHandleCreated)
                    control.BeginInvoke((Action) Apply);
                else
                    Apply();
            });
        }

        private void Clear()
        {
            // Bumping the counter makes any outstanding answer stale, so it cannot bring back a
            // route after the clear.
            _request++;
            _routing = false;
            _route = null;
            // ToList snapshots the markers before they are disposed and their fields are cleared.
            foreach (var marker in Markers.ToList())
                marker.Dispose();
            _start = null;
            _finish = null;
            _intermediates.Clear();
            _movingMarker = null;
        }
    }
}
