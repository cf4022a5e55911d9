/*
 * A Panel that draws a 3D border along chosen edges on top of its normal painting. The border
 * style and the set of edges are kept in two fields, each exposed as a property that repaints the
 * panel when its value changes. OnPaint reads both fields and draws through
 * ControlPaint.DrawBorder3D, either in one call for all four sides or in one call per selected
 * side.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Dalrilin.UI.Controls
{
    public class PanelEx : Panel
    {
        private Border3DStyle _borderStyle = Border3DStyle.Flat;
        private ToolStripStatusLabelBorderSides _borderSides = ToolStripStatusLabelBorderSides.All;

        public PanelEx()
        {
            // Without a full repaint on resize, growing the panel would repaint only the newly
            // exposed area, leaving earlier border lines inside the client area; this keeps every
            // edge at the current bounds.
            ResizeRedraw = true;
        }

        [DefaultValue(Border3DStyle.Flat)]
        public Border3DStyle BorderStyle
        {
            get => _borderStyle;
            set
            {
                // Setting the same style returns early, so no needless repaint is queued.
                if (value == _borderStyle) return;
                _borderStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gibt an, welche Ränder angezeigt werden.
        /// </summary>
        /// <value>
        /// Kombination aus Werten der <see cref="T:System.Windows.Forms.ToolStripStatusLabelBorderSides" />. Der Standard ist <see cref="F:System.Windows.Forms.ToolStripStatusLabelBorderSides.All" />.
        /// </value>
        [DefaultValue(ToolStripStatusLabelBorderSides.All)]
        [Editor(typeof(ToolStripStatusLabelBorderSides), typeof(System.Windows.Forms.Design.BorderSidesEditor))]
        public ToolStripStatusLabelBorderSides BorderSide
        {
            get => _borderSides;
            set
            {
                // The flags value is compared as a whole, so any change in the combination of
                // sides, such as adding Top to Left, triggers a repaint.
                if (value == _borderSides) return;
                _borderSides = value;
                Invalidate();
            }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // The base painting runs first so the border is drawn over the background rather than
            // under it.
            base.OnPaint(e);
            // All is drawn in a single call; any other combination falls through to per-side
            // tests. For example, Left | Top passes two of the four tests and makes two calls,
            // while None passes none and draws no border.
            if (_borderSides == ToolStripStatusLabelBorderSides.All)
            {
                ControlPaint.DrawBorder3D(
                    e.Graphics,
                    new Rectangle(0, 0, Width, Height),
                    _borderStyle,
                    Border3DSide.All);
            }
            else
            {
                // Each edge is tested by masking its flag, and every call receives the full client
                // rectangle; DrawBorder3D draws only the side named by its last argument.
                if ((_borderSides & ToolStripStatusLabelBorderSides.Bottom) == ToolStripStatusLabelBorderSides.Bottom)
                {
                    ControlPaint.DrawBorder3D(
                        e.Graphics,
                        new Rectangle(0, 0, Width, Height),
                        _borderStyle,
                        Border3DSide.Bottom);
                }

                if ((_borderSides & ToolStripStatusLabelBorderSides.Left) == ToolStripStatusLabelBorderSides.Left)
                {
                    ControlPaint.DrawBorder3D(
                        e.Graphics,
                        new Rectangle(0, 0, Width, Height),
                        _borderStyle,
                        Border3DSide.Left);
                }

                if ((_borderSides & ToolStripStatusLabelBorderSides.Right) == ToolStripStatusLabelBorderSides.Right)
                {
                    ControlPaint.DrawBorder3D(
                        e.Graphics,
                        new Rectangle(0, 0, Width, Height),
                        _borderStyle,
                        Border3DSide.Right);
                }

                if ((_borderSides & ToolStripStatusLabelBorderSides.Top) == ToolStripStatusLabelBorderSides.Top)
                {
                    ControlPaint.DrawBorder3D(
                        e.Graphics,
                        new Rectangle(0, 0, Width, Height),
                        _borderStyle,
                        Border3DSide.Top);
                }
            }
        }
    }
}
