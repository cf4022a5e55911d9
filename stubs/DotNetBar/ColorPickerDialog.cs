// Stand-in for the DotNetBar library (not served by any registry): ColorPickerDialog and LocalizationManager / LocalizationKeys on plain WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.DotNetBar
{
    /// <summary>Keys of the colour dialog's texts (values are the key names).</summary>
    public static class LocalizationKeys
    {
        public const string ColorPickerCaption = nameof(ColorPickerCaption);
        public const string ColorPickerTabStandard = nameof(ColorPickerTabStandard);
        public const string ColorPickerTabCustom = nameof(ColorPickerTabCustom);
        public const string ColorPickerDialogOKButton = nameof(ColorPickerDialogOKButton);
        public const string ColorPickerDialogCancelButton = nameof(ColorPickerDialogCancelButton);
        public const string ColorPickerDialogNewColorLabel = nameof(ColorPickerDialogNewColorLabel);
        public const string ColorPickerDialogCurrentColorLabel = nameof(ColorPickerDialogCurrentColorLabel);
        public const string ColorPickerDialogStandardColorsLabel = nameof(ColorPickerDialogStandardColorsLabel);
        public const string ColorPickerDialogCustomColorsLabel = nameof(ColorPickerDialogCustomColorsLabel);
        public const string ColorPickerDialogRedLabel = nameof(ColorPickerDialogRedLabel);
        public const string ColorPickerDialogGreenLabel = nameof(ColorPickerDialogGreenLabel);
        public const string ColorPickerDialogBlueLabel = nameof(ColorPickerDialogBlueLabel);
        public const string ColorPickerDialogColorModelLabel = nameof(ColorPickerDialogColorModelLabel);
        public const string ColorPickerDialogRgbLabel = nameof(ColorPickerDialogRgbLabel);
    }

    /// <summary>No translations are registered: every key gives "" (callers then keep the dialog's own text).</summary>
    public sealed class LocalizationManager : IDisposable
    {
        public string GetLocalizedString(string key) => "";
        public void Dispose() { }
    }

    /// <summary>Colour chooser: a palette tab and an RGB tab, swatches of the new and the current colour, OK / Cancel.
    /// The parts are public fields so a subclass (or caller) can relabel them.</summary>
    public class ColorPickerDialog : Form
    {
        /// <summary>
        /// This stub's default texts are in Russian, while DotNetBar's own dialog comes with
        /// English texts.
        /// </summary>
        public Button buttonOK = new Button { Text = "ОК", DialogResult = DialogResult.OK };
        public Button buttonCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
        public Label labelNewColor = new Label { Text = "Новый" }, labelCurrentColor = new Label { Text = "Текущий" };
        public Label labelStandardColors = new Label { Text = "Стандартные цвета:" }, labelCustomColors = new Label { Text = "Свой цвет:" };
        public Label labelRed = new Label { Text = "Красный:" }, labelGreen = new Label { Text = "Зелёный:" }, labelBlue = new Label { Text = "Синий:" };
        public Label labelColorModel = new Label { Text = "Модель:" };
        public ComboBox comboColorModel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TabPage tabItemStandard = new TabPage("Стандартные"), tabItemCustom = new TabPage("Другие");
        readonly Panel _newSwatch = new Panel { BorderStyle = BorderStyle.FixedSingle }, _currentSwatch = new Panel { BorderStyle = BorderStyle.FixedSingle };
        readonly NumericUpDown _red = Channel(), _green = Channel(), _blue = Channel();
        Color _new, _current;
        bool _syncing;

        public ColorPickerDialog()
        {
            Text = "Цвета";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 250);
            var tabs = new TabControl { Bounds = new Rectangle(8, 8, 220, 234) };
            tabs.TabPages.Add(tabItemStandard);
            tabs.TabPages.Add(tabItemCustom);
            labelStandardColors.Bounds = new Rectangle(6, 6, 200, 16);
            tabItemStandard.Controls.Add(labelStandardColors);
            int[] levels = { 0, 85, 170, 255 };
            for (int i = 0; i < 64; i++)
            {
                var swatch = new Panel { BackColor = Color.FromArgb(levels[i / 16], levels[i / 4 % 4], levels[i % 4]), BorderStyle = BorderStyle.FixedSingle, Bounds = new Rectangle(6 + i % 8 * 24, 26 + i / 8 * 22, 20, 18), Cursor = Cursors.Hand };
                swatch.Click += (s, e) => NewColor = ((Control)s).BackColor;
                swatch.DoubleClick += (s, e) => { NewColor = ((Control)s).BackColor; DialogResult = DialogResult.OK; };
                tabItemStandard.Controls.Add(swatch);
            }
            // This stub offers RGB as the only colour model, while DotNetBar's dialog also lists
            // HSL.
            comboColorModel.Items.Add("RGB");
            comboColorModel.SelectedIndex = 0;
            labelCustomColors.Bounds = new Rectangle(6, 6, 200, 16);
            labelColorModel.Bounds = new Rectangle(6, 32, 80, 16); comboColorModel.Bounds = new Rectangle(90, 29, 110, 21);
            tabItemCustom.Controls.AddRange(new Control[] { labelCustomColors, labelColorModel, comboColorModel });
            var channels = new[] { (labelRed, _red), (labelGreen, _green), (labelBlue, _blue) };
            for (int i = 0; i < 3; i++)
            {
                channels[i].Item1.Bounds = new Rectangle(6, 64 + i * 30, 80, 16);
                channels[i].Item2.Bounds = new Rectangle(90, 61 + i * 30, 70, 20);
                channels[i].Item2.ValueChanged += (s, e) => { if (!_syncing) NewColor = Color.FromArgb((int)_red.Value, (int)_green.Value, (int)_blue.Value); };
                tabItemCustom.Controls.Add(channels[i].Item1);
                tabItemCustom.Controls.Add(channels[i].Item2);
            }
            labelNewColor.Bounds = new Rectangle(238, 30, 84, 16); _newSwatch.Bounds = new Rectangle(238, 48, 84, 32);
            labelCurrentColor.Bounds = new Rectangle(238, 90, 84, 16); _currentSwatch.Bounds = new Rectangle(238, 108, 84, 32);
            buttonOK.Bounds = new Rectangle(238, 186, 84, 24); buttonCancel.Bounds = new Rectangle(238, 216, 84, 24);
            Controls.AddRange(new Control[] { tabs, labelNewColor, _newSwatch, labelCurrentColor, _currentSwatch, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        static NumericUpDown Channel() => new NumericUpDown { Maximum = 255 };

        /// <summary>The colour shown as "current"; it is also where NewColor starts.</summary>
        public Color CurrentColor
        {
            get => _current;
            set { _current = value; _currentSwatch.BackColor = value.IsEmpty ? SystemColors.Control : value; NewColor = value; }
        }

        /// <summary>The chosen colour.</summary>
        public Color NewColor
        {
            get => _new;
            set
            {
                _new = value;
                _newSwatch.BackColor = value.IsEmpty ? SystemColors.Control : value;
                _syncing = true;
                _red.Value = value.R; _green.Value = value.G; _blue.Value = value.B;
                _syncing = false;
            }
        }

        /// <summary>Look preset of the original; it has no effect here.</summary>
        public void SetStyle(eDotNetBarStyle style) { }
    }
}
