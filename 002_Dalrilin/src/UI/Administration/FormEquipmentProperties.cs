/*
 * Edits one equipment object in a modal dialog, or several at once when the caller hides the
 * general tab. The caller sets the Equipment*, GroupId and DriverId properties, may hide tabs,
 * shows the form, and reads the same properties back after OK. Text, year and fuel properties read
 * their controls directly. Group, driver and icon live in fields, and their setters update the
 * matching controls. On load the form fills the icon list, loads the object's sensors and sensor
 * groups into the shared ISensorUnitOfWork, and validates; sensor actions change only that unit of
 * work until OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.GIS.Layers;
using Dalrilin.Sensors;
using Dalrilin.Sensors.UI;
using Dalrilin.UI.Controls.ColorPicker;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Controls;
using Stimulsoft.Controls.Win.Editors;
using Svg;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Диалоговое окно со свойствами объекта: общие сведения, профиль, значок и датчики.
    /// Датчики правятся в своём контексте (ISensorUnitOfWork) и сохраняются по кнопке ОК.
    /// </summary>
    public class FormEquipmentProperties : Form
    {
        /// <summary>
        /// Pixel edge of the square icon bitmaps; used both for the image list size and for
        /// rendering each SVG, so the two always match.
        /// </summary>
        private const int IconSize = 32;
        private static readonly Color ValidTextColor = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;
        // The colour FormSettings draws icons with when none is chosen.
        private static readonly Color DefaultIconColor = Color.FromArgb(255, Color.FromArgb(327286));

        /// <summary>
        /// Source of the icon repository, the driver repository, the calibration delimiter
        /// settings, and the driver picker dialog.
        /// </summary>
        private readonly IUiAggregateService _uiService;
        /// <summary>
        /// Serves two purposes: the GroupId setter looks up the group's display name in it, and the
        /// group picker dialog lists it.
        /// </summary>
        private readonly IList<EquipmentGroup> _groups;
        /// <summary>
        /// Icon URLs to list first, in this order; URLs the repository does not have are dropped in
        /// LoadIcons.
        /// </summary>
        private readonly string[] _icons;
        /// <summary>
        /// Shared with the sensor wizard; sensor changes made here are saved only when
        /// buttonOk_Click calls Save.
        /// </summary>
        private readonly ISensorUnitOfWork _sensorUnitOfWork;
        private readonly IIconRepository _iconRepository;
        private readonly IDriverRepository _driverRepository;
        private int? _groupId;
        private long? _driverId;
        private EquipmentIcon _equipmentIcon;
        private Color? _equipmentIconColor;
        /// <summary>
        /// Set by every sensor add, edit, delete or confirmed calibration; OK calls Save only when
        /// it is true.
        /// </summary>
        private bool _sensorsChanged;

        private IContainer components;
        private TabControl tabControl;
        private TabPage tabPageGeneral;
        private TabPage tabPageProfile;
        private TabPage tabPageIcon;
        private TabPage tabPageSensors;
        private TableLayoutPanel tableLayoutPanelGeneral;
        private TableLayoutPanel tableLayoutPanelProfile;
        private LabelX lbName;
        private TextBox tbName;
        private Label lbLabel;
        private TextBox tbLabel;
        private Label lbUID;
        private TextBox tbUID;
        private Label lbPhone;
        private TextBox tbPhone;
        private Label lbGroup;
        private LinkLabel llbGroup;
        private Label lbDriver;
        private TextBoxX tbDriver;
        private Label lbDescription;
        private TextBoxX tbDescription;
        private Label lbRegistration;
        private TextBox tbRegistration;
        private Label lbVIN;
        private TextBox tbVIN;
        private Label lbBrand;
        private TextBox tbBrand;
        private Label lbModel;
        private TextBox tbModel;
        private Label lbManufactureYear;
        private DateTimePicker dtpManufactureYear;
        private Label lbColor;
        private TextBox tbColor;
        private Label lbFuelEconomy;
        private DoubleInput doubleInputFuelEconomy;
        private ListView listViewIcons;
        private ImageList imageListIcons;
        private Button buttonIconColor;
        private Panel panelIconColor;
        private ListView listViewSensors;
        private ColumnHeader columnHeaderSensorName;
        private ColumnHeader columnHeaderSensorType;
        private ToolStrip toolStripSensors;
        private ToolStripButton tSButtonAddSensor;
        private ToolStripButton tSButtonEditSensor;
        private ToolStripButton tSButtonDeleteSensor;
        private ToolStripButton tSButtonCalibration;
        private ContextMenuStrip cMenuStripGroup;
        private ToolStripMenuItem tSMenuItemRemoveFromGroup;
        private Button buttonOk;
        private Button buttonCancel;

        #region Properties

        /// <summary>
        /// Объект, датчики которого показываются; не задан для нового объекта
        /// </summary>
        [Browsable(false)]
        public long? EquipmentId { get; set; }

        /// <summary>
        /// Receives the trimmed UID; the default accepts every UID.
        /// </summary>
        [Browsable(false)]
        public Func<string, bool> IsUniqueUID { get; set; } = (_) => true;

        /// <summary>
        /// Receives the trimmed phone; the default accepts every phone.
        /// </summary>
        [Browsable(false)]
        public Func<string, bool> IsUniquePhone { get; set; } = (_) => true;

        [Browsable(false)]
        public string EquipmentName { get => tbName.Text?.Trim(); set => tbName.Text = value; }

        [Browsable(false)]
        public string EquipmentLabel { get => tbLabel.Text?.Trim(); set => tbLabel.Text = value; }

        [Browsable(false)]
        public string EquipmentUID { get => tbUID.Text?.Trim(); set => tbUID.Text = value; }

        [Browsable(false)]
        public string EquipmentPhone { get => tbPhone.Text?.Trim(); set => tbPhone.Text = value; }

        [Browsable(false)]
        public string EquipmentDescription { get => tbDescription.Text?.Trim(); set => tbDescription.Text = value; }

        [Browsable(false)]
        public string EquipmentRegistration { get => tbRegistration.Text?.Trim(); set => tbRegistration.Text = value; }

        [Browsable(false)]
        public string EquipmentVIN { get => tbVIN.Text?.Trim(); set => tbVIN.Text = value; }

        [Browsable(false)]
        public string EquipmentBrand { get => tbBrand.Text?.Trim(); set => tbBrand.Text = value; }

        [Browsable(false)]
        public string EquipmentModel { get => tbModel.Text?.Trim(); set => tbModel.Text = value; }

        [Browsable(false)]
        public string EquipmentColor { get => tbColor.Text?.Trim(); set => tbColor.Text = value; }

        /// <summary>
        /// Год выпуска: 1 января выбранного года; null, пока флажок снят
        /// </summary>
        [Browsable(false)]
        public DateTime? EquipmentManufactureYear
        {
            // Only the year is kept: a picker value of 2015-06-10 reads back as 2015-01-01.
            get => dtpManufactureYear.Checked ? new DateTime(dtpManufactureYear.Value.Year, 1, 1) : (DateTime?)null;
            set
            {
                // Checked is set first; on null the picker keeps its previous date but reports
                // null because it is unchecked.
                dtpManufactureYear.Checked = value.HasValue;
                if (value.HasValue)
                {
                    dtpManufactureYear.Value = value.Value;
                }
            }
        }

        /// <summary>
        /// Расход топлива, л/100 км; null, пока поле пустое
        /// </summary>
        [Browsable(false)]
        public decimal? EquipmentFuelEconomy
        {
            // The control stores a double, so the value goes through double in both directions,
            // e.g. 8.5 is stored as the double 8.5.
            get => doubleInputFuelEconomy.ValueObject == null ? (decimal?)null : (decimal)doubleInputFuelEconomy.Value;
            set => doubleInputFuelEconomy.ValueObject = value.HasValue ? (object)(double)value.Value : null;
        }

        [Browsable(false)]
        public int? GroupId
        {
            get => _groupId;
            set
            {
                _groupId = value;
                // An id that is not in _groups is still stored, but the link then shows "нет", the
                // same as no group.
                var group = _groups.FirstOrDefault(g => g.Id == _groupId);
                llbGroup.Text = group?.Name ?? "нет";
            }
        }

        [Browsable(false)]
        public long? DriverId
        {
            get => _driverId;
            set
            {
                _driverId = value;
                // Each assignment looks the driver up again; if the lookup finds nothing, the box
                // shows the null name as empty.
                tbDriver.Text = value.HasValue ? _driverRepository.GetById(value)?.FullName : string.Empty;
            }
        }

        /// <summary>
        /// Значок; null, пока значок не выбран (при правке нескольких объектов - пока не выбран
        /// новый)
        /// </summary>
        [Browsable(false)]
        public EquipmentIcon EquipmentIcon
        {
            get => _equipmentIcon;
            set
            {
                _equipmentIcon = value;
                // Alpha is forced to 255, so the colour swatch is always opaque whatever alpha the
                // stored colour carries.
                panelIconColor.BackColor = value != null ? Color.FromArgb(255, Color.FromArgb(value.Color)) : DefaultIconColor;
            }
        }

        /// <summary>
        /// Цвет, выбранный в этом окне; null, если цвет не менялся
        /// </summary>
        [Browsable(false)]
        public Color? EquipmentIconColor => _equipmentIconColor;

        #endregion

        /// <summary>
        /// groups must not be null, while a null icons list becomes an empty one. The repositories
        /// are taken from uiService before the controls are built.
        /// </summary>
        public FormEquipmentProperties(IUiAggregateService uiService, IList<EquipmentGroup> groups, string[] icons, ISensorUnitOfWork sensorUnitOfWork)
        {
            _uiService = uiService;
            _groups = groups ?? throw new ArgumentNullException(nameof(groups));
            _icons = icons ?? new string[0];
            _sensorUnitOfWork = sensorUnitOfWork;
            _iconRepository = uiService.EquipmentMarkerAggregateService.IconRepository;
            _driverRepository = uiService.DriverUnitOfWork.DriverRepository;
            InitializeComponent();
            // Must come after InitializeComponent, because the panel does not exist before that
            // call.
            panelIconColor.BackColor = DefaultIconColor;
        }

        #region Hide tabs

        /// <summary>
        /// The Hide methods must be called before the form loads, because Load and ValidateForm
        /// decide behaviour by whether these pages are still present.
        /// </summary>
        public void HideGeneralTab()
        {
            tabControl.TabPages.Remove(tabPageGeneral);
        }

        public void HideProfileTab()
        {
            tabControl.TabPages.Remove(tabPageProfile);
        }

        public void HideSensorsTab()
        {
            tabControl.TabPages.Remove(tabPageSensors);
        }

        #endregion

        private void FormEquipmentProperties_Load(object sender, EventArgs e)
        {
            // An empty name at load time means a new vehicle; with the general tab hidden several
            // vehicles are edited at once.
            if (!tabControl.TabPages.Contains(tabPageGeneral))
            {
                this.Text = "Свойства объектов";
            }
            else
            {
                this.Text = string.IsNullOrEmpty(EquipmentName) ? "Новый объект" : "Свойства объекта - " + EquipmentName;
            }
            // Runs on load rather than in the constructor, so an EquipmentIcon set by the caller
            // after construction is preselected in the list.
            LoadIcons();
            if (tabControl.TabPages.Contains(tabPageSensors) && EquipmentId.HasValue)
            {
                // The wizard offers only the groups and the "depends on" sensors tracked by this
                // context, so both are loaded here.
                _sensorUnitOfWork.SensorGroupRepository.Query(g => true).ToList();
                // The id is narrowed to int to compare with ObjectId; UpdateSensors uses the same
                // filter.
                var equipmentId = (int)EquipmentId.Value;
                _sensorUnitOfWork.SensorRepository.Query(s => s.ObjectId == equipmentId).ToList();
                UpdateSensors();
            }
            // OK starts disabled in the designer, so this first check is what enables it for a
            // valid object.
            ValidateForm();
        }

        #region General

        /// <summary>
        /// Wired only to the name, UID and phone boxes, the three values that validation reads.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        /// <summary>
        /// With the general tab shown OK needs a name and a UID and phone that are free; a taken
        /// value is shown in red. Empty UID and phone are not looked up.
        /// </summary>
        private void ValidateForm()
        {
            if (!tabControl.TabPages.Contains(tabPageGeneral))
            {
                // With the general tab hidden, nothing here is validated and OK is always allowed.
                buttonOk.Enabled = true;
                return;
            }
            // The checks see trimmed text, e.g. a UID typed as " 42 " is checked as "42". When
            // IsUniqueUID rejects it, the box turns red and OK is disabled even though a name is
            // present.
            var uidUnique = string.IsNullOrEmpty(EquipmentUID) || IsUniqueUID(EquipmentUID);
            tbUID.ForeColor = uidUnique ? ValidTextColor : InvalidTextColor;
            var phoneUnique = string.IsNullOrEmpty(EquipmentPhone) || IsUniquePhone(EquipmentPhone);
            tbPhone.ForeColor = phoneUnique ? ValidTextColor : InvalidTextColor;
            buttonOk.Enabled = !string.IsNullOrEmpty(EquipmentName) && uidUnique && phoneUnique;
        }

        private void llbGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The groups are passed as ObjectGroup and only one may be picked. An OK with
                // nothing selected clears the group.
                using (var form = new ObjectGroupSelectForm(_groups.Cast<ObjectGroup>().ToList()) { Multiselect = false })
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        var groups = form.GetSelectedGroups();
                        GroupId = groups.Any() ? groups.First() : (int?)null;
                    }
                }
            }
        }

        private void llbGroup_MouseUp(object sender, MouseEventArgs e)
        {
            // The removal menu appears only when there is a group to remove.
            if (e.Button == MouseButtons.Right && GroupId.HasValue)
            {
                // The menu opens at the click point, which is given relative to the link label.
                cMenuStripGroup.Show(llbGroup, e.Location);
            }
        }

        private void tSMenuItemRemoveFromGroup_Click(object sender, EventArgs e)
        {
            GroupId = null;
        }

        private void tbDriver_ButtonCustomClick(object sender, EventArgs e)
        {
            using (var form = new FormAssignDriver(_uiService))
            {
                // Cancel, or OK without a chosen driver, leaves the current driver in place; the
                // "X" button is the only way to clear it.
                if (form.ShowDialog(this) == DialogResult.OK && form.DriverId.HasValue)
                {
                    DriverId = form.DriverId;
                }
            }
        }

        private void tbDriver_ButtonCustom2Click(object sender, EventArgs e)
        {
            DriverId = null;
        }

        #endregion

        #region Icon

        /// <summary>
        /// The most used icons come first, then the rest of the repository's icons.
        /// </summary>
        private void LoadIcons()
        {
            var all = _iconRepository.GetEquipmentIcons();
            // Example: _icons ["b", "z"] with repository keys {c, a, b} gives b, a, c. "z" is
            // dropped because the repository lacks it, and the rest are sorted by key.
            var urls = _icons.Where(all.ContainsKey).Concat(all.Keys.Except(_icons).OrderBy(k => k)).ToList();
            listViewIcons.BeginUpdate();
            foreach (var url in urls)
            {
                var svg = SvgDocument.FromSvg<SvgDocument>(all[url]);
                // Every preview is drawn in the default colour, whatever colour the object's icon
                // has.
                svg.Fill = new SvgColourServer(DefaultIconColor);
                // The image key is the URL, and each list item refers to its picture by that same
                // key.
                imageListIcons.Images.Add(url, svg.Draw(IconSize, IconSize));
                var item = new ListViewItem(string.Empty, url) { Tag = url, ToolTipText = url };
                listViewIcons.Items.Add(item);
                if (url == _equipmentIcon?.Url)
                {
                    item.Selected = true;
                }
            }
            listViewIcons.EndUpdate();
            // Subscribed only after filling, so preselecting the current icon does not fire the
            // handler and replace _equipmentIcon with a new object.
            listViewIcons.SelectedIndexChanged += listViewIcons_SelectedIndexChanged;
        }

        private void listViewIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection, for example by clicking empty space, keeps the last chosen
            // icon.
            if (listViewIcons.SelectedItems.Count == 0)
            {
                return;
            }
            // A new icon keeps the colour of the current one, or the chosen colour.
            EquipmentIcon = new EquipmentIcon
            {
                Url = (string)listViewIcons.SelectedItems[0].Tag,
                Color = (_equipmentIconColor ?? (_equipmentIcon != null ? Color.FromArgb(_equipmentIcon.Color) : DefaultIconColor)).ToArgb()
            };
        }

        private void buttonIconColor_Click(object sender, EventArgs e)
        {
            using (var colorDialog = new CustomColorDialog())
            {
                colorDialog.CurrentColor = panelIconColor.BackColor;
                if (colorDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Remembered even when no icon is chosen yet, so an icon picked later receives
                // this colour.
                _equipmentIconColor = colorDialog.NewColor;
                panelIconColor.BackColor = colorDialog.NewColor;
                if (_equipmentIcon != null)
                {
                    // The current icon object is changed in place rather than replaced.
                    _equipmentIcon.Color = colorDialog.NewColor.ToArgb();
                }
            }
        }

        #endregion

        #region Sensors

        /// <summary>
        /// Read from settings on every use and passed to the sensor wizard and the calibration
        /// dialog.
        /// </summary>
        private string Delimiter => _uiService.SettingsRepository.CalibrationDelimiter;

        /// <summary>
        /// The list allows one selection at most, so the first selected item is the selected
        /// sensor.
        /// </summary>
        private SensorBase SelectedSensor => listViewSensors.SelectedItems.Count > 0 ? (SensorBase)listViewSensors.SelectedItems[0].Tag : null;

        private void UpdateSensors()
        {
            var selected = SelectedSensor;
            // Requires EquipmentId; Load calls this only when EquipmentId has a value.
            var equipmentId = (int)EquipmentId.Value;
            listViewSensors.BeginUpdate();
            listViewSensors.Items.Clear();
            foreach (var sensor in _sensorUnitOfWork.SensorRepository.GetLocal().Where(s => s.ObjectId == equipmentId).OrderBy(s => s.Name))
            {
                var item = new ListViewItem(new[] { sensor.NameEx, TypeDescriptor.GetConverter(sensor.Type).ConvertToString(sensor.Type) }) { Tag = sensor };
                listViewSensors.Items.Add(item);
                // Selection is restored by reference, so the same sensor object stays selected
                // after the list is rebuilt.
                item.Selected = sensor == selected;
            }
            listViewSensors.EndUpdate();
            // Called directly so the toolbar buttons follow the restored selection, including none
            // when the list is empty.
            listViewSensors_SelectedIndexChanged(listViewSensors, EventArgs.Empty);
        }

        private void listViewSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            var sensor = SelectedSensor;
            tSButtonEditSensor.Enabled = tSButtonDeleteSensor.Enabled = sensor != null;
            // Calibration applies only to analog sensors; edit and delete apply to any sensor.
            tSButtonCalibration.Enabled = sensor is IAnalogSensor;
        }

        private void tSButtonAddSensor_Click(object sender, EventArgs e)
        {
            using (var form = new FormSensorWizard(_sensorUnitOfWork.SensorRepository, _sensorUnitOfWork.SensorGroupRepository, EquipmentId.Value, Delimiter))
            {
                // Cancel, or a wizard that returns no sensor, adds nothing and leaves the flag
                // unchanged.
                if (form.ShowDialog(this) != DialogResult.OK || form.Sensor == null)
                {
                    return;
                }
                _sensorUnitOfWork.SensorRepository.Add(form.Sensor);
                _sensorsChanged = true;
                UpdateSensors();
            }
        }

        /// <summary>
        /// Also wired to the list's DoubleClick, which is one reason for the null check below.
        /// </summary>
        private void tSButtonEditSensor_Click(object sender, EventArgs e)
        {
            var sensor = SelectedSensor;
            if (sensor == null)
            {
                return;
            }
            using (var form = new FormSensorWizard(_sensorUnitOfWork.SensorRepository, _sensorUnitOfWork.SensorGroupRepository, sensor, Delimiter))
            {
                // The wizard edits the sensor through its bindings, so the changes stay on the
                // tracked sensor and are saved with OK of this dialog.
                form.ShowDialog(this);
                // Runs whatever the wizard's result was, so even a cancelled wizard marks the
                // sensors as changed.
                _sensorUnitOfWork.SensorRepository.Edit(sensor);
                _sensorsChanged = true;
                UpdateSensors();
            }
        }

        private void tSButtonDeleteSensor_Click(object sender, EventArgs e)
        {
            var sensor = SelectedSensor;
            if (sensor == null)
            {
                return;
            }
            // Cancelling the confirmation leaves the sensor and the flag unchanged.
            if (MessageBox.Show(this, $"Удалить датчик \"{sensor.Name}\"?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            _sensorUnitOfWork.SensorRepository.Delete(sensor);
            _sensorsChanged = true;
            UpdateSensors();
        }

        private void tSButtonCalibration_Click(object sender, EventArgs e)
        {
            if (!(SelectedSensor is IAnalogSensor sensor))
            {
                return;
            }
            using (var form = new FormCalibration(SelectedSensor.Name, Delimiter))
            {
                // Each calibration point becomes a (raw, value) pair for the dialog, e.g. RawValue
                // 120 with Value 40 becomes the pair (120, 40).
                form.Metrics = sensor.Metrics;
                form.Precision = sensor.Precision;
                form.Points = sensor.Calibration.Select(point => new KeyValuePair<double, double>(point.RawValue, point.Value)).ToList();
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    sensor.Metrics = form.Metrics;
                    sensor.Precision = form.Precision;
                    // On OK all points are replaced with the dialog's list, so a point removed in
                    // the dialog is removed from the sensor too.
                    sensor.Calibration.Clear();
                    sensor.Calibration.AddRange(form.Points.Select(pair => new CalibrationPoint { RawValue = pair.Key, Value = pair.Value }));
                    _sensorUnitOfWork.SensorRepository.Edit(SelectedSensor);
                    _sensorsChanged = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// The sensors are saved here, the vehicle itself by the caller after OK.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Sensor work done here is saved only at this point; Cancel never reaches Save.
            if (_sensorsChanged)
            {
                _sensorUnitOfWork.Save();
            }
            // Setting DialogResult closes the modal form and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the label in column 0 and the control in column 1 of the given row. Each row gets a
        /// fixed height of 30, and the 6-pixel vertical label margin roughly centres the label in
        /// that height.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, Control label, Control control, int row)
        {
            label.Anchor = AnchorStyles.Left;
            label.Margin = new Padding(3, 6, 3, 6);
            if (label is Label l)
            {
                l.AutoSize = true;
            }
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            table.Controls.Add(label, 0, row);
            table.Controls.Add(control, 1, row);
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        }

        /// <summary>
        /// Builds the four tabs, the two two-column tables and the toolbar. In the general table,
        /// row 6's fixed height is then replaced by a 100% row, so the multiline description fills
        /// the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tabControl = new TabControl();
            this.tabPageGeneral = new TabPage();
            this.tabPageProfile = new TabPage();
            this.tabPageIcon = new TabPage();
            this.tabPageSensors = new TabPage();
            this.tableLayoutPanelGeneral = new TableLayoutPanel();
            this.tableLayoutPanelProfile = new TableLayoutPanel();
            this.lbName = new LabelX();
            this.tbName = new TextBox();
            this.lbLabel = new Label();
            this.tbLabel = new TextBox();
            this.lbUID = new Label();
            this.tbUID = new TextBox();
            this.lbPhone = new Label();
            this.tbPhone = new TextBox();
            this.lbGroup = new Label();
            this.llbGroup = new LinkLabel();
            this.lbDriver = new Label();
            this.tbDriver = new TextBoxX();
            this.lbDescription = new Label();
            this.tbDescription = new TextBoxX();
            this.lbRegistration = new Label();
            this.tbRegistration = new TextBox();
            this.lbVIN = new Label();
            this.tbVIN = new TextBox();
            this.lbBrand = new Label();
            this.tbBrand = new TextBox();
            this.lbModel = new Label();
            this.tbModel = new TextBox();
            this.lbManufactureYear = new Label();
            this.dtpManufactureYear = new DateTimePicker();
            this.lbColor = new Label();
            this.tbColor = new TextBox();
            this.lbFuelEconomy = new Label();
            this.doubleInputFuelEconomy = new DoubleInput();
            this.listViewIcons = new ListView();
            this.imageListIcons = new ImageList(this.components);
            this.buttonIconColor = new Button();
            this.panelIconColor = new Panel();
            this.listViewSensors = new ListView();
            this.columnHeaderSensorName = new ColumnHeader();
            this.columnHeaderSensorType = new ColumnHeader();
            this.toolStripSensors = new ToolStrip();
            this.tSButtonAddSensor = new ToolStripButton();
            this.tSButtonEditSensor = new ToolStripButton();
            this.tSButtonDeleteSensor = new ToolStripButton();
            this.tSButtonCalibration = new ToolStripButton();
            this.cMenuStripGroup = new ContextMenuStrip(this.components);
            this.tSMenuItemRemoveFromGroup = new ToolStripMenuItem();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.tabControl.SuspendLayout();
            this.tableLayoutPanelGeneral.SuspendLayout();
            this.tableLayoutPanelProfile.SuspendLayout();
            this.toolStripSensors.SuspendLayout();
            this.cMenuStripGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageProfile);
            this.tabControl.Controls.Add(this.tabPageIcon);
            this.tabControl.Controls.Add(this.tabPageSensors);
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(460, 338);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.tableLayoutPanelGeneral);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new Padding(3);
            this.tabPageGeneral.Text = "Общие";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelGeneral
            // 
            this.tableLayoutPanelGeneral.ColumnCount = 2;
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(this.tableLayoutPanelGeneral, this.lbName, this.tbName, 0);
            AddRow(this.tableLayoutPanelGeneral, this.lbLabel, this.tbLabel, 1);
            AddRow(this.tableLayoutPanelGeneral, this.lbUID, this.tbUID, 2);
            AddRow(this.tableLayoutPanelGeneral, this.lbPhone, this.tbPhone, 3);
            AddRow(this.tableLayoutPanelGeneral, this.lbGroup, this.llbGroup, 4);
            AddRow(this.tableLayoutPanelGeneral, this.lbDriver, this.tbDriver, 5);
            AddRow(this.tableLayoutPanelGeneral, this.lbDescription, this.tbDescription, 6);
            this.tableLayoutPanelGeneral.RowStyles[6] = new RowStyle(SizeType.Percent, 100F);
            this.tableLayoutPanelGeneral.Dock = DockStyle.Fill;
            this.tableLayoutPanelGeneral.Name = "tableLayoutPanelGeneral";
            this.tableLayoutPanelGeneral.RowCount = 7;
            // 
            // lbName
            // 
            this.lbName.BackgroundStyle.CornerType = eCornerType.Square;
            this.lbName.Name = "lbName";
            this.lbName.Style = eDotNetBarStyle.VS2005;
            this.lbName.Text = "Название: <font color=\"#ED1C24\">*</font>";
            // 
            // tbName
            // 
            this.tbName.Name = "tbName";
            this.tbName.TabIndex = 0;
            this.tbName.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbLabel
            // 
            this.lbLabel.Name = "lbLabel";
            this.lbLabel.Text = "Метка:";
            // 
            // tbLabel
            // 
            this.tbLabel.Name = "tbLabel";
            this.tbLabel.TabIndex = 1;
            // 
            // lbUID
            // 
            this.lbUID.Name = "lbUID";
            this.lbUID.Text = "UID:";
            // 
            // tbUID
            // 
            this.tbUID.Name = "tbUID";
            this.tbUID.TabIndex = 2;
            this.tbUID.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbPhone
            // 
            this.lbPhone.Name = "lbPhone";
            this.lbPhone.Text = "Телефон:";
            // 
            // tbPhone
            // 
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.TabIndex = 3;
            this.tbPhone.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbGroup
            // 
            this.lbGroup.Name = "lbGroup";
            this.lbGroup.Text = "Группа:";
            // 
            // llbGroup
            // 
            this.llbGroup.AutoSize = true;
            this.llbGroup.Name = "llbGroup";
            this.llbGroup.TabIndex = 4;
            this.llbGroup.TabStop = true;
            this.llbGroup.Text = "нет";
            this.llbGroup.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llbGroup_LinkClicked);
            this.llbGroup.MouseUp += new MouseEventHandler(this.llbGroup_MouseUp);
            // 
            // lbDriver
            // 
            this.lbDriver.Name = "lbDriver";
            this.lbDriver.Text = "Водитель:";
            // 
            // tbDriver
            // 
            this.tbDriver.Border.Class = "TextBoxBorder";
            this.tbDriver.Border.CornerType = eCornerType.Square;
            this.tbDriver.ButtonCustom.Visible = true;
            this.tbDriver.ButtonCustom2.Text = "X";
            this.tbDriver.ButtonCustom2.Visible = true;
            this.tbDriver.Name = "tbDriver";
            this.tbDriver.ReadOnly = true;
            this.tbDriver.TabIndex = 5;
            this.tbDriver.ButtonCustomClick += new EventHandler(this.tbDriver_ButtonCustomClick);
            this.tbDriver.ButtonCustom2Click += new EventHandler(this.tbDriver_ButtonCustom2Click);
            // 
            // lbDescription
            // 
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Text = "Описание:";
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsReturn = true;
            this.tbDescription.Border.Class = "TextBoxBorder";
            this.tbDescription.Border.CornerType = eCornerType.Square;
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.TabIndex = 6;
            // 
            // tabPageProfile
            // 
            this.tabPageProfile.Controls.Add(this.tableLayoutPanelProfile);
            this.tabPageProfile.Name = "tabPageProfile";
            this.tabPageProfile.Padding = new Padding(3);
            this.tabPageProfile.Text = "Профиль";
            this.tabPageProfile.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelProfile
            // 
            this.tableLayoutPanelProfile.ColumnCount = 2;
            this.tableLayoutPanelProfile.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanelProfile.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(this.tableLayoutPanelProfile, this.lbRegistration, this.tbRegistration, 0);
            AddRow(this.tableLayoutPanelProfile, this.lbVIN, this.tbVIN, 1);
            AddRow(this.tableLayoutPanelProfile, this.lbBrand, this.tbBrand, 2);
            AddRow(this.tableLayoutPanelProfile, this.lbModel, this.tbModel, 3);
            AddRow(this.tableLayoutPanelProfile, this.lbManufactureYear, this.dtpManufactureYear, 4);
            AddRow(this.tableLayoutPanelProfile, this.lbColor, this.tbColor, 5);
            AddRow(this.tableLayoutPanelProfile, this.lbFuelEconomy, this.doubleInputFuelEconomy, 6);
            this.tableLayoutPanelProfile.Dock = DockStyle.Fill;
            this.tableLayoutPanelProfile.Name = "tableLayoutPanelProfile";
            this.tableLayoutPanelProfile.RowCount = 7;
            this.lbRegistration.Text = "Гос. номер:";
            this.tbRegistration.Name = "tbRegistration";
            this.lbVIN.Text = "VIN:";
            this.tbVIN.Name = "tbVIN";
            this.lbBrand.Text = "Марка:";
            this.tbBrand.Name = "tbBrand";
            this.lbModel.Text = "Модель:";
            this.tbModel.Name = "tbModel";
            this.lbManufactureYear.Text = "Год выпуска:";
            this.dtpManufactureYear.CustomFormat = "yyyy";
            this.dtpManufactureYear.Format = DateTimePickerFormat.Custom;
            this.dtpManufactureYear.Name = "dtpManufactureYear";
            this.dtpManufactureYear.ShowCheckBox = true;
            this.dtpManufactureYear.ShowUpDown = true;
            this.dtpManufactureYear.Checked = false;
            this.lbColor.Text = "Цвет:";
            this.tbColor.Name = "tbColor";
            this.lbFuelEconomy.Text = "Расход топлива, л/100 км:";
            this.doubleInputFuelEconomy.Name = "doubleInputFuelEconomy";
            // 
            // tabPageIcon
            // 
            this.tabPageIcon.Controls.Add(this.listViewIcons);
            this.tabPageIcon.Controls.Add(this.buttonIconColor);
            this.tabPageIcon.Controls.Add(this.panelIconColor);
            this.tabPageIcon.Name = "tabPageIcon";
            this.tabPageIcon.Padding = new Padding(3);
            this.tabPageIcon.Size = new Size(452, 312);
            this.tabPageIcon.Text = "Значок";
            this.tabPageIcon.UseVisualStyleBackColor = true;
            // 
            // listViewIcons
            // 
            this.listViewIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewIcons.HideSelection = false;
            this.listViewIcons.LargeImageList = this.imageListIcons;
            this.listViewIcons.Location = new Point(6, 6);
            this.listViewIcons.MultiSelect = false;
            this.listViewIcons.Name = "listViewIcons";
            this.listViewIcons.ShowItemToolTips = true;
            this.listViewIcons.Size = new Size(440, 264);
            this.listViewIcons.UseCompatibleStateImageBehavior = false;
            // 
            // imageListIcons
            // 
            this.imageListIcons.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListIcons.ImageSize = new Size(IconSize, IconSize);
            this.imageListIcons.TransparentColor = Color.Transparent;
            // 
            // panelIconColor
            // 
            this.panelIconColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.panelIconColor.BorderStyle = BorderStyle.FixedSingle;
            this.panelIconColor.Location = new Point(6, 278);
            this.panelIconColor.Name = "panelIconColor";
            this.panelIconColor.Size = new Size(23, 23);
            // 
            // buttonIconColor
            // 
            this.buttonIconColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonIconColor.Location = new Point(35, 278);
            this.buttonIconColor.Name = "buttonIconColor";
            this.buttonIconColor.Size = new Size(100, 23);
            this.buttonIconColor.Text = "Цвет...";
            this.buttonIconColor.UseVisualStyleBackColor = true;
            this.buttonIconColor.Click += new EventHandler(this.buttonIconColor_Click);
            // 
            // tabPageSensors
            // 
            this.tabPageSensors.Controls.Add(this.listViewSensors);
            this.tabPageSensors.Controls.Add(this.toolStripSensors);
            this.tabPageSensors.Name = "tabPageSensors";
            this.tabPageSensors.Padding = new Padding(3);
            this.tabPageSensors.Text = "Датчики";
            this.tabPageSensors.UseVisualStyleBackColor = true;
            // 
            // toolStripSensors
            // 
            this.toolStripSensors.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripSensors.Items.AddRange(new ToolStripItem[] {
            this.tSButtonAddSensor,
            this.tSButtonEditSensor,
            this.tSButtonDeleteSensor,
            this.tSButtonCalibration});
            this.toolStripSensors.Name = "toolStripSensors";
            this.tSButtonAddSensor.Image = Dalrilin.Properties.Resources.add_row_16;
            this.tSButtonAddSensor.Name = "tSButtonAddSensor";
            this.tSButtonAddSensor.Text = "Добавить";
            this.tSButtonAddSensor.Click += new EventHandler(this.tSButtonAddSensor_Click);
            this.tSButtonEditSensor.Enabled = false;
            this.tSButtonEditSensor.Image = Dalrilin.Properties.Resources.settings;
            this.tSButtonEditSensor.Name = "tSButtonEditSensor";
            this.tSButtonEditSensor.Text = "Изменить";
            this.tSButtonEditSensor.Click += new EventHandler(this.tSButtonEditSensor_Click);
            this.tSButtonDeleteSensor.Enabled = false;
            this.tSButtonDeleteSensor.Image = Dalrilin.Properties.Resources.delete_row_16;
            this.tSButtonDeleteSensor.Name = "tSButtonDeleteSensor";
            this.tSButtonDeleteSensor.Text = "Удалить";
            this.tSButtonDeleteSensor.Click += new EventHandler(this.tSButtonDeleteSensor_Click);
            this.tSButtonCalibration.Enabled = false;
            this.tSButtonCalibration.Image = Dalrilin.Properties.Resources.graph1_16x16;
            this.tSButtonCalibration.Name = "tSButtonCalibration";
            this.tSButtonCalibration.Text = "Тарировка";
            this.tSButtonCalibration.Click += new EventHandler(this.tSButtonCalibration_Click);
            // 
            // listViewSensors
            // 
            this.listViewSensors.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderSensorName,
            this.columnHeaderSensorType});
            this.listViewSensors.Dock = DockStyle.Fill;
            this.listViewSensors.FullRowSelect = true;
            this.listViewSensors.HideSelection = false;
            this.listViewSensors.MultiSelect = false;
            this.listViewSensors.Name = "listViewSensors";
            this.listViewSensors.UseCompatibleStateImageBehavior = false;
            this.listViewSensors.View = View.Details;
            this.listViewSensors.SelectedIndexChanged += new EventHandler(this.listViewSensors_SelectedIndexChanged);
            this.listViewSensors.DoubleClick += new EventHandler(this.tSButtonEditSensor_Click);
            this.columnHeaderSensorName.Text = "Название";
            this.columnHeaderSensorName.Width = 240;
            this.columnHeaderSensorType.Text = "Тип";
            this.columnHeaderSensorType.Width = 180;
            // 
            // cMenuStripGroup
            // 
            this.cMenuStripGroup.Items.AddRange(new ToolStripItem[] {
            this.tSMenuItemRemoveFromGroup});
            this.cMenuStripGroup.Name = "cMenuStripGroup";
            this.tSMenuItemRemoveFromGroup.Name = "tSMenuItemRemoveFromGroup";
            this.tSMenuItemRemoveFromGroup.Text = "Исключить из группы";
            this.tSMenuItemRemoveFromGroup.Click += new EventHandler(this.tSMenuItemRemoveFromGroup_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(316, 356);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(397, 356);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormEquipmentProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(484, 391);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(450, 400);
            this.Name = "FormEquipmentProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Свойства объекта";
            this.Load += new EventHandler(this.FormEquipmentProperties_Load);
            this.tabControl.ResumeLayout(false);
            this.tableLayoutPanelGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.PerformLayout();
            this.tableLayoutPanelProfile.ResumeLayout(false);
            this.tableLayoutPanelProfile.PerformLayout();
            this.toolStripSensors.ResumeLayout(false);
            this.toolStripSensors.PerformLayout();
            this.cMenuStripGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
