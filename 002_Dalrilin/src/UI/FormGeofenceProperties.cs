/*
 * Edits one geofence, or several at once, through properties the caller sets before showing the
 * form and reads back after OK. The constructor fills the group list with a leading "нет" entry
 * and hides the area and perimeter lines until values are passed to them. UpdateOk decides whether
 * OK can be pressed. It runs on load, on every change to the name or width box, and whenever
 * ZoneNameEnabled or WideVisible is set. Custom colours of the colour dialog are loaded from the
 * settings repository and saved back to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.GIS.Shapes;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно со свойствами геозоны: имя, описание, цвет, ширина (радиус) и группа.
    /// Changes of colour and width are raised at once, so the caller can preview them on the map.
    /// The custom colours of the colour dialog are kept in the user's settings.
    /// </summary>
    public class FormGeofenceProperties : Form
    {
        private readonly IUserSettingsRepository _settingsRepository;
        private readonly IList<GeofenceGroup> _groups;
        private Color? _zoneColor;
        /// <summary>
        /// Starts as true to match the visible width controls, so UpdateOk requires a width until
        /// the caller hides that field.
        /// </summary>
        private bool _wideVisible = true;

        private TableLayoutPanel tableLayoutPanel;
        private Label lbName;
        private TextBox tbName;
        private Label lbDescription;
        private TextBox tbDescription;
        private Label lbColor;
        private Button buttonColor;
        private Label lbWide;
        private TextBox tbWide;
        private Label lbGroup;
        private ComboBox cbGroup;
        private Label lbArea;
        private Label lbPerimeter;
        private Button buttonOk;
        private Button buttonCancel;

        public event EventHandler ZoneColorChanged;
        public event EventHandler WideChanged;

        /// <summary>
        /// Имя геозоны
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ZoneName
        {
            // The name is trimmed, so a name made only of spaces counts as empty for both UpdateOk
            // and the title.
            get => tbName.Text?.Trim();
            set => tbName.Text = value;
        }

        /// <summary>
        /// Описание геозоны
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ZoneDescription
        {
            get => tbDescription.Text?.Trim();
            set => tbDescription.Text = value;
        }

        /// <summary>
        /// Null leaves the colour as it is when several geofences are edited.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Color? ZoneColor
        {
            get => _zoneColor;
            set
            {
                _zoneColor = value;
                // The button face is forced to full opacity so a see-through zone colour still
                // shows solid; the stored colour keeps its own alpha.
                buttonColor.BackColor = value.HasValue ? Color.FromArgb(255, value.Value) : SystemColors.Control;
                buttonColor.Text = value.HasValue ? string.Empty : "не задан";
                // Raised on every assignment, even when the value is unchanged, including the one
                // made after the colour dialog closes.
                ZoneColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ширина линии или радиус окружности, м; null when the field is empty or not a number
        /// within MinWide..MaxWide.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int? Wide
        {
            // Both non-numeric text and a number outside MinWide..MaxWide give null, and UpdateOk
            // treats null as an invalid width.
            get => int.TryParse(tbWide.Text.Trim(), out var wide) && wide >= ShapeBase.MinWide && wide <= ShapeBase.MaxWide ? wide : (int?) null;
            set => tbWide.Text = value?.ToString();
        }

        [System.ComponentModel.Browsable(false)]
        public string WideName
        {
            get => lbWide.Text;
            set => lbWide.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public bool WideVisible
        {
            get => _wideVisible;
            set
            {
                _wideVisible = value;
                lbWide.Visible = value;
                tbWide.Visible = value;
                // Hiding the width drops its check from UpdateOk, so OK then depends on the name
                // alone.
                UpdateOk();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int? GroupId
        {
            // The "нет" entry is a string, so the as-cast turns it into a null GroupId.
            get => (cbGroup.SelectedItem as GeofenceGroup)?.Id;
            // A null id, or one not found in _groups, falls back to the "нет" entry, which is
            // matched by string equality.
            set => cbGroup.SelectedItem = _groups.FirstOrDefault(g => g.Id == value) ?? (object) "нет";
        }

        [System.ComponentModel.Browsable(false)]
        public bool GroupEnable
        {
            get => cbGroup.Enabled;
            set => cbGroup.Enabled = value;
        }

        /// <summary>
        /// Off when several geofences are edited: the name is then neither shown nor required.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ZoneNameEnabled
        {
            get => tbName.Enabled;
            set
            {
                // Disabling the name switches UpdateOk to its several-geofence rule, where no name
                // is needed.
                tbName.Enabled = value;
                UpdateOk();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ZoneDescriptionEnable
        {
            get => tbDescription.Enabled;
            set => tbDescription.Enabled = value;
        }

        public FormGeofenceProperties(IUserSettingsRepository settingsRepository, IList<GeofenceGroup> groups)
        {
            _settingsRepository = settingsRepository;
            _groups = groups;
            InitializeComponent();

            cbGroup.Items.Add("нет");
            // Groups are sorted by name and cast to object so they can share the item list with
            // the "нет" string.
            cbGroup.Items.AddRange(_groups.OrderBy(g => g.Name).Cast<object>().ToArray());
            cbGroup.DisplayMember = nameof(GeofenceGroup.Name);
            // Index 0 is "нет", so the form starts with no group selected until GroupId is set.
            cbGroup.SelectedIndex = 0;
            SetArea(null);
            SetPerimeter(null);
        }

        /// <summary>
        /// Площадь, м²; null hides the line.
        /// </summary>
        public void SetArea(double? area)
        {
            lbArea.Visible = area.HasValue;
            // Converts square metres to hectares: 25000 m² shows as 2.50 га. For null the text is
            // still built, but the label stays hidden.
            lbArea.Text = $"Площадь: {area / 10000:0.00} га";
        }

        /// <summary>
        /// Периметр, м; null hides the line.
        /// </summary>
        public void SetPerimeter(double? perimeter)
        {
            lbPerimeter.Visible = perimeter.HasValue;
            // Converts metres to kilometres with three decimals: 1500 m shows as 1.500 км.
            lbPerimeter.Text = $"Периметр: {perimeter / 1000:0.000} км";
        }

        /// <summary>
        /// Изменение заголовка окна формы
        /// </summary>
        private void FormGeofenceProperties_Load(object sender, EventArgs e)
        {
            // An empty name at load time means a new geofence.
            Text = !ZoneNameEnabled ? "Свойства геозон" : string.IsNullOrEmpty(ZoneName) ? "Новая геозона" : "Свойства геозоны - " + ZoneName;
            // Brings OK in line with everything the caller set before showing the form, since the
            // designer starts buttonOk disabled.
            UpdateOk();
            tbName.Select();
        }

        /// <summary>
        /// The picked colour keeps the alpha of the current one, so the zone stays see-through.
        /// </summary>
        private void buttonColor_Click(object sender, EventArgs e)
        {
            // Settings are read again on each click and written back only when the dialog returns
            // OK.
            var settings = _settingsRepository.Get();
            using (var colorDialog = new ColorDialog { FullOpen = true, Color = buttonColor.BackColor })
            {
                if (settings.CustomGeofenceColors != null)
                    colorDialog.CustomColors = settings.CustomGeofenceColors.ToArray();
                if (colorDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                settings.CustomGeofenceColors = colorDialog.CustomColors.ToList();
                _settingsRepository.Set(settings);
                // With no colour yet, ShapeBase.DefaultAlpha is used. For example, a current alpha
                // of 100 and a picked red give ARGB(100, red).
                ZoneColor = Color.FromArgb(ZoneColor?.A ?? ShapeBase.DefaultAlpha, colorDialog.Color);
            }
        }

        private void tbWide_TextChanged(object sender, EventArgs e)
        {
            UpdateOk();
            // Raised on every edit, whether the text is valid or not; listeners reading Wide get
            // null while the text is invalid.
            WideChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            UpdateOk();
        }

        /// <summary>
        /// A single geofence needs a name and, for circles and lines, a valid width; for several
        /// an empty width keeps theirs.
        /// </summary>
        private void UpdateOk()
        {
            var wideValid = !WideVisible || Wide.HasValue;
            // When several geofences are edited, an empty width box enables OK and keeps each
            // zone's width, while text such as "abc" disables OK.
            buttonOk.Enabled = ZoneNameEnabled
                ? !string.IsNullOrEmpty(ZoneName) && wideValid
                : wideValid || tbWide.Text.Trim().Length == 0;
        }

        /// <summary>
        /// Rows 0 to 3 are a fixed 30 px each, the description row takes the remaining height, and
        /// the area and perimeter rows size to their labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.lbName = new Label();
            this.tbName = new TextBox();
            this.lbDescription = new Label();
            this.tbDescription = new TextBox();
            this.lbColor = new Label();
            this.buttonColor = new Button();
            this.lbWide = new Label();
            this.tbWide = new TextBox();
            this.lbGroup = new Label();
            this.cbGroup = new ComboBox();
            this.lbArea = new Label();
            this.lbPerimeter = new Label();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.lbName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tbName, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lbColor, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonColor, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lbWide, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.tbWide, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lbGroup, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.cbGroup, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lbDescription, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.tbDescription, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lbArea, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.lbPerimeter, 1, 6);
            this.tableLayoutPanel.Location = new Point(12, 12);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.Size = new Size(420, 299);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lbName
            // 
            this.lbName.Anchor = AnchorStyles.Left;
            this.lbName.AutoSize = true;
            this.lbName.Name = "lbName";
            this.lbName.Text = "Название:";
            // 
            // tbName
            // 
            this.tbName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbName.Name = "tbName";
            this.tbName.TabIndex = 0;
            this.tbName.TextChanged += new EventHandler(this.tbName_TextChanged);
            // 
            // lbColor
            // 
            this.lbColor.Anchor = AnchorStyles.Left;
            this.lbColor.AutoSize = true;
            this.lbColor.Name = "lbColor";
            this.lbColor.Text = "Цвет:";
            // 
            // buttonColor
            // 
            this.buttonColor.Anchor = AnchorStyles.Left;
            this.buttonColor.FlatStyle = FlatStyle.Flat;
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new Size(75, 23);
            this.buttonColor.TabIndex = 1;
            this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
            // 
            // lbWide
            // 
            this.lbWide.Anchor = AnchorStyles.Left;
            this.lbWide.AutoSize = true;
            this.lbWide.Name = "lbWide";
            this.lbWide.Text = "Ширина, м:";
            // 
            // tbWide
            // 
            this.tbWide.Anchor = AnchorStyles.Left;
            this.tbWide.Name = "tbWide";
            this.tbWide.Size = new Size(75, 20);
            this.tbWide.TabIndex = 2;
            this.tbWide.TextChanged += new EventHandler(this.tbWide_TextChanged);
            // 
            // lbGroup
            // 
            this.lbGroup.Anchor = AnchorStyles.Left;
            this.lbGroup.AutoSize = true;
            this.lbGroup.Name = "lbGroup";
            this.lbGroup.Text = "Группа:";
            // 
            // cbGroup
            // 
            this.cbGroup.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.TabIndex = 3;
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Margin = new Padding(3);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Text = "Описание:";
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsReturn = true;
            this.tbDescription.Dock = DockStyle.Fill;
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.TabIndex = 4;
            // 
            // lbArea
            // 
            this.lbArea.AutoSize = true;
            this.lbArea.Margin = new Padding(3);
            this.lbArea.Name = "lbArea";
            // 
            // lbPerimeter
            // 
            this.lbPerimeter.AutoSize = true;
            this.lbPerimeter.Margin = new Padding(3);
            this.lbPerimeter.Name = "lbPerimeter";
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(276, 317);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(357, 317);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormGeofenceProperties
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(444, 352);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(360, 300);
            this.Name = "FormGeofenceProperties";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Свойства геозоны";
            this.Load += new EventHandler(this.FormGeofenceProperties_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
