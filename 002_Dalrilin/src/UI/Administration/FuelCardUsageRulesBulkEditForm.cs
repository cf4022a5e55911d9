/*
 * Dialog that collects one partial change of group, fuel policy and the DualId feature for several
 * fuel cards. Each value sits beside an Apply check box. ValidateForm enables only the editors
 * whose box is checked and keeps OK disabled until at least one box is checked. On OK, Result
 * carries every value together with its Apply flag.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Правила учёта для нескольких топливных карт сразу: меняются только отмеченные поля.
    /// Result заполняется при DialogResult.OK.
    /// </summary>
    public class FuelCardUsageRulesBulkEditForm : Form
    {
        const string NotSetText = "(не задано)";

        public FuelCardUsageRulesValues Result { get; private set; }

        public FuelCardUsageRulesBulkEditForm(FuelCardLookupsIndex lookups)
        {
            InitializeComponent();

            // The not-set entry at index 0 is preselected, so an applied but unchanged group or
            // policy comes back as a null id.
            groupComboBox.Items.Add(new ListItem(null, NotSetText));
            groupComboBox.Items.AddRange(lookups.CardGroups.OrderBy(g => g.Name).Select(g => (object)new ListItem(g.Id, g.Name)).ToArray());
            groupComboBox.SelectedIndex = 0;

            policyComboBox.Items.Add(new ListItem(null, NotSetText));
            policyComboBox.Items.AddRange(lookups.FuelPolicies.OrderBy(p => p.Name).Select(p => (object)new ListItem(p.Id, p.Name)).ToArray());
            policyComboBox.SelectedIndex = 0;

            applyGroupCheckBox.CheckedChanged += (_, __) => ValidateForm();
            applyPolicyCheckBox.CheckedChanged += (_, __) => ValidateForm();
            applyFeaturesCheckBox.CheckedChanged += (_, __) => ValidateForm();
            // All Apply boxes start unchecked, so this first call disables all three editors and
            // the OK button.
            ValidateForm();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!ValidateForm()) return;
            // Values are read even for unchecked boxes, and the Apply flags say which of them to
            // use. The DualId box maps to DualId or None.
            Result = new FuelCardUsageRulesValues
            {
                ApplyGroup = applyGroupCheckBox.Checked,
                GroupId = ((ListItem)groupComboBox.SelectedItem)?.Id,
                ApplyPolicy = applyPolicyCheckBox.Checked,
                PolicyId = ((ListItem)policyComboBox.SelectedItem)?.Id,
                ApplyFeatures = applyFeaturesCheckBox.Checked,
                Features = dualIdCheckBox.Checked ? FuelCardFeatures.DualId : FuelCardFeatures.None
            };
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Each value can be changed only while its Apply box is checked, and OK needs at least one.
        /// </summary>
        private bool ValidateForm()
        {
            groupComboBox.Enabled = applyGroupCheckBox.Checked;
            policyComboBox.Enabled = applyPolicyCheckBox.Checked;
            dualIdCheckBox.Enabled = applyFeaturesCheckBox.Checked;
            // Example: checking only the policy Apply box enables just the policy list and OK;
            // unchecking it again disables both.
            var valid = applyGroupCheckBox.Checked || applyPolicyCheckBox.Checked || applyFeaturesCheckBox.Checked;
            okButton.Enabled = valid;
            return valid;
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
        /// Builds three fixed 30-pixel rows, each with its Apply check box in a 140-pixel column
        /// and its editor in the stretching column beside it.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new Button();
            cancelButton = new Button();
            rootLayout = new TableLayoutPanel();
            applyGroupCheckBox = new CheckBox();
            groupComboBox = new ComboBox();
            applyPolicyCheckBox = new CheckBox();
            policyComboBox = new ComboBox();
            applyFeaturesCheckBox = new CheckBox();
            dualIdCheckBox = new CheckBox();
            rootLayout.SuspendLayout();
            SuspendLayout();
            // 
            // rootLayout
            // 
            rootLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rootLayout.ColumnCount = 2;
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            rootLayout.Controls.Add(applyGroupCheckBox, 0, 0);
            rootLayout.Controls.Add(groupComboBox, 1, 0);
            rootLayout.Controls.Add(applyPolicyCheckBox, 0, 1);
            rootLayout.Controls.Add(policyComboBox, 1, 1);
            rootLayout.Controls.Add(applyFeaturesCheckBox, 0, 2);
            rootLayout.Controls.Add(dualIdCheckBox, 1, 2);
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
            // applyPolicyCheckBox
            // 
            applyPolicyCheckBox.Anchor = AnchorStyles.Left;
            applyPolicyCheckBox.AutoSize = true;
            applyPolicyCheckBox.Name = "applyPolicyCheckBox";
            applyPolicyCheckBox.TabIndex = 2;
            applyPolicyCheckBox.Text = "Лимиты";
            // 
            // policyComboBox
            // 
            policyComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            policyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            policyComboBox.Name = "policyComboBox";
            policyComboBox.TabIndex = 3;
            // 
            // applyFeaturesCheckBox
            // 
            applyFeaturesCheckBox.Anchor = AnchorStyles.Left;
            applyFeaturesCheckBox.AutoSize = true;
            applyFeaturesCheckBox.Name = "applyFeaturesCheckBox";
            applyFeaturesCheckBox.TabIndex = 4;
            applyFeaturesCheckBox.Text = "Возможности";
            // 
            // dualIdCheckBox
            // 
            dualIdCheckBox.Anchor = AnchorStyles.Left;
            dualIdCheckBox.AutoSize = true;
            dualIdCheckBox.Name = "dualIdCheckBox";
            dualIdCheckBox.TabIndex = 5;
            dualIdCheckBox.Text = "Ключ водителя на карте (DualId)";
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
            // FuelCardUsageRulesBulkEditForm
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
            Name = "FuelCardUsageRulesBulkEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Правила учёта карт";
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
        private System.Windows.Forms.CheckBox applyPolicyCheckBox;
        private System.Windows.Forms.ComboBox policyComboBox;
        private System.Windows.Forms.CheckBox applyFeaturesCheckBox;
        private System.Windows.Forms.CheckBox dualIdCheckBox;
    }
}
