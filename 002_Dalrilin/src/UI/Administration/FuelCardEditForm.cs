/*
 * Dialog that creates or edits one fuel card and, on OK, leaves the entered values in Result. The
 * constructor fills the group and policy lists from the lookups index and wires the equipment and
 * driver pickers. It then loads the initial values into the controls, keeping the chosen equipment
 * and driver ids in their text boxes' Tag. ValidateForm runs on every number change and again on
 * OK, and ReadValuesFromUi turns the controls back into a values object. The provider type is not
 * shown in the form and passes through unchanged.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Controls.Win.DotNetBar.Controls;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Создание и редактирование топливной карты. Result заполняется при DialogResult.OK.
    /// </summary>
    public class FuelCardEditForm : Form
    {
        const string NotSetText = "(не задано)";
        private static readonly Color ValidTextColor = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;

        private readonly IUiAggregateService _uiService;
        private readonly FuelCardLookupsIndex _lookups;
        /// <summary>
        /// Copied from the initial values and written back as is, so editing never changes a card's
        /// provider; it is null for a new card.
        /// </summary>
        private readonly FuelProvider? _providerType;
        /// <summary>
        /// While true, ValidateForm reports success without touching the number colour or the OK
        /// button.
        /// </summary>
        private bool _suppressEvents;

        public FuelCardEditValues Result { get; private set; }

        /// <summary>
        /// Receives the trimmed number. The default accepts every number.
        /// </summary>
        public Func<string, bool> IsCardNumberUnique { get; set; } = (_) => true;

        public FuelCardEditForm(IUiAggregateService uiService, FuelCardLookupsIndex lookups) : this(uiService, lookups, null) { }

        /// <summary>
        /// Order matters here. The combo lists must be filled before ApplyValuesToUi can select in
        /// them, and the number handler is attached only after the values are loaded. The closing
        /// ValidateForm then sets the OK button and colour for the loaded number, since the
        /// designer starts OK disabled. A null initial opens an empty form titled as a new card.
        /// </summary>
        public FuelCardEditForm(IUiAggregateService uiService, FuelCardLookupsIndex lookups, FuelCardEditValues initial)
        {
            _uiService = uiService;
            _lookups = lookups;
            _providerType = initial?.ProviderType;
            InitializeComponent();
            InitLists();
            InitAssignments();
            Text = initial == null ? "Новая топливная карта" : "Топливная карта — " + initial.Number;
            ApplyValuesToUi(initial ?? new FuelCardEditValues());
            numberTextBox.TextChanged += (_, __) => ValidateForm();
            ValidateForm();
        }

        private void InitLists()
        {
            // Index 0 is always the not-set entry with a null id; the real groups and policies
            // follow, sorted by name.
            groupComboBox.Items.Add(new ListItem(null, NotSetText));
            groupComboBox.Items.AddRange(_lookups.CardGroups.OrderBy(g => g.Name).Select(g => (object)new ListItem(g.Id, g.Name)).ToArray());
            policyComboBox.Items.Add(new ListItem(null, NotSetText));
            policyComboBox.Items.AddRange(_lookups.FuelPolicies.OrderBy(p => p.Name).Select(p => (object)new ListItem(p.Id, p.Name)).ToArray());
        }

        private void InitAssignments()
        {
            // The ellipsis button opens the picker: Cancel keeps the current choice, while OK with
            // no id clears it. The cross button clears without a dialog.
            equipmentTextBox.ButtonCustomClick += (_, __) => {
                using (var dialog = new FormAssignEquipment(_uiService)) {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    SetEquipment(dialog.EquipmentId.HasValue ? (int) dialog.EquipmentId.Value : (int?) null);
                }
            };
            equipmentTextBox.ButtonCustom2Click += (_, __) => SetEquipment(null);
            driverTextBox.ButtonCustomClick += (_, __) => {
                using (var dialog = new FormAssignDriver(_uiService)) {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    SetDriver(dialog.DriverId.HasValue ? (int) dialog.DriverId.Value : (int?) null);
                }
            };
            driverTextBox.ButtonCustom2Click += (_, __) => SetDriver(null);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Checked again so that Result is set only for a valid number; setting DialogResult
            // then closes the modal dialog.
            if (!ValidateForm()) return;
            Result = ReadValuesFromUi();
            DialogResult = DialogResult.OK;
        }

        private void ApplyValuesToUi(FuelCardEditValues values)
        {
            try
            {
                _suppressEvents = true;
                numberTextBox.Text = values.Number ?? "";
                SelectItem(groupComboBox, values.GroupId);
                SelectItem(policyComboBox, values.PolicyId);
                SetEquipment(values.EquipmentId);
                SetDriver(values.DriverId);
                descriptionTextBox.Text = values.Description ?? "";
                dualIdCheckBox.Checked = (values.Features & FuelCardFeatures.DualId) != 0;
            }
            finally
            {
                _suppressEvents = false;
            }
        }

        /// <summary>
        /// Text fields are trimmed and null text becomes empty. Tag holds either null or a boxed
        /// int from SetEquipment or SetDriver, so the cast to int? yields the chosen id or null.
        /// Features is built only from the DualId box, so it comes back as DualId or None.
        /// </summary>
        private FuelCardEditValues ReadValuesFromUi()
        {
            return new FuelCardEditValues
            {
                GroupId = ((ListItem)groupComboBox.SelectedItem)?.Id,
                ProviderType = _providerType,
                PolicyId = ((ListItem)policyComboBox.SelectedItem)?.Id,
                Number = (numberTextBox.Text ?? "").Trim(),
                EquipmentId = (int?)equipmentTextBox.Tag,
                DriverId = (int?)driverTextBox.Tag,
                Description = (descriptionTextBox.Text ?? "").Trim(),
                Features = dualIdCheckBox.Checked ? FuelCardFeatures.DualId : FuelCardFeatures.None
            };
        }

        /// <summary>
        /// The number is required and must not belong to another card.
        /// </summary>
        private bool ValidateForm()
        {
            if (_suppressEvents) return true;
            // Example: a number of three spaces trims to empty and fails without calling
            // IsCardNumberUnique, while " 123 " is passed to it as "123".
            var number = (numberTextBox.Text ?? "").Trim();
            var valid = number.Length > 0 && IsCardNumberUnique(number);
            numberTextBox.ForeColor = valid ? ValidTextColor : InvalidTextColor;
            okButton.Enabled = valid;
            return valid;
        }

        private static void SelectItem(ComboBox comboBox, int? id)
        {
            // An id missing from the list (a deleted group or policy) shows as not set.
            var item = comboBox.Items.Cast<ListItem>().FirstOrDefault(i => i.Id == id);
            comboBox.SelectedIndex = item == null ? 0 : comboBox.Items.IndexOf(item);
        }

        private void SetEquipment(int? equipmentId)
        {
            Equipment equipment = null;
            // TryGetValue leaves equipment null when the id is not in the index. The text is empty
            // with no id, the formatted equipment when it is found, and "#" plus the id otherwise,
            // e.g. "#42". The clear button shows only while an id is set.
            if (equipmentId.HasValue) _lookups.EquipmentsById.TryGetValue(equipmentId.Value, out equipment);
            equipmentTextBox.Tag = equipmentId;
            equipmentTextBox.Text = equipmentId.HasValue ? equipment != null ? EquipmentFormatter.ToDisplayText(equipment) : "#" + equipmentId.Value : "";
            equipmentTextBox.ButtonCustom2.Visible = equipmentId.HasValue;
        }

        private void SetDriver(int? driverId)
        {
            Driver driver = null;
            if (driverId.HasValue) _lookups.DriversById.TryGetValue(driverId.Value, out driver);
            driverTextBox.Tag = driverId;
            // A driver that is found but has a null FullName also falls back to "#" plus the id.
            driverTextBox.Text = driverId.HasValue ? driver?.FullName ?? "#" + driverId.Value : "";
            driverTextBox.ButtonCustom2.Visible = driverId.HasValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-column grid, with labels in a fixed 100-pixel column and editors in a
        /// stretching one. Six rows of 30 pixels are added, then a percent row so the multiline
        /// description fills the rest. OK starts disabled until ValidateForm enables it, and
        /// CancelButton makes Escape close the dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new Button();
            cancelButton = new Button();
            rootLayout = new TableLayoutPanel();
            numberLabel = new Label();
            numberTextBox = new TextBox();
            groupLabel = new Label();
            groupComboBox = new ComboBox();
            policyLabel = new Label();
            policyComboBox = new ComboBox();
            equipmentLabel = new Label();
            equipmentTextBox = new TextBoxX();
            driverLabel = new Label();
            driverTextBox = new TextBoxX();
            dualIdCheckBox = new CheckBox();
            descriptionLabel = new Label();
            descriptionTextBox = new TextBox();
            rootLayout.SuspendLayout();
            SuspendLayout();
            // 
            // rootLayout
            // 
            rootLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rootLayout.ColumnCount = 2;
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            rootLayout.Controls.Add(numberLabel, 0, 0);
            rootLayout.Controls.Add(numberTextBox, 1, 0);
            rootLayout.Controls.Add(groupLabel, 0, 1);
            rootLayout.Controls.Add(groupComboBox, 1, 1);
            rootLayout.Controls.Add(policyLabel, 0, 2);
            rootLayout.Controls.Add(policyComboBox, 1, 2);
            rootLayout.Controls.Add(equipmentLabel, 0, 3);
            rootLayout.Controls.Add(equipmentTextBox, 1, 3);
            rootLayout.Controls.Add(driverLabel, 0, 4);
            rootLayout.Controls.Add(driverTextBox, 1, 4);
            rootLayout.Controls.Add(dualIdCheckBox, 1, 5);
            rootLayout.Controls.Add(descriptionLabel, 0, 6);
            rootLayout.Controls.Add(descriptionTextBox, 1, 6);
            rootLayout.Location = new Point(12, 12);
            rootLayout.Name = "rootLayout";
            rootLayout.RowCount = 7;
            for (int i = 0; i < 6; i++)
                rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            rootLayout.Size = new Size(460, 290);
            rootLayout.TabIndex = 0;
            // 
            // labels
            // 
            numberLabel.Anchor = AnchorStyles.Left;
            numberLabel.AutoSize = true;
            numberLabel.Text = "Номер карты";
            groupLabel.Anchor = AnchorStyles.Left;
            groupLabel.AutoSize = true;
            groupLabel.Text = "Группа";
            policyLabel.Anchor = AnchorStyles.Left;
            policyLabel.AutoSize = true;
            policyLabel.Text = "Лимиты";
            equipmentLabel.Anchor = AnchorStyles.Left;
            equipmentLabel.AutoSize = true;
            equipmentLabel.Text = "Техника";
            driverLabel.Anchor = AnchorStyles.Left;
            driverLabel.AutoSize = true;
            driverLabel.Text = "Водитель";
            descriptionLabel.AutoSize = true;
            descriptionLabel.Margin = new Padding(3);
            descriptionLabel.Text = "Описание";
            // 
            // numberTextBox
            // 
            numberTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            numberTextBox.Name = "numberTextBox";
            numberTextBox.TabIndex = 0;
            // 
            // groupComboBox
            // 
            groupComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            groupComboBox.Name = "groupComboBox";
            groupComboBox.TabIndex = 1;
            // 
            // policyComboBox
            // 
            policyComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            policyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            policyComboBox.Name = "policyComboBox";
            policyComboBox.TabIndex = 2;
            // 
            // equipmentTextBox
            // 
            equipmentTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            equipmentTextBox.ButtonCustom.Visible = true;
            equipmentTextBox.ButtonCustom.Text = "…";
            equipmentTextBox.ButtonCustom2.Text = "×";
            equipmentTextBox.ButtonCustom2.DisplayPosition = 1;
            equipmentTextBox.Name = "equipmentTextBox";
            equipmentTextBox.ReadOnly = true;
            equipmentTextBox.TabIndex = 3;
            // 
            // driverTextBox
            // 
            driverTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            driverTextBox.ButtonCustom.Visible = true;
            driverTextBox.ButtonCustom.Text = "…";
            driverTextBox.ButtonCustom2.Text = "×";
            driverTextBox.ButtonCustom2.DisplayPosition = 1;
            driverTextBox.Name = "driverTextBox";
            driverTextBox.ReadOnly = true;
            driverTextBox.TabIndex = 4;
            // 
            // dualIdCheckBox
            // 
            dualIdCheckBox.Anchor = AnchorStyles.Left;
            dualIdCheckBox.AutoSize = true;
            dualIdCheckBox.Name = "dualIdCheckBox";
            dualIdCheckBox.TabIndex = 5;
            dualIdCheckBox.Text = "Ключ водителя на карте (DualId)";
            // 
            // descriptionTextBox
            // 
            descriptionTextBox.AcceptsReturn = true;
            descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            descriptionTextBox.Multiline = true;
            descriptionTextBox.Name = "descriptionTextBox";
            descriptionTextBox.TabIndex = 6;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Enabled = false;
            okButton.Location = new Point(316, 314);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(397, 314);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // FuelCardEditForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(484, 349);
            Controls.Add(rootLayout);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FuelCardEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Новая топливная карта";
            rootLayout.ResumeLayout(false);
            rootLayout.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TableLayoutPanel rootLayout;
        private System.Windows.Forms.Label numberLabel;
        private System.Windows.Forms.TextBox numberTextBox;
        private System.Windows.Forms.Label groupLabel;
        private System.Windows.Forms.ComboBox groupComboBox;
        private System.Windows.Forms.Label policyLabel;
        private System.Windows.Forms.ComboBox policyComboBox;
        private System.Windows.Forms.Label equipmentLabel;
        /// <summary>
        /// Read-only box whose first custom button opens a picker and whose second clears; its Tag
        /// holds the chosen id.
        /// </summary>
        private TextBoxX equipmentTextBox;
        private System.Windows.Forms.Label driverLabel;
        private TextBoxX driverTextBox;
        private System.Windows.Forms.CheckBox dualIdCheckBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;
    }
}
