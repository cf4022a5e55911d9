/*
 * Measures a path on the map. Clicked points are stored in geographic coordinates, so they keep
 * their place when the map is panned or zoomed, and Paint converts them to screen positions on
 * every draw. While the line is open, the last segment runs to the last known mouse location and
 * its length is added to the total. Once the line is ended, the total covers only the placed
 * points. _finished separates an open line from a finished one, and the next left click after a
 * finish starts over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Линейка: left clicks add points, a rubber band follows the cursor from the last one, a
    /// right click or Enter ends the line and Escape clears it. The great-circle length of the
    /// line, up to the cursor while it is drawn, is shown in the top-left corner. A left drag pans.
    /// </summary>
    public class DistanceTool : MapToolBase
    {
        private const int PointRadius = 4;

        private static readonly Color LineColor = Color.FromArgb(200, Color.Red);
        private static readonly Color DistanceInfoColor = Color.FromArgb(200, Color.SteelBlue);
        private static readonly Cursor _cursorDefault = Cursors.Cross;

        /// <summary>
        /// Placed points in map coordinates; while the list is empty, Paint draws nothing.
        /// </summary>
        private readonly List<IPoint> _points = new List<IPoint>();
        /// <summary>
        /// True after End; Paint then stops extending the line to the cursor, and MouseUp clears
        /// the list on the next click.
        /// </summary>
        private bool _finished;
        private bool _draggingMap;
        private Point _lastMouseLocation;

        public override Cursor CursorDefault => _cursorDefault;

        public override void MouseDown(MouseEventArgs e)
        {
            // A right click ends the line; a second one, or one on no line, does nothing.
            if (e.Button == MouseButtons.Right && _points.Count > 0 && !_finished)
            {
                End();
            }
            // Stored on every press, so a drag that follows measures its first delta from the
            // press point.
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _draggingMap = true;
                _map.Control.Cursor = CursorDrag;
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            _lastMouseLocation = e.Location;
            // With no button held and a line in progress, each move repaints so the rubber band
            // follows the cursor; a finished or empty line needs no repaint.
            if (e.Button == MouseButtons.None && _points.Count > 0 && !_finished)
                _map.Refresh();
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click after a finished line starts a new one.
                if (!_draggingMap)
                {
                    if (_finished)
                    {
                        _points.Clear();
                        _finished = false;
                    }
                    // The point is converted to map coordinates at once, so it keeps its place
                    // through later pans and zooms.
                    _points.Add(_map.ScreenToGeo(e.Location));
                    _map.Refresh();
                }
                // Reset after every left release, so a pan never suppresses the click that follows
                // it.
                _draggingMap = false;
            }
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
                    // Escape empties the line and leaves the tool ready for a new first point.
                    _points.Clear();
                    _finished = false;
                    _map.Refresh();
                    break;
                case Keys.Enter:
                    // Like a right click, Enter ends only an open line that has at least one
                    // point.
                    if (_points.Count > 0 && !_finished)
                        End();
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            if (_points.Count == 0)
                return;

            var graph = e.Graphics;
            var screenPoints = _points.Select(p => _map.GeoToScreen(p)).ToList();
            var distance = Distance();
            if (!_finished)
            {
                // The cursor is appended as a temporary end point; with one placed point the list
                // then has two entries, and the rubber band is drawn.
                screenPoints.Add(_lastMouseLocation);
                // The open segment is measured to the cursor after converting it back to map
                // coordinates.
                distance += Length(_points.Last(), _map.ScreenToGeo(_lastMouseLocation));
            }

            using (var pen = new Pen(LineColor, 2) { LineJoin = LineJoin.Round })
            {
                // DrawLines needs at least two points, so a finished line of one point gets only
                // its marker.
                if (screenPoints.Count > 1)
                    graph.DrawLines(pen, screenPoints.ToArray());
                // Take limits the markers to the placed points, so the cursor end of the rubber
                // band gets no circle.
                foreach (var point in screenPoints.Take(_points.Count))
                {
                    graph.FillEllipse(Brushes.White, point.X - PointRadius, point.Y - PointRadius, 2 * PointRadius, 2 * PointRadius);
                    graph.DrawEllipse(pen, point.X - PointRadius, point.Y - PointRadius, 2 * PointRadius, 2 * PointRadius);
                }
            }

            using (var brush = new SolidBrush(DistanceInfoColor))
            {
                graph.FillRectangle(brush, 4, 4, 230, 32);
                // Metres are shown as kilometres with three decimals; 2500 m prints as 2.500.
                graph.DrawString($"Расстояние: {distance / 1000:0.000} км", _map.Control.Font, Brushes.White, 6, 6);
                graph.DrawString($"Точек: {_points.Count}", _map.Control.Font, Brushes.White, 6, 22);
            }
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Сумма длин отрезков ломаной, м
        /// </summary>
        private double Distance()
        {
            var distance = 0.0;
            // Adds the segment from point i-1 to point i for each i from 1; with one point the
            // loop does not run and the result is 0.
            for (var i = 1; i < _points.Count; i++)
                distance += Length(_points[i - 1], _points[i]);
            return distance;
        }

        private void End()
        {
            // Marking the line finished and repainting removes the rubber band at once rather than
            // on the next mouse move.
            _finished = true;
            _map.Refresh();
        }
    }
}
