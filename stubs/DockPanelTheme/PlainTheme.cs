// Stand-in for a DockPanelSuite theme package (ThemeVS2005/2012/2015, not served by the registry): a plain theme giving DockPanel every factory it asks for.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking.Themes
{
    /// <summary>Plain system-colour theme. Set it before any content is shown: <c>dockPanel.Theme = new PlainTheme();</c></summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            var f = new Factory();
            Extender.DockPaneStripFactory = f;
            Extender.DockPaneCaptionFactory = f;
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.DockWindowFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
            Extender.DockIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
        }

        private sealed class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory,
            DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
            DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory,
            DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IDockOutlineFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new PlainPaneStrip(pane);
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new PlainPaneCaption(pane);
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new PlainAutoHideStrip(panel);
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new PlainAutoHideWindow(panel);
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) => new PlainDockWindow(dockPanel, dockState);
            public SplitterBase CreateSplitterControl(ISplitterHost host) => new PlainSplitter(host);
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new PaneIndicator();
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PanelIndicator(style);
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) => new DockPanel.DockDragHandler.DockIndicator(handler);
            public DockOutlineBase CreateDockOutline() => new Outline();
        }

        private sealed class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
        }

        /// <summary>Splitter of a dock window or of the auto-hide window; dragging it resizes the host.</summary>
        private sealed class PlainSplitter : SplitterBase
        {
            private readonly ISplitterHost _host;
            public PlainSplitter(ISplitterHost host) { _host = host; }
            protected override int SplitterSize => _host.IsDockWindow ? _host.DockPanel.Theme.Measures.SplitterSize : _host.DockPanel.Theme.Measures.AutoHideSplitterSize;
            protected override void StartDrag() => _host.DockPanel.BeginDrag(_host, Parent.RectangleToScreen(Bounds));
        }

        /// <summary>The window an auto-hidden pane slides out in: its splitter on the side away from the strip, the pane in the rest.</summary>
        private sealed class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public PlainAutoHideWindow(DockPanel dockPanel) : base(dockPanel) { }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                var state = DockState;
                m_splitter.Dock = state == DockState.DockLeftAutoHide ? DockStyle.Right : state == DockState.DockRightAutoHide ? DockStyle.Left
                    : state == DockState.DockTopAutoHide ? DockStyle.Bottom : DockStyle.Top;
                base.OnLayout(levent);
                if (ActivePane != null)
                    ActivePane.Bounds = DisplayingRectangle;
            }
        }

        /// <summary>
        /// This stub draws its drop targets as plain system-coloured rectangles, while the
        /// DockPanelSuite theme packages paint their dock indicators from images.
        /// </summary>
        private const int Cell = 32;

        /// <summary>Draws one drop target: a frame with the part it docks to filled.</summary>
        private static void DrawCell(Graphics g, Rectangle r, DockStyle style, bool hot)
        {
            g.FillRectangle(hot ? SystemBrushes.Highlight : SystemBrushes.Window, r);
            g.DrawRectangle(SystemPens.ControlDarkDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            var i = Rectangle.Inflate(r, -7, -7);
            g.DrawRectangle(SystemPens.ControlDarkDark, i);
            int w = i.Width / 3, h = i.Height / 3;
            var part = style == DockStyle.Left ? new Rectangle(i.X, i.Y, w, i.Height) : style == DockStyle.Right ? new Rectangle(i.Right - w, i.Y, w, i.Height)
                : style == DockStyle.Top ? new Rectangle(i.X, i.Y, i.Width, h) : style == DockStyle.Bottom ? new Rectangle(i.X, i.Bottom - h, i.Width, h) : i;
            g.FillRectangle(SystemBrushes.ControlDark, part);
        }

        private sealed class PanelIndicator : Control, DockPanel.IPanelIndicator
        {
            private readonly DockStyle _style;
            private DockStyle _status;
            public PanelIndicator(DockStyle style) { _style = style; Size = new Size(Cell, Cell); }
            public DockStyle Status { get => _status; set { _status = value; Invalidate(); } }
            public DockStyle HitTest(Point pt) => Visible && RectangleToScreen(ClientRectangle).Contains(pt) ? _style : DockStyle.None;
            protected override void OnPaint(PaintEventArgs e) => DrawCell(e.Graphics, ClientRectangle, _style, _status == _style);
        }

        /// <summary>Five drop targets in a cross: top, left, fill, right, bottom.</summary>
        private sealed class PaneIndicator : Control, DockPanel.IPaneIndicator
        {
            private static readonly DockStyle[] Styles = { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom };
            private static readonly Point[] Cells = { new Point(1, 0), new Point(0, 1), new Point(1, 1), new Point(2, 1), new Point(1, 2) };
            private DockStyle _status;
            public PaneIndicator() { Size = new Size(3 * Cell, 3 * Cell); }
            public DockStyle Status { get => _status; set { _status = value; Invalidate(); } }
            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    var path = new GraphicsPath();
                    foreach (var c in Cells)
                        path.AddRectangle(new Rectangle(c.X * Cell, c.Y * Cell, Cell, Cell));
                    return path;
                }
            }
            public DockStyle HitTest(Point pt)
            {
                if (!Visible)
                    return DockStyle.None;
                var p = PointToClient(pt);
                if (p.X < 0 || p.Y < 0)
                    return DockStyle.None;
                int i = System.Array.IndexOf(Cells, new Point(p.X / Cell, p.Y / Cell));
                return i < 0 ? DockStyle.None : Styles[i];
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                for (int i = 0; i < Cells.Length; i++)
                    DrawCell(e.Graphics, new Rectangle(Cells[i].X * Cell, Cells[i].Y * Cell, Cell, Cell), Styles[i], _status == Styles[i]);
            }
        }

        /// <summary>Shows where a dragged pane will land as a translucent window over that area.</summary>
        private sealed class Outline : DockOutlineBase
        {
            private sealed class OutlineForm : Form
            {
                public OutlineForm()
                {
                    FormBorderStyle = FormBorderStyle.None;
                    ShowInTaskbar = false;
                    StartPosition = FormStartPosition.Manual;
                    BackColor = SystemColors.Highlight;
                    Opacity = 0.4;
                }
                protected override bool ShowWithoutActivation => true;
            }

            private OutlineForm _form;

            protected override void OnShow()
            {
                Rectangle r;
                if (DockTo is DockPane pane)
                    r = Part(pane.RectangleToScreen(pane.ClientRectangle), ContentIndex != -1 ? DockStyle.Fill : Dock, 2);
                else if (DockTo is DockPanel panel)
                    r = Part(panel.RectangleToScreen(FlagFullEdge ? panel.DockArea : panel.DocumentWindowBounds), Dock, 4);
                else
                    r = FloatWindowBounds;
                if (_form == null)
                    _form = new OutlineForm();
                _form.Bounds = r;
                if (!_form.Visible)
                    _form.Show();
            }

            protected override void OnClose()
            {
                _form?.Dispose();
                _form = null;
            }

            private static Rectangle Part(Rectangle r, DockStyle dock, int div)
            {
                switch (dock)
                {
                    case DockStyle.Left: return new Rectangle(r.X, r.Y, r.Width / div, r.Height);
                    case DockStyle.Right: return new Rectangle(r.Right - r.Width / div, r.Y, r.Width / div, r.Height);
                    case DockStyle.Top: return new Rectangle(r.X, r.Y, r.Width, r.Height / div);
                    case DockStyle.Bottom: return new Rectangle(r.X, r.Bottom - r.Height / div, r.Width, r.Height / div);
                    default: return r;
                }
            }
        }
    }
}
