/*
 * A settings dialog that loads the update mode, event display flag, calibration delimiter,
 * state-icon choices and geocoding options into its controls when it opens, and writes them back
 * only when OK is clicked. The three icon choices are kept as keys in private fields rather than
 * in controls: click handlers change them through an icon-picker dialog and the paint handlers
 * draw them from the loaded SVG dictionary. The side radio buttons switch pages of a tab control.
 * Cancel discards all edits because nothing is written before buttonOk_Click.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Svg;
using wyDay.Controls;

namespace Dalrilin.UI.Settings
{
    public partial class FormSettings : Form
    {
        private readonly ISettingsRepository _settingsRepository;
        private readonly IUserSettingsRepository _userSettingsRepository;
        private readonly IIconRepository _iconRepository;
        /// <summary>
        /// Color.FromArgb(255, baseColor) takes the color built from the integer and forces its
        /// alpha to 255, so the icon fill is always fully opaque.
        /// </summary>
        private readonly Color _defaultColor = Color.FromArgb(255, Color.FromArgb(327286));
        /// <summary>
        /// Maps an icon key to its SVG markup: paint handlers look up the key and parse the value.
        /// It is filled in FormSettings_Load.
        /// </summary>
        private IDictionary<string, string> _svgIcons;
        
        /// <summary>
        /// Width and height in pixels of each icon drawn in the preview panels.
        /// </summary>
        private const int IconSize = 24;
        private UserProperties _userSettings;
        /// <summary>
        /// Working copies of the chosen icon keys. They change on every pick or removal, and reach
        /// _userSettings only in buttonOk_Click.
        /// </summary>
        private string _movingIcon;
        private string _parkingIcon;
        private string _inactiveIcon;

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        public FormSettings(ISettingsRepository settingsRepository, IEquipmentMarkerAggregateService markerAggregateService)
        {
            _settingsRepository = settingsRepository;
            // Both repositories are taken from the aggregate service once, before
            // InitializeComponent, so they are set before any designer-wired handler can run.
            _userSettingsRepository = markerAggregateService.UserSettings;
            _iconRepository = markerAggregateService.IconRepository;
            InitializeComponent();
        }

        #region Event Handlers

        private void FormSettings_Load(object sender, EventArgs e)
        {
            // PerformClick checks the matching radio button, and the others in the same panel
            // clear. An UpdateType outside the four cases throws instead of leaving the group
            // unset.
            switch (DalrilinApplicationContext.Instance.UpdateType)
            {
                case UpdateType.Automatic:
                    rbUpdateTypeAutomatic.PerformClick();
                    break;
                case UpdateType.CheckAndDownload:
                    rbUpdateTypeCheckAndDownload.PerformClick();
                    break;
                case UpdateType.OnlyCheck:
                    rbUpdateTypeOnlyCheck.PerformClick();
                    break;
                case UpdateType.DoNothing:
                    rbUpdateTypeDoNothing.PerformClick();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            checkBoxAutomaticallyDisplayEvents.Checked =
                DalrilinApplicationContext.Instance.AutomaticallyDisplayEvents;
            // Only ";" and "," are recognised. Any other stored value leaves both delimiter
            // buttons unchecked, and buttonOk_Click then writes no delimiter, so the stored value
            // stays.
            switch (_settingsRepository.CalibrationDelimiter)
            {
                case ";":
                    rbSemicolon.PerformClick();
                    break;
                case ",":
                    rbComma.PerformClick();
                    break;
            }
            // The icon dictionary is loaded before the icon keys, so the paint handlers can
            // resolve the keys once the panels are drawn.
            _svgIcons = _iconRepository.GetStateIcons();
            _userSettings = _userSettingsRepository.Get();
            checkBoxUseStateIcons.Checked = _userSettings.EquipmentVisualization.UseStateIcons;
            _movingIcon = _userSettings.EquipmentVisualization.MovingIcon;
            _parkingIcon = _userSettings.EquipmentVisualization.ParkingIcon;
            _inactiveIcon = _userSettings.EquipmentVisualization.InactiveIcon;
            checkBoxBlurInactive.Checked = _userSettings.EquipmentVisualization.BlurInactive;
            tbAddress.Text = _userSettings.GeocodingSettings.AddressFormat;
            cbUseGeofencesForAddresses.Checked = _userSettings.GeocodingSettings.UseGeofencesForAddresses;
            cbAddGeofenceDescriptionToAddress.Checked =
                _userSettings.GeocodingSettings.AddGeofenceDescriptionToAddress;
        }

        /// <summary>
        /// The tab control's headers are shrunk to 1 pixel in the designer, so these radio buttons
        /// are the visible way to switch pages. Each handler runs for both check and uncheck, and
        /// the button being checked sets the final page.
        /// </summary>
        private void rbCommon_CheckedChanged(object sender, EventArgs e)
        {
            tabControl.SelectedTab = tabPageCommon;
        }

        private void rbEquipments_CheckedChanged(object sender, EventArgs e)
        {
            tabControl.SelectedTab = tabPageEquipment;
        }
        
        private void rbGeocoding_CheckedChanged(object sender, EventArgs e)
        {
            tabControl.SelectedTab = tabPageGeocoding;
        }
        
        private void panelMovingIcon_Paint(object sender, PaintEventArgs e)
        {
            // An empty key, or a key missing from the dictionary, leaves the panel blank. This is
            // how a removed icon looks.
            if (string.IsNullOrEmpty(_movingIcon) || !_svgIcons.TryGetValue(_movingIcon, out var svg))
            {
                return;
            }
            var doc = SvgDocument.FromSvg<SvgDocument>(svg);
            doc.Fill = new SvgColourServer(_defaultColor);
            // The origin moves to the panel centre before DrawLabel, so the label is placed
            // relative to that centre. The second shift of −12,−12 centres the 24×24 icon. For a
            // 148×132 panel the centre is (74,66), the icon spans (62,54) to (86,78), and the
            // label box starts at y = 66+17 = 83, 5 pixels below the icon.
            e.Graphics.TranslateTransform(((Panel) sender).Width/2f, ((Panel) sender).Height/2f);
            DrawLabel(e.Graphics);
            e.Graphics.TranslateTransform(-IconSize/2f, -IconSize/2f);
            doc.Draw(e.Graphics, new SizeF(IconSize, IconSize));
        }

        private void panelParkingIcon_Paint(object sender, PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(_parkingIcon) || !_svgIcons.TryGetValue(_parkingIcon, out var svg))
            {
                return;
            }
            var doc = SvgDocument.FromSvg<SvgDocument>(svg);
            doc.Fill = new SvgColourServer(_defaultColor);
            e.Graphics.TranslateTransform(((Panel) sender).Width / 2f, ((Panel) sender).Height / 2f);
            DrawLabel(e.Graphics);
            e.Graphics.TranslateTransform(-IconSize / 2f, -IconSize / 2f);
            doc.Draw(e.Graphics, new SizeF(IconSize, IconSize));
        }

        private void panelInactiveIcon_Paint(object sender, PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(_inactiveIcon) || !_svgIcons.TryGetValue(_inactiveIcon, out var svg))
            {
                return;
            }
            var doc = SvgDocument.FromSvg<SvgDocument>(svg);
            doc.Fill = new SvgColourServer(_defaultColor);
            e.Graphics.TranslateTransform(((Panel) sender).Width / 2f, ((Panel) sender).Height / 2f);
            DrawLabel(e.Graphics);
            e.Graphics.TranslateTransform(-IconSize / 2f, -IconSize / 2f);
            doc.Draw(e.Graphics, new SizeF(IconSize, IconSize));
        }

        private static void DrawLabel(Graphics g)
        {
            // The sample text drawn in a box under each previewed icon.
            const string label = "а120оа 161";
            using (var f = new Font("Sans Serif", 8, FontStyle.Regular))
            {
                var stringSize = g.MeasureString(label, f);
                // The box is 4 pixels wider and taller than the measured text and centred on x =
                // 0. For a text width of 60 it spans x = −32 to 32. The text is drawn 2 pixels in
                // from the box corner.
                var rect = new Rectangle((int) (-(stringSize.Width + 4)/2), 17, (int) stringSize.Width + 4,
                    (int) stringSize.Height + 4);
                using (var brush = new SolidBrush(Color.FromKnownColor(KnownColor.Info)))
                {
                    g.FillRectangle(brush, rect);
                }
                g.DrawRectangle(Pens.Black, rect);
                g.DrawString(label, f, Brushes.Black, new Point(rect.Left + 2, rect.Top + 2));
            }
        }

        private void panelMovingIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button opens the picker. A right click on the inactive panel opens its
            // remove-icon context menu instead, which the designer attaches only to that panel.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (var formIcons = new FormIcons(_svgIcons))
            {
                // The icon key changes only when the picker returns OK, and Invalidate then
                // repaints the panel with the new icon.
                if (formIcons.ShowDialog(this) == DialogResult.OK)
                {
                    _movingIcon = formIcons.SelectedIcon;
                    ((Panel) sender).Invalidate();
                }
            }
        }
        
        private void panelParkingIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (var formIcons = new FormIcons(_svgIcons))
            {
                if (formIcons.ShowDialog(this) == DialogResult.OK)
                {
                    _parkingIcon = formIcons.SelectedIcon;
                    ((Panel) sender).Invalidate();
                }
            }
        }

        private void panelInactiveIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (var formIcons = new FormIcons(_svgIcons))
            {
                if (formIcons.ShowDialog(this) == DialogResult.OK)
                {
                    _inactiveIcon = formIcons.SelectedIcon;
                    ((Panel) sender).Invalidate();
                }
            }
        }

        private void toolStripMenuItemRemoveIcon_Click(object sender, EventArgs e)
        {
            // A null key makes panelInactiveIcon_Paint return early, so the panel shows empty. On
            // OK the null is saved as the inactive icon.
            _inactiveIcon = null;
            panelInactiveIcon.Invalidate();
        }

        private void checkBoxUseStateIcons_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the table also blocks clicks on all three icon panels.
            tableLayoutPanelStateIcons.Enabled = checkBoxUseStateIcons.Checked;
        }

        private void cbUseGeofencesForAddresses_CheckedChanged(object sender, EventArgs e)
        {
            if (cbUseGeofencesForAddresses.Checked)
            {
                cbAddGeofenceDescriptionToAddress.Enabled = true;
            }
            else
            {
                // Unchecking geofence addresses also clears the description option, so the dialog
                // cannot save the description flag on while geofences are off.
                cbAddGeofenceDescriptionToAddress.Enabled = false;
                cbAddGeofenceDescriptionToAddress.Checked = false;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // If none of the update radio buttons is checked, UpdateType keeps its previous value.
            if (rbUpdateTypeAutomatic.Checked)
            {
                DalrilinApplicationContext.Instance.UpdateType = UpdateType.Automatic;
            }
            else if (rbUpdateTypeCheckAndDownload.Checked)
            {
                DalrilinApplicationContext.Instance.UpdateType = UpdateType.CheckAndDownload;
            }
            else if (rbUpdateTypeOnlyCheck.Checked)
            {
                DalrilinApplicationContext.Instance.UpdateType = UpdateType.OnlyCheck;
            }
            else if (rbUpdateTypeDoNothing.Checked)
            {
                DalrilinApplicationContext.Instance.UpdateType = UpdateType.DoNothing;
            }
            DalrilinApplicationContext.Instance.AutomaticallyDisplayEvents =
                checkBoxAutomaticallyDisplayEvents.Checked;
            if (rbSemicolon.Checked)
            {
                _settingsRepository.CalibrationDelimiter = ";";
            }
            else if (rbComma.Checked)
            {
                _settingsRepository.CalibrationDelimiter = ",";
            }
            // _userSettings is the object loaded in FormSettings_Load. It is changed in place and
            // then passed whole to Set. The button's DialogResult is OK, so the form closes after
            // this handler returns.
            _userSettings.EquipmentVisualization.UseStateIcons = checkBoxUseStateIcons.Checked;
            _userSettings.EquipmentVisualization.MovingIcon = _movingIcon;
            _userSettings.EquipmentVisualization.ParkingIcon = _parkingIcon;
            _userSettings.EquipmentVisualization.InactiveIcon = _inactiveIcon;
            _userSettings.EquipmentVisualization.BlurInactive = checkBoxBlurInactive.Checked;
            // The null-conditional guards a null Text, and surrounding whitespace is trimmed
            // before the address format is saved.
            _userSettings.GeocodingSettings.AddressFormat = tbAddress.Text?.Trim();
            _userSettings.GeocodingSettings.UseGeofencesForAddresses = cbUseGeofencesForAddresses.Checked;
            _userSettings.GeocodingSettings.AddGeofenceDescriptionToAddress = cbAddGeofenceDescriptionToAddress.Checked;
            _userSettingsRepository.Set(_userSettings);
        }

        #endregion
    }
}
