using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrilin.GIS.Layers;
using Dalrilin.UI;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Base of the pan tools: a left drag moves the map, the wheel zooms about the cursor (with
    /// Shift it scrolls sideways), arrows shift the view by OffsetValue pixels and +/− zoom.
    /// Subclasses call these handlers through base when the press is not theirs.
    /// </summary>
    public class PanTool : MapToolBase
    {
        protected readonly IUiAggregateService _uiAggregateService;
        protected static Cursor _cursorDefault = Cursors.Default;
        /// <summary>
        /// The last press, kept for DoubleClick, whose EventArgs carry no location.
        /// </summary>
        protected MouseEventArgs _mouseEventArgs;

        private readonly EditableLayer _editableLayer;
        private bool _draggingMap;
        private Point _lastMouseLocation;

        public override Cursor CursorDefault => _cursorDefault;

        public PanTool(IUiAggregateService uiAggregateService, EditableLayer editableLayer)
        {
            _uiAggregateService = uiAggregateService;
            _editableLayer = editableLayer;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            _mouseEventArgs = e;
            _draggingMap = e.Button == MouseButtons.Left;
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (_draggingMap && e.Button == MouseButtons.Left)
            {
                _map.Control.Cursor = CursorDrag;
                // The delta is previous minus current, so the map follows the cursor.
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (_draggingMap)
            {
                _draggingMap = false;
                _map.Control.Cursor = CursorDefault;
            }
        }

        public override void DoubleClick(EventArgs e)
        {
        }

        public override void MouseWheel(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None)
                return;
            if ((Control.ModifierKeys & HscrollModifierKey) == HscrollModifierKey)
            {
                MouseHWheel(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, -e.Delta));
                return;
            }
            if (e.Delta > 0)
                _map.ZoomIn(e.Location);
            else if (e.Delta < 0)
                _map.ZoomOut(e.Location);
        }

        /// <summary>
        /// One wheel notch (120) shifts the view by OffsetValue pixels to the right.
        /// </summary>
        public override void MouseHWheel(MouseEventArgs e)
        {
            _map.ShiftScreen(e.Delta * OffsetValue / 120, 0);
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
            }
        }

        public override void Paint(PaintEventArgs e)
        {
        }

        public override void Exit()
        {
            _draggingMap = false;
        }
    }
}
