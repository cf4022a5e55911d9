// Stand-in for the DotNetBar library (not served by any registry): TextBoxX (text box with two custom buttons and a watermark) on plain WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.DotNetBar.Controls
{
    /// <summary>Settings of one custom button; Visible is the stored setting, not the control's shown state.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class InputButtonSettings
    {
        readonly Action _changed;
        bool _visible;
        int _position;
        internal readonly Label Button = new Label { Text = "...", Visible = false, Cursor = Cursors.Default, BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Control, TextAlign = ContentAlignment.MiddleCenter }; // a Label: Mono clips a Button's text at text-box height
        internal InputButtonSettings(Action changed, int position) { _changed = changed; _position = position; }

        public bool Visible { get => _visible; set { _visible = value; _changed(); } }
        public string Text { get => Button.Text; set => Button.Text = value; }
        public int DisplayPosition { get => _position; set { _position = value; _changed(); } }
    }

    /// <summary>TextBox with ButtonCustom / ButtonCustom2 as child buttons at the right edge and a grey watermark while empty.</summary>
    public class TextBoxX : TextBox
    {
        readonly Label _watermark = new Label { ForeColor = SystemColors.GrayText, BackColor = Color.Transparent, AutoSize = false, Cursor = Cursors.IBeam };

        public TextBoxX()
        {
            ButtonCustom = new InputButtonSettings(LayoutButtons, 0);
            ButtonCustom2 = new InputButtonSettings(LayoutButtons, 1);
            ButtonCustom.Button.Click += (s, e) => ButtonCustomClick?.Invoke(this, EventArgs.Empty);
            ButtonCustom2.Button.Click += (s, e) => ButtonCustom2Click?.Invoke(this, EventArgs.Empty);
            _watermark.Click += (s, e) => Focus();
            Controls.Add(ButtonCustom.Button);
            Controls.Add(ButtonCustom2.Button);
            Controls.Add(_watermark);
            LayoutButtons();
        }

        /// <summary>
        /// Border is only stored and this stub draws no border from it, unlike the library's
        /// TextBoxX, which paints its border from this style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementStyle Border { get; } = new ElementStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputButtonSettings ButtonCustom { get; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputButtonSettings ButtonCustom2 { get; }
        public string WatermarkText { get => _watermark.Text; set { _watermark.Text = value; UpdateWatermark(); } }

        public event EventHandler ButtonCustomClick, ButtonCustom2Click;

        void LayoutButtons()
        {
            if (ButtonCustom2 == null) return;
            int size = ClientSize.Height, right = ClientSize.Width;
            var order = ButtonCustom2.DisplayPosition < ButtonCustom.DisplayPosition ? new[] { ButtonCustom, ButtonCustom2 } : new[] { ButtonCustom2, ButtonCustom };
            foreach (var b in order)
            {
                b.Button.Visible = b.Visible;
                if (!b.Visible) continue;
                int width = Math.Max(size, TextRenderer.MeasureText(b.Text, b.Button.Font).Width + 6);
                right -= width;
                b.Button.Bounds = new Rectangle(right, 0, width, size);
            }
            _watermark.Bounds = new Rectangle(1, 1, Math.Max(0, right - 2), Math.Max(0, size - 2));
            _watermark.TextAlign = TextAlign == HorizontalAlignment.Center ? ContentAlignment.MiddleCenter : TextAlign == HorizontalAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            UpdateWatermark();
        }

        void UpdateWatermark() => _watermark.Visible = !string.IsNullOrEmpty(_watermark.Text) && string.IsNullOrEmpty(Text) && !Focused;

        protected override void OnResize(EventArgs e) { base.OnResize(e); LayoutButtons(); }
        protected override void OnTextAlignChanged(EventArgs e) { base.OnTextAlignChanged(e); LayoutButtons(); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); UpdateWatermark(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _watermark.Visible = false; }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); UpdateWatermark(); }
    }
}
