/*
 * A button that can stay pressed and can show a menu arrow at its right edge. OnClick toggles
 * Checked when CheckOnClick is set, and the setter repaints and raises CheckedChanged only when
 * the value really changes. A left release inside the arrow strip opens ContextMenuStrip under the
 * button and skips the base mouse-up handling, so the click path and Checked are left alone.
 * OnPaint draws the pressed highlight and the arrow over the normal button face.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.UI.Controls
{
    /// <summary>
    /// Кнопка с фиксацией нажатия и необязательной стрелкой меню (ContextMenuStrip)
    /// </summary>
    public class SplitButton : Button
    {
        /// <summary>
        /// Width in pixels of the arrow strip. Hit testing and painting both use it, so the
        /// clickable area matches the drawn one.
        /// </summary>
        private const int SplitWidth = 12;

        private bool _checked;

        public event EventHandler CheckedChanged;

        [DefaultValue(false)]
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // An equal value returns early, so assigning the same value neither repaints nor
                // raises CheckedChanged.
                if (_checked == value)
                    return;

                _checked = value;
                Invalidate();
                OnCheckedChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Переключать Checked при каждом нажатии
        /// </summary>
        [DefaultValue(true)]
        public bool CheckOnClick { get; set; } = true;

        /// <summary>
        /// Показывать стрелку, открывающую ContextMenuStrip
        /// </summary>
        [DefaultValue(true)]
        public bool ShowDropDown { get; set; } = true;

        /// <summary>
        /// The arrow needs both the flag and a menu; without a ContextMenuStrip the whole surface
        /// acts as a plain button.
        /// </summary>
        private bool HasDropDown => ShowDropDown && ContextMenuStrip != null;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Нажатие на стрелку открывает меню вместо нажатия кнопки
            if (HasDropDown && mevent.Button == MouseButtons.Left && mevent.X >= Width - SplitWidth)
            {
                // The point (0, Height) is in the button's client coordinates, so the menu opens
                // flush under its bottom-left corner.
                ContextMenuStrip.Show(this, new Point(0, Height));
                return;
            }

            base.OnMouseUp(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            if (CheckOnClick)
            {
                // Toggling before base.OnClick means Click handlers already see the new Checked
                // value.
                Checked = !Checked;
            }

            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            var g = pevent.Graphics;
            if (_checked)
            {
                // An alpha of 60 out of 255 lets the base button's face and text show through the
                // highlight.
                using (var brush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight)))
                using (var pen = new Pen(SystemColors.Highlight))
                {
                    // Starting at 1 with Width - 3 keeps the outline inside the client area: on a
                    // 75×23 button it spans x 1..73 and y 1..21.
                    g.FillRectangle(brush, 1, 1, Width - 3, Height - 3);
                    g.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                }
            }

            if (HasDropDown)
            {
                var x = Width - SplitWidth;
                g.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
                var middle = x + SplitWidth / 2;
                var top = Height / 2 - 1;
                // A downward triangle 7 pixels wide and 4 high. For a 75×23 button, x = 63, middle
                // = 69 and top = 10, giving the points (66,10), (73,10) and (69,14).
                g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(middle - 3, top), new Point(middle + 4, top), new Point(middle, top + 4) });
            }
        }
    }
}
