/*
 * Lets the user pick hours of the day on a strip of 24 cells and stores the choice as a 24-bit
 * mask. A left press starts a stroke, and the pressed hour decides whether the stroke turns hours
 * on or off. Each move redraws the range from the press to the cursor over the mask saved at the
 * press, so pulling back restores cells that the stroke had passed. Mask changes during a stroke
 * raise no event, and ValueChanged fires once on release. Ctrl+click and Space switch the whole
 * day and notify at once. OnPaint and HitTestHour repeat the same layout arithmetic, so both must
 * change together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.UI.Controls
{
    /// <summary>
    /// 24 кнопки 00–23: <see cref="HoursMask"/> — 24 бита (бит i ⬄ час i). Клик и протяжка — заливка непрерывного
    /// диапазона; Ctrl+клик — полный день / полностью пусто.
    /// </summary>
    public sealed class HoursRulerControl : Control
    {
        private const int Hours = 24;
        /// <summary>
        /// SetMaskInternal ANDs every incoming value with this, which clears bits 24–31 and the
        /// sign bit; for example, -1 becomes 0xFFFFFF.
        /// </summary>
        private const int MaskAll = 0xFFFFFF; // ровно 24 бита

        private const int CellGap = 1;
        /// <summary>
        /// At this minimum, 24 cells plus 23 gaps take 10*24+23 = 263 pixels. In a narrower
        /// control, startX clamps to the left edge and the later cells are clipped on the right.
        /// </summary>
        private const int MinCellWidth = 10;

        /// <summary>
        /// Raised by the HoursMask setter only when the masked value actually changes, and once at
        /// the end of every stroke, even a stroke that left the mask as it was.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Множество включённых часов: бит 0–23 — час 0–23.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HoursMask
        {
            get { return _mask; }
            set { SetMaskInternal(value, raiseEvent: true); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllEnabled
        {
            get { return _mask == MaskAll; }
            // Setting false clears every hour rather than undoing the last full-day switch.
            set { HoursMask = value ? MaskAll : 0; }
        }

        private int _mask;
        private bool _isDragging;
        /// <summary>
        /// -1 here and in _dragCurrentHour means no stroke is in progress; OnPaint and
        /// ApplyDragRange then do nothing drag-related.
        /// </summary>
        private int _dragStartHour = -1;
        private int _dragCurrentHour = -1;
        /// <summary>
        /// True when the stroke turns hours on, false when it turns them off.
        /// </summary>
        private bool _dragPaintValue;
        /// <summary>
        /// Snapshot taken at the press; ApplyDragRange rebuilds every step from it.
        /// </summary>
        private int _maskBeforeDrag;
        /// <summary>
        /// -1 when the cursor is over no cell: the margin, a gap or outside the control.
        /// </summary>
        private int _hoverHour = -1;

        public HoursRulerControl()
        {
            // Selectable with TabStop lets the control take focus, so Space reaches OnKeyDown.
            // ResizeRedraw is needed because the cell width depends on the control's width.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                     | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                     | ControlStyles.Selectable, true);
            TabStop = true;
            Height = 34;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.Clear(BackColor);

            var rc = ClientRectangle;
            // The 2-pixel margin must match the one in HitTestHour.
            rc.Inflate(-2, -2);
            if (rc.Width <= 0 || rc.Height <= 0)
                return;

            // Example: width 300 gives rc.Width 296 and cellW (296-23)/24 = 11. Then total =
            // 264+23 = 287 and startX = 2+(296-287)/2 = 6, so the strip is centred.
            int cellW = Math.Max(MinCellWidth,
                (rc.Width - (Hours - 1) * CellGap) / Hours);
            int total = cellW * Hours + (Hours - 1) * CellGap;
            int startX = rc.X + Math.Max(0, (rc.Width - total) / 2);

            // The overlay spans from the left edge of the lower hour to the right edge of the
            // higher one, gaps included, whichever way the stroke runs.
            Rectangle? dragRange = null;
            if (_isDragging && _dragStartHour >= 0 && _dragCurrentHour >= 0)
            {
                int lo = Math.Min(_dragStartHour, _dragCurrentHour);
                int hi = Math.Max(_dragStartHour, _dragCurrentHour);
                int left = startX + lo * (cellW + CellGap);
                int right = startX + hi * (cellW + CellGap) + cellW;
                dragRange = new Rectangle(left, rc.Y, right - left, rc.Height);
            }

            var onColor = ControlPaint.Light(SystemColors.ControlDark, 0.55f);
            var hoverFill = Color.FromArgb(30, 0, 0, 0);
            var dragFill = Color.FromArgb(35, 0, 0, 0);
            using (var borderDark = new Pen(SystemColors.ControlDarkDark))
            using (var borderIdle = new Pen(SystemColors.ControlDark))
            using (var brushOn = new SolidBrush(onColor))
            using (var brushOff = new SolidBrush(BackColor))
            using (var brushHover = new SolidBrush(hoverFill))
            using (var brushDrag = new SolidBrush(dragFill))
            using (var textBrush = new SolidBrush(SystemColors.ControlText))
            using (var strFmt = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // The first pass fills the cells. The drag overlay is then laid over them before
                // the second pass, so labels and hover frames stay on top.
                for (int h = 0; h < Hours; h++)
                {
                    int cellX = startX + h * (cellW + CellGap);
                    var square = new Rectangle(cellX, rc.Y, cellW, rc.Height);

                    bool on = IsHourOn(h);
                    g.FillRectangle(on ? brushOn : brushOff, square);
                }

                if (dragRange != null)
                    g.FillRectangle(brushDrag, dragRange.Value);

                for (int h = 0; h < Hours; h++)
                {
                    int cellX = startX + h * (cellW + CellGap);
                    var square = new Rectangle(cellX, rc.Y, cellW, rc.Height);

                    bool hov = h == _hoverHour;
                    if (hov)
                    {
                        g.FillRectangle(brushHover, square);
                        g.DrawRectangle(borderDark, square);
                    }

                    // Labels are two digits, 00 to 23.
                    g.DrawString(h.ToString("00"), Font, textBrush, square, strFmt);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // MouseEnter carries no coordinates, so the screen cursor position is converted to
            // client coordinates.
            UpdateHoverHour(PointToClient(Cursor.Position));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hoverHour != -1)
            {
                _hoverHour = -1;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While dragging, the hover highlight stays where it was when the press happened.
            if (!_isDragging)
            {
                UpdateHoverHour(e.Location);
            }
            else
            {
                int h = HitTestHour(e.Location);
                // Over a gap, the margin or (with capture) outside the control, the stroke keeps
                // its last hour.
                if (h < 0)
                    return;
                // The mask is recomputed only when the cursor enters a different hour.
                if (_dragCurrentHour != h)
                {
                    _dragCurrentHour = h;
                    ApplyDragRange();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any button gives the control focus, even though only the left one acts.
            Focus();
            if (e.Button != MouseButtons.Left)
                return;

            int hour = HitTestHour(e.Location);
            if (hour < 0)
                return;

            bool ctrl = (ModifierKeys & Keys.Control) == Keys.Control;
            if (ctrl)
            {
                // The target is the opposite of the clicked hour: clicking a lit hour clears the
                // whole day, and clicking a dark one fills it. No stroke starts.
                bool targetOn = !IsHourOn(hour);
                HoursMask = targetOn ? MaskAll : (int)0;

                return;
            }

            _isDragging = true;
            _dragStartHour = hour;
            _dragCurrentHour = hour;
            _maskBeforeDrag = _mask;
            // Pressing on a dark hour makes the stroke paint hours on; pressing on a lit hour
            // makes it erase them.
            _dragPaintValue = ((_maskBeforeDrag >> hour) & 1) == 0;
            // Applied at once, so the pressed cell flips on the press itself.
            ApplyDragRange();
            // Capture keeps moves and the release arriving when the cursor leaves the control.
            Capture = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            // A release after a Ctrl+click or after a press outside the cells started no stroke
            // and is ignored.
            if (!_isDragging)
                return;

            _isDragging = false;
            Capture = false;
            // Resetting to -1 stops the overlay from drawing and makes later ApplyDragRange calls
            // no-ops.
            _dragStartHour = _dragCurrentHour = -1;
            Invalidate();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space)
            {
                // A partly filled day is not AllEnabled, so Space fills it; only a full day is
                // cleared.
                AllEnabled = !AllEnabled;
                e.Handled = true;
            }
        }

        private void ApplyDragRange()
        {
            if (!_isDragging || _dragStartHour < 0 || _dragCurrentHour < 0)
                return;

            // Rebuilding from the snapshot makes the stroke reversible. For example, press on dark
            // hour 5 and drag to 9 to light 5–9; moving back to 7 recomputes from the snapshot, so
            // 8 and 9 return to their earlier state.
            int m = _maskBeforeDrag;
            SetRangeInMask(ref m, _dragStartHour, _dragCurrentHour, _dragPaintValue);
            // No event here; OnMouseUp raises one for the whole stroke.
            SetMaskInternal(m, raiseEvent: false);
        }

        private void UpdateHoverHour(Point p)
        {
            // Repaints only when the hovered hour changes.
            int h = HitTestHour(p);
            if (h == _hoverHour)
                return;
            _hoverHour = h;
            Invalidate();
        }

        private int HitTestHour(Point p)
        {
            var rc = ClientRectangle;
            rc.Inflate(-2, -2);
            if (rc.Width <= 0 || rc.Height <= 0)
                return -1;

            // Same layout as OnPaint. Points in the margin, in a 1-pixel gap or past the last cell
            // return -1.
            int cellW = Math.Max(MinCellWidth,
                (rc.Width - (Hours - 1) * CellGap) / Hours);
            int total = cellW * Hours + (Hours - 1) * CellGap;
            int startX = rc.X + Math.Max(0, (rc.Width - total) / 2);
            for (int h = 0; h < Hours; h++)
            {
                int cellX = startX + h * (cellW + CellGap);
                var square = new Rectangle(cellX, rc.Y, cellW, rc.Height);
                if (square.Contains(p))
                {
                    return h;
                }
            }

            return -1;
        }

        private bool IsHourOn(int h)
        {
            return ((_mask >> h) & 1) != 0;
        }

        private void SetMaskInternal(int value, bool raiseEvent)
        {
            // The value is masked before the comparison, so values that differ only above bit 23
            // count as equal and raise nothing.
            int m = value & MaskAll;
            if (_mask == m)
                return;
            _mask = m;
            Invalidate();
            if (raiseEvent)
                ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets or clears bits a through b inclusive, in either order, for example a=9 and b=5
        /// gives bits 5–9. Both bounds must be 0–23 to stay inside the mask.
        /// </summary>
        private static void SetRangeInMask(ref int mask, int a, int b, bool on)
        {
            int lo = Math.Min(a, b);
            int hi = Math.Max(a, b);
            for (int h = lo; h <= hi; h++)
            {
                int bit = 1 << h;
                mask = on ? (mask | bit) : (mask & ~bit);
            }
        }
    }
}
