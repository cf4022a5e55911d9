/*
 * Lets the user outline a polygon on the map with the mouse and keyboard, then shows its area and
 * perimeter once outlining ends. Each mouse or key event either goes to the Polygon shape or pans
 * and zooms the map, chosen by the shape's VisualState. _draggingMap and _lastMouseLocation carry
 * state from MouseDown through MouseMove to MouseUp. The tool keeps the polygon only in its own
 * field: Escape discards it, and Paint redraws it and the figures on every refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrilin.Properties;
using Dalrilin.GIS.Shapes;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using Dalrilin.GIS.Layers;
using Point = System.Drawing.Point;

namespace Dalrilin.GIS.Tools
{
    public class AreaTool : MapToolBase
    {
        /// <summary>
        /// Set when a left-button move pans the map, so the following MouseUp does not start a
        /// polygon; every left-button release clears it.
        /// </summary>
        private bool _draggingMap;
        private Point _lastMouseLocation;
        private Polygon _polygon;

        /// <summary>
        /// Semi-transparent red (alpha 50 of 255), given to the polygon's geofence once End accepts
        /// the shape.
        /// </summary>
        private static readonly Color ZoneColor = Color.FromArgb(50, Color.Red);
        /// <summary>
        /// Background of the area and perimeter overlay drawn in Paint.
        /// </summary>
        private static readonly Color AreaInfoColor = Color.FromArgb(200, Color.SteelBlue);

        private static readonly Cursor _cursorDefault = Cursors.Default;

        public override Cursor CursorDefault => _cursorDefault;

        public override void MouseDown(MouseEventArgs e)
        {
            // The shape gets the press first; if it takes it nothing else happens, otherwise a
            // left press over a polygon not in point entry shows the drag cursor for panning.
            if (_polygon?.MouseDown(e) == true) { }
            else if (_polygon != null && _polygon.VisualState != ShapeVisualStates.EditPoints &&
                     e.Button == MouseButtons.Left)
                _map.Control.Cursor = CursorDrag;

            // A right click during point entry finishes the shape: a geometry End accepts is kept
            // and recoloured, a rejected one is dropped so the next click starts afresh.
            if (e.Button == MouseButtons.Right && _polygon?.VisualState == ShapeVisualStates.EditPoints)
            {
                if (_polygon.End())
                    _polygon.Geofence.Color = ZoneColor;
                else
                    _polygon = null;
            }

            _map.Refresh();
            // Saved as the pan origin for MouseMove and as the first-vertex position that MouseUp
            // uses.
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The listed states go to the shape. Without a polygon, or in None, the drag pans
                // by the pointer's offset since the last event: moving from (100,50) to (90,70)
                // shifts by (10,-20).
                switch (_polygon?.VisualState)
                {
                    case ShapeVisualStates.NodeMotion:
                    case ShapeVisualStates.Selected:
                    case ShapeVisualStates.Move:
                    case ShapeVisualStates.EditPoints:
                        _polygon.MouseMove(e);
                        break;
                    case null:
                    case ShapeVisualStates.None:
                        _draggingMap = true;
                        _map.Control.Cursor = CursorDrag;
                        _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
                        break;
                }

                _map.Refresh();
            }
            else if (e.Button == MouseButtons.None)
            {
                // With no button held, movement still goes to the shape so it can react to
                // hovering.
                if (_polygon != null)
                {
                    _polygon.MouseMove(e);
                    _map.Refresh();
                }
            }

            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left click that did not pan and finds no polygon starts one at the press
                // position; the new shape then gets this same release below.
                if (_polygon == null && !_draggingMap)
                    _polygon = new Polygon(_map, Cursors.Default, _lastMouseLocation);
                _draggingMap = false;
            }

            if (_polygon != null)
            {
                _polygon.MouseUp(e);
                _map.Refresh();
            }

            // Puts back the cursor that MouseDown or panning may have changed.
            _map.Control.Cursor = CursorDefault;
        }

        public override void DoubleClick(EventArgs e)
        { }

        public override void MouseWheel(MouseEventArgs e)
        {
            // Only a plain wheel turn zooms, around the pointer; a zero delta does nothing.
            if (e.Button != MouseButtons.None) return;
            if (e.Delta > 0)
            {
                _map.ZoomIn(e.Location);
            }
            else if (e.Delta < 0)
            {
                _map.ZoomOut(e.Location);
            }
        }

        public override void MouseHWheel(MouseEventArgs e)
        { }

        public override void KeyDown(KeyEventArgs e)
        {
            // Arrow keys pan by 60 screen units and the keypad plus and minus keys zoom around the
            // view.
            switch (e.KeyData)
            {
                case Keys.Left:
                    _map.ShiftScreen(-60, 0);
                    break;
                case Keys.Right:
                    _map.ShiftScreen(60, 0);
                    break;
                case Keys.Up:
                    _map.ShiftScreen(0, -60);
                    break;
                case Keys.Down:
                    _map.ShiftScreen(0, 60);
                    break;
                case Keys.Subtract:
                    _map.ZoomOut();
                    break;
                case Keys.Add:
                    _map.ZoomIn();
                    break;
                case Keys.Escape:
                    // Escape throws away the polygon, finished or not.
                    if (_polygon != null)
                    {
                        _polygon = null;
                        _map.Refresh();
                    }
                    break;
                case Keys.Enter:
                    // Enter does the same as a right click during point entry.
                    if (_polygon?.VisualState == ShapeVisualStates.EditPoints)
                    {
                        if (_polygon.End())
                            _polygon.Geofence.Color = ZoneColor;
                        else
                            _polygon = null;

                        _map.Refresh();
                    }
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            var graph = e.Graphics;
            _polygon?.DrawGeometry(graph);

            // Figures appear only after point entry has ended and the ring is complete.
            if (_polygon == null) return;
            if (_polygon.VisualState == ShapeVisualStates.EditPoints) return;
            // The area is divided by 10000 for the hectare label; for example 25000 is shown as
            // 2.50.
            var area = CalculateArea(((IPolygon)_polygon.Geofence.Geometry).ExteriorRing);

            // Adds up the segments between consecutive ring points. An NTS exterior ring repeats
            // its first point at the end, so the closing edge is counted: 5 points give 4 sides.
            var perimeter = 0.0;
            for (var i = 1; i < ((IPolygon)_polygon.Geofence.Geometry).ExteriorRing.NumPoints; i++)
            {
                var point = ((IPolygon)_polygon.Geofence.Geometry).ExteriorRing.GetPointN(i - 1);
                var next = ((IPolygon)_polygon.Geofence.Geometry).ExteriorRing.GetPointN(i);
                perimeter += Length(point, next);
            }

            using (var brush = new SolidBrush(AreaInfoColor))
            {
                // A 230 by 32 band at the top left holds two text lines, 16 units apart.
                graph.FillRectangle(brush, 4, 4, 230, 32);
                var areaString = $"Площадь: {area/10000:0.00} га";
                var perimeterString = $"Периметр: {perimeter / 1000:0.000} км";
                graph.DrawString(areaString, _map.Control.Font, Brushes.White, 6, 6);
                graph.DrawString(perimeterString, _map.Control.Font, Brushes.White, 6, 22);
            }
        }

        public override void Exit()
        {
        }
    }
}
