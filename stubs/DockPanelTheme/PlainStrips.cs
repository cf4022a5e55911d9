// Stand-in for a DockPanelSuite theme package (ThemeVS2005/2012/2015, not served by the registry): plain tab strip, pane caption and auto-hide strip.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking.Themes
{
    /// <summary>A content that wants its tab text drawn in its own colour (null or Color.Empty: the default colour).</summary>
    public interface ITabLabelColor
    {
        Color? LabelColor { get; }
    }

    /// <summary>Tabs of a pane: documents on top, tool windows at the bottom. Clicks, drag, middle-click close and the
    /// right-click tab menu are the base class's; this draws the tabs and the close cross of the active document.</summary>
    internal sealed class PlainPaneStrip : DockPaneStripBase
    {
        private const TextFormatFlags TextFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;

        public PlainPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            // The client repaints a tab's label colour with Pane.Invalidate()/Refresh().
            pane.Invalidated += (s, e) => Invalidate();
        }

        private bool IsDocument => Appearance == DockPane.AppearanceStyle.Document;
        private bool ShowIcon => IsDocument && DockPane.DockPanel.ShowDocumentIcon;

        protected override int MeasureHeight() => Font.Height + (IsDocument ? 10 : 8);

        /// <summary>
        /// This only repaints. Tabs never scroll here because TabRects shrinks them to fit.
        /// DockPanelSuite's VS2005 strip instead shifts its tabs so that the requested one comes
        /// into view.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content) => Invalidate();

        protected override void OnRefreshChanges()
        {
            // Mono has no Win32 focus hooks, so DockPanel.ActiveDocument would not follow a document that Activate() brings
            // forward either (a new window, a click inside a map); resuming the panel's focus tracking refreshes it.
            var panel = DockPane.DockPanel;
            if (IsDocument && DockPane.ActiveContent != null && panel.ActiveDocument != DockPane.ActiveContent)
            {
                panel.SuspendLayout(true);
                panel.ResumeLayout(true, true);
            }
            Invalidate();
        }

        private Rectangle[] TabRects()
        {
            var widths = Tabs.Select(t => TextRenderer.MeasureText(t.Content.DockHandler.TabText ?? "", Font).Width + 12
                + (ShowIcon ? 18 : 0) + (IsDocument && t.Content.DockHandler.CloseButtonVisible ? 16 : 0)).ToArray();
            int avail = ClientSize.Width - 4, total = widths.Sum(), x = 2, y = IsDocument ? 3 : 0;
            var rects = new Rectangle[widths.Length];
            for (int i = 0; i < widths.Length; i++)
            {
                // Tabs too wide for the strip are shrunk in proportion, to no less than 24 pixels
                // each. For example, with a client width of 204, avail is 200; three tabs of 100
                // (total 300) become 100*200/300 = 66 each. DockPanelSuite's theme strips keep tab
                // widths and reach the rest through scrolling or a window-list button, which this
                // strip does not have.
                int w = total > avail && total > 0 ? System.Math.Max(24, widths[i] * avail / total) : widths[i];
                rects[i] = new Rectangle(x, y, w, Height - 3);
                x += w;
            }
            return rects;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            int i = Tabs.IndexOf(tab);
            return i < 0 ? Rectangle.Empty : TabRects()[i];
        }

        protected override int HitTest(Point point) => System.Array.FindIndex(TabRects(), r => r.Contains(point));

        public override GraphicsPath GetOutline(int index)
        {
            var path = new GraphicsPath();
            path.AddRectangle(RectangleToScreen(TabRects()[index]));
            return path;
        }

        private Rectangle CloseRect(Rectangle tab) => new Rectangle(tab.Right - 16, tab.Y + (tab.Height - 10) / 2, 10, 10);

        private int ActiveIndex => Tabs.IndexOf(DockPane.ActiveContent);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var panel = DockPane.DockPanel;
            base.OnMouseDown(e);
            // Mono has no Win32 focus hooks, so DockPanel.ActiveDocument (and ActiveDocumentChanged) would not follow
            // a tab click; resuming the panel's focus tracking refreshes it.
            panel.SuspendLayout(true);
            panel.ResumeLayout(true, true);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int i = ActiveIndex;
            if (e.Button == MouseButtons.Left && IsDocument && i >= 0 && Tabs[i].Content.DockHandler.CloseButtonVisible
                && Tabs[i].Content.DockHandler.CloseButton && CloseRect(TabRects()[i]).Contains(e.Location))
                TryCloseTab(i);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(SystemColors.Control);
            var rects = TabRects();
            int active = ActiveIndex;
            if (IsDocument)
                g.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
            for (int i = 0; i < rects.Length; i++)
            {
                var r = rects[i];
                var handler = Tabs[i].Content.DockHandler;
                if (i == active)
                {
                    g.FillRectangle(SystemBrushes.Window, r);
                    if (IsDocument && DockPane.IsActiveDocumentPane)
                        g.FillRectangle(SystemBrushes.Highlight, r.X, r.Y, r.Width, 2);
                }
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - (IsDocument ? 0 : 1));
                var text = new Rectangle(r.X + 6, r.Y, r.Width - 8, r.Height);
                if (ShowIcon && handler.Icon != null)
                {
                    g.DrawIcon(handler.Icon, new Rectangle(text.X, r.Y + (r.Height - 16) / 2, 16, 16));
                    text.X += 18;
                    text.Width -= 18;
                }
                if (IsDocument && handler.CloseButtonVisible)
                {
                    text.Width -= 16;
                    if (i == active)
                    {
                        var c = CloseRect(r);
                        using (var pen = new Pen(handler.CloseButton ? SystemColors.ControlText : SystemColors.GrayText, 1.6f))
                        {
                            g.DrawLine(pen, c.Left, c.Top, c.Right, c.Bottom);
                            g.DrawLine(pen, c.Left, c.Bottom, c.Right, c.Top);
                        }
                    }
                }
                var color = (Tabs[i].Content as ITabLabelColor)?.LabelColor;
                TextRenderer.DrawText(g, handler.TabText, Font, text, color.HasValue && color.Value.A != 0 ? color.Value : SystemColors.ControlText, TextFlags);
            }
        }
    }

    /// <summary>Caption of a tool-window pane: text, auto-hide pin and close cross. Dragging is the base class's.</summary>
    internal sealed class PlainPaneCaption : DockPaneCaptionBase
    {
        public PlainPaneCaption(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected override int MeasureHeight() => Font.Height + 6;

        protected override void OnRefreshChanges() => Invalidate();

        /// <summary>
        /// The caption has only the close and pin buttons. DockPanelSuite's VS2005 caption also
        /// shows an options button that opens the active content's tab menu, and no such button is
        /// drawn or handled here.
        /// </summary>
        private DockContentHandler Handler => DockPane.ActiveContent?.DockHandler;
        private bool HasClose => Handler != null && Handler.CloseButtonVisible;
        private bool HasPin => Handler != null && !DockPane.IsFloat && Handler.IsDockStateValid(DockHelper.ToggleAutoHideState(DockPane.DockState));
        private Rectangle CloseRect => new Rectangle(Width - Height, 2, Height - 4, Height - 4);
        private Rectangle PinRect => new Rectangle(Width - (HasClose ? 2 : 1) * Height, 2, Height - 4, Height - 4);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && HasClose && CloseRect.Contains(e.Location))
            {
                if (Handler.CloseButton)
                    DockPane.CloseActiveContent();
                return;
            }
            if (e.Button == MouseButtons.Left && HasPin && PinRect.Contains(e.Location))
            {
                DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState);
                if (DockPane.IsAutoHide)
                    DockPane.DockPanel.ActiveAutoHideContent = null;
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            bool active = DockPane.IsActivated;
            g.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            var fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            int buttons = (HasClose ? 1 : 0) + (HasPin ? 1 : 0);
            TextRenderer.DrawText(g, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - 6 - buttons * Height, Height), fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            using (var pen = new Pen(fore, 1.6f))
            {
                if (HasClose)
                {
                    var c = Rectangle.Inflate(CloseRect, -4, -4);
                    g.DrawLine(pen, c.Left, c.Top, c.Right, c.Bottom);
                    g.DrawLine(pen, c.Left, c.Bottom, c.Right, c.Top);
                }
                if (HasPin)
                {
                    // A push-pin: upright while docked, lying while auto-hidden.
                    var p = Rectangle.Inflate(PinRect, -4, -4);
                    int cx = p.X + p.Width / 2, cy = p.Y + p.Height / 2;
                    if (DockPane.IsAutoHide)
                    {
                        g.DrawRectangle(pen, cx, p.Y + 2, p.Width / 2, p.Height - 4);
                        g.DrawLine(pen, p.X, cy, cx, cy);
                        g.DrawLine(pen, cx, p.Y, cx, p.Bottom);
                    }
                    else
                    {
                        g.DrawRectangle(pen, p.X + 2, p.Y, p.Width - 4, p.Height / 2);
                        g.DrawLine(pen, cx, cy, cx, p.Bottom);
                        g.DrawLine(pen, p.X, cy, p.Right, cy);
                    }
                }
            }
        }
    }

    /// <summary>Tabs of auto-hidden panes along the panel's edges. Clicks and hover are the base class's.</summary>
    internal sealed class PlainAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] States = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

        public PlainAutoHideStrip(DockPanel panel) : base(panel)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected override int MeasureHeight() => Font.Height + 8;

        protected override void OnRefreshChanges() => Invalidate();

        // The strip spans the whole panel and relies on its Region, which Mono does not apply to child windows:
        // kept behind the dock windows, only the bare edges where its tabs lie stay visible and clickable.
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                Parent.Layout += (s, a) =>
                {
                    var controls = Parent?.Controls;
                    if (controls != null && controls.GetChildIndex(this) != controls.Count - 1)
                        SendToBack();
                };
        }

        private static bool IsVertical(DockState s) => s == DockState.DockLeftAutoHide || s == DockState.DockRightAutoHide;

        private IEnumerable<(Tab tab, Rectangle rect, DockState state)> Items()
        {
            foreach (var s in States)
            {
                var strip = GetTabStripRectangle(s);
                int pos = IsVertical(s) ? strip.Top : strip.Left;
                foreach (Pane pane in GetPanes(s))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        int len = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 16;
                        yield return (tab, IsVertical(s) ? new Rectangle(strip.X, pos, strip.Width, len) : new Rectangle(pos, strip.Y, len, strip.Height), s);
                        pos += len + 2;
                    }
                    pos += 8;
                }
            }
        }

        protected override Rectangle GetTabBounds(Tab tab) => Items().FirstOrDefault(i => i.tab == tab).rect;

        protected override IDockContent HitTest(Point point) => Items().FirstOrDefault(i => i.rect.Contains(point)).tab?.Content;

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(SystemColors.Control);
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                foreach (var (tab, r, s) in Items())
                {
                    g.FillRectangle(tab.Content == DockPanel.ActiveAutoHideContent ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    // Side tabs: text turned a quarter clockwise.
                    if (IsVertical(s))
                    {
                        g.TranslateTransform(r.Right, r.Top);
                        g.RotateTransform(90);
                    }
                    g.DrawString(tab.Content.DockHandler.TabText, Font, SystemBrushes.ControlText,
                        IsVertical(s) ? new RectangleF(0, 0, r.Height, r.Width) : r, format);
                    g.ResetTransform();
                }
            }
        }
    }
}
