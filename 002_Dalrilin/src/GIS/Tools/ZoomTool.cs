/*
 * Turns mouse and keyboard input into map zooms and pans. A left press stores the frame start, and
 * each mouse move repaints the map so Paint draws the rectangle from that start to the last
 * pointer position. On the left release the tool either zooms in about the pointer or sets the map
 * area to the framed region. A right press swaps in the zoom-out cursor, and the right release
 * zooms out and restores the default cursor. The wheel and the +, - and arrow keys zoom and shift
 * without any frame.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Envelope = NetTopologySuite.Geometries.Envelope;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Увеличение выделенной области: a left drag frames the area to show, a left click zooms in
    /// about the cursor and a right click zooms out. Escape drops the frame.
    /// </summary>
    public class ZoomTool : MapToolBase
    {
        /// <summary>
        /// A drag shorter than this on both axes counts as a click.
        /// </summary>
        private const int MinFrameSize = 5;

        /// <summary>
        /// Screen point of the left press; it is null whenever no frame is being dragged, and both
        /// Frame and Paint rely on that.
        /// </summary>
        private Point? _frameStart;
        private Point _lastMouseLocation;

        public override Cursor CursorDefault => CursorZoomIn;

        /// <summary>
        /// Normalises the drag to a rectangle whatever its direction: start (100,50) and pointer
        /// (40,80) give left 40, top 50, width 60, height 30. This needs _frameStart to be set.
        /// </summary>
        private Rectangle Frame => Rectangle.FromLTRB(Math.Min(_frameStart.Value.X, _lastMouseLocation.X), Math.Min(_frameStart.Value.Y, _lastMouseLocation.Y),
            Math.Max(_frameStart.Value.X, _lastMouseLocation.X), Math.Max(_frameStart.Value.Y, _lastMouseLocation.Y));

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _frameStart = e.Location;
            else if (e.Button == MouseButtons.Right)
                _map.Control.Cursor = CursorZoomOut;
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            _lastMouseLocation = e.Location;
            if (_frameStart != null)
                _map.Refresh();
        }

        public override void MouseUp(MouseEventArgs e)
        {
            _lastMouseLocation = e.Location;
            if (e.Button == MouseButtons.Left && _frameStart != null)
            {
                var frame = Frame;
                // Cleared before the refresh below, so the repaint no longer draws the frame.
                _frameStart = null;
                // It counts as a click only when both sides are under MinFrameSize: a 3×2 drag
                // zooms in, while a 3×40 drag still sets a thin area.
                if (frame.Width < MinFrameSize && frame.Height < MinFrameSize)
                {
                    _map.ZoomIn(e.Location);
                }
                else
                {
                    var topLeft = _map.ScreenToGeo(frame.Location);
                    var bottomRight = _map.ScreenToGeo(new Point(frame.Right, frame.Bottom));
                    // Envelope takes both x values, then both y values, from the two converted
                    // corners.
                    _map.SetNewArea(new Envelope(topLeft.X, bottomRight.X, bottomRight.Y, topLeft.Y));
                }
                _map.Refresh();
            }
            else if (e.Button == MouseButtons.Right)
            {
                _map.ZoomOut(e.Location);
                _map.Control.Cursor = CursorDefault;
            }
        }

        public override void DoubleClick(EventArgs e)
        {
        }

        public override void MouseWheel(MouseEventArgs e)
        {
            // Wheel turns made while a button is held are ignored, and a zero delta does nothing.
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
            // KeyData includes modifiers, so Shift+Left and similar combinations match no case.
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
                    if (_frameStart != null)
                    {
                        _frameStart = null;
                        _map.Refresh();
                    }
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            if (_frameStart == null)
                return;
            // Alpha 40 of 255 keeps the map visible under the filled frame.
            using (var brush = new SolidBrush(Color.FromArgb(40, Color.SteelBlue)))
            using (var pen = new Pen(Color.SteelBlue, 1) { DashStyle = DashStyle.Dash })
            {
                e.Graphics.FillRectangle(brush, Frame);
                e.Graphics.DrawRectangle(pen, Frame);
            }
        }

        public override void Exit()
        {
            _frameStart = null;
        }
    }
}
