/*
 * Dialog that collects one rebinding of group, equipment and driver for several fuel events. Each
 * binding sits beside an Apply check box, which ValidateForm uses to enable its editor and the OK
 * button. Equipment and driver are chosen through picker dialogs. SetEquipment and SetDriver store
 * the id in the text box Tag and show it through FuelEventLookupsResolver, and OK packs every id
 * with its Apply flag into Result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Controls.Win.DotNetBar.Controls;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Перепривязка нескольких событий ГСМ сразу: меняются только отмеченные привязки.
    /// Result заполняется при DialogResult.OK.
    /// </summary>
    public class FuelEventBindingsBulkEditForm : Form
    {
        const string NotSetText = "(не задано)";

        private readonly IUiAggregateService _uiService;
        /// <summary>
        /// Used only to turn equipment and driver ids into display text.
        /// </summary>
        private readonly FuelEventLookupsIndex _lookups;

        public FuelEventBindingsValues Result { get; private set; }

        public FuelEventBindingsBulkEditForm(IUiAggregateService uiService, FuelEventLookupsIndex lookups)
        {
            _uiService = uiService;
            _lookups = lookups;
            InitializeComponent();

            // The not-set entry at index 0 is preselected, so an applied group with no choice
            // comes back as a null id.
            groupComboBox.Items.Add(new ListItem(null, NotSetText));
            groupComboBox.Items.AddRange(lookups.CardGroups.OrderBy(g => g.Name).Select(g => (object)new ListItem(g.Id, g.Name)).ToArray());
            groupComboBox.SelectedIndex = 0;

            // Cancel in the picker keeps the current choice, while OK with no id resets it to not
            // set. The second button clears without a dialog.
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

            applyGroupCheckBox.CheckedChanged += (_, __) => ValidateForm();
            applyEquipmentCheckBox.CheckedChanged += (_, __) => ValidateForm();
            applyDriverCheckBox.CheckedChanged += (_, __) => ValidateForm();
            // Starting with null ids sets each Tag before OK can read it, shows the not-set label
            // and hides the clear buttons. ValidateForm then disables every editor and OK, as no
            // box is checked yet.
            SetEquipment(null);
            SetDriver(null);
            ValidateForm();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!ValidateForm()) return;
            // Tag holds null or a boxed int, so the cast to int? gives the chosen id or null.
            // Values are read for unchecked bindings too, and the Apply flags say which to use.
            Result = new FuelEventBindingsValues
            {
                ApplyGroup = applyGroupCheckBox.Checked,
                GroupId = ((ListItem)groupComboBox.SelectedItem)?.Id,
                ApplyEquipment = applyEquipmentCheckBox.Checked,
                EquipmentId = (int?)equipmentTextBox.Tag,
                ApplyDriver = applyDriverCheckBox.Checked,
                DriverId = (int?)driverTextBox.Tag
            };
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Each binding can be picked only while its Apply box is checked, and OK needs at least
        /// one; an unpicked binding with its box checked is cleared.
        /// </summary>
        private bool ValidateForm()
        {
            groupComboBox.Enabled = applyGroupCheckBox.Checked;
            equipmentTextBox.Enabled = applyEquipmentCheckBox.Checked;
            driverTextBox.Enabled = applyDriverCheckBox.Checked;
            var valid = applyGroupCheckBox.Checked || applyEquipmentCheckBox.Checked || applyDriverCheckBox.Checked;
            okButton.Enabled = valid;
            return valid;
        }

        private void SetEquipment(int? equipmentId)
        {
            equipmentTextBox.Tag = equipmentId;
            // Unlike the single-card form, an empty choice shows the not-set label instead of an
            // empty box.
            equipmentTextBox.Text = equipmentId.HasValue ? FuelEventLookupsResolver.ResolveEquipment(_lookups, equipmentId) : NotSetText;
            equipmentTextBox.ButtonCustom2.Visible = equipmentId.HasValue;
        }

        private void SetDriver(int? driverId)
        {
            driverTextBox.Tag = driverId;
            driverTextBox.Text = driverId.HasValue ? FuelEventLookupsResolver.ResolveDriver(_lookups, driverId) : NotSetText;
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
        /// Builds three fixed 30-pixel rows with a 120-pixel column for the Apply boxes. OK starts
        /// disabled, and CancelButton maps Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new Button();
            cancelButton = new Button();
            rootLayout = new TableLayoutPanel();
            applyGroupCheckBox = new CheckBox();
            groupComboBox = new ComboBox();
            applyEquipmentCheckBox = new CheckBox();
            equipmentTextBox = new TextBoxX();
            applyDriverCheckBox = new CheckBox();
            driverTextBox = new TextBoxX();
            rootLayout.SuspendLayout();
            SuspendLayout();
            // 
            // rootLayout
            // 
            rootLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rootLayout.ColumnCount = 2;
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            rootLayout.Controls.Add(applyGroupCheckBox, 0, 0);
            rootLayout.Controls.Add(groupComboBox, 1, 0);
            rootLayout.Controls.Add(applyEquipmentCheckBox, 0, 1);
            rootLayout.Controls.Add(equipmentTextBox, 1, 1);
            rootLayout.Controls.Add(applyDriverCheckBox, 0, 2);
            rootLayout.Controls.Add(driverTextBox, 1, 2);
            rootLayout.Location = new Point(12, 12);
            rootLayout.Name = "rootLayout";
            rootLayout.RowCount = 3;
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            rootLayout.Size = new Size(410, 92);
            rootLayout.TabIndex = 0;
            // 
            // applyGroupCheckBox
            // 
            applyGroupCheckBox.Anchor = AnchorStyles.Left;
            applyGroupCheckBox.AutoSize = true;
            applyGroupCheckBox.Name = "applyGroupCheckBox";
            applyGroupCheckBox.TabIndex = 0;
            applyGroupCheckBox.Text = "Группа";
            // 
            // groupComboBox
            // 
            groupComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            groupComboBox.Name = "groupComboBox";
            groupComboBox.TabIndex = 1;
            // 
            // applyEquipmentCheckBox
            // 
            applyEquipmentCheckBox.Anchor = AnchorStyles.Left;
            applyEquipmentCheckBox.AutoSize = true;
            applyEquipmentCheckBox.Name = "applyEquipmentCheckBox";
            applyEquipmentCheckBox.TabIndex = 2;
            applyEquipmentCheckBox.Text = "Техника";
            // 
            // equipmentTextBox
            // 
            equipmentTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            equipmentTextBox.ButtonCustom.Visible = true;
            equipmentTextBox.ButtonCustom2.DisplayPosition = 1;
            equipmentTextBox.Name = "equipmentTextBox";
            equipmentTextBox.ReadOnly = true;
            equipmentTextBox.TabIndex = 3;
            // 
            // applyDriverCheckBox
            // 
            applyDriverCheckBox.Anchor = AnchorStyles.Left;
            applyDriverCheckBox.AutoSize = true;
            applyDriverCheckBox.Name = "applyDriverCheckBox";
            applyDriverCheckBox.TabIndex = 4;
            applyDriverCheckBox.Text = "Водитель";
            // 
            // driverTextBox
            // 
            driverTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            driverTextBox.ButtonCustom.Visible = true;
            driverTextBox.ButtonCustom2.DisplayPosition = 1;
            driverTextBox.Name = "driverTextBox";
            driverTextBox.ReadOnly = true;
            driverTextBox.TabIndex = 5;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Enabled = false;
            okButton.Location = new Point(266, 116);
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
            cancelButton.Location = new Point(347, 116);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // FuelEventBindingsBulkEditForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(434, 151);
            Controls.Add(rootLayout);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FuelEventBindingsBulkEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Привязки заправок";
            rootLayout.ResumeLayout(false);
            rootLayout.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TableLayoutPanel rootLayout;
        private System.Windows.Forms.CheckBox applyGroupCheckBox;
        private System.Windows.Forms.ComboBox groupComboBox;
        private System.Windows.Forms.CheckBox applyEquipmentCheckBox;
        /// <summary>
        /// Read-only box whose first custom button opens the picker and whose second clears; its
        /// Tag holds the chosen id.
        /// </summary>
        private TextBoxX equipmentTextBox;
        private System.Windows.Forms.CheckBox applyDriverCheckBox;
        private TextBoxX driverTextBox;
    }
}
