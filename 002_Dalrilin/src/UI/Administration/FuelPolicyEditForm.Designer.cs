using Dalrilin.UI.Controls;

namespace Dalrilin.UI.Administration
{
    partial class FuelPolicyEditForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel rootLayout;
        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;

        private System.Windows.Forms.GroupBox gbLimits;
        private System.Windows.Forms.TableLayoutPanel limitsLayout;
        private System.Windows.Forms.Label maxPerTxLabel;
        private CueTextBox maxPerTxTextBox;
        private System.Windows.Forms.Label weekLimitLabel;
        private CueTextBox weekLimitTextBox;
        private System.Windows.Forms.Label monthLimitLabel;
        private CueTextBox monthLimitTextBox;

        private System.Windows.Forms.GroupBox gbDays;
        private System.Windows.Forms.FlowLayoutPanel daysFlow;
        private System.Windows.Forms.CheckBox monCheckBox;
        private System.Windows.Forms.CheckBox tueCheckBox;
        private System.Windows.Forms.CheckBox wedCheckBox;
        private System.Windows.Forms.CheckBox thuCheckBox;
        private System.Windows.Forms.CheckBox friCheckBox;
        private System.Windows.Forms.CheckBox satCheckBox;
        private System.Windows.Forms.CheckBox sunCheckBox;

        private System.Windows.Forms.GroupBox gbHours;
        private System.Windows.Forms.TableLayoutPanel hoursLayout;
        private HoursRulerControl hoursRuler;

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            rootLayout = new System.Windows.Forms.TableLayoutPanel();
            gbMain = new System.Windows.Forms.GroupBox();
            mainLayout = new System.Windows.Forms.TableLayoutPanel();
            nameLabel = new System.Windows.Forms.Label();
            nameTextBox = new System.Windows.Forms.TextBox();
            gbLimits = new System.Windows.Forms.GroupBox();
            limitsLayout = new System.Windows.Forms.TableLayoutPanel();
            maxPerTxLabel = new System.Windows.Forms.Label();
            maxPerTxTextBox = new CueTextBox();
            weekLimitLabel = new System.Windows.Forms.Label();
            weekLimitTextBox = new CueTextBox();
            monthLimitLabel = new System.Windows.Forms.Label();
            monthLimitTextBox = new CueTextBox();
            gbDays = new System.Windows.Forms.GroupBox();
            daysFlow = new System.Windows.Forms.FlowLayoutPanel();
            monCheckBox = new System.Windows.Forms.CheckBox();
            tueCheckBox = new System.Windows.Forms.CheckBox();
            wedCheckBox = new System.Windows.Forms.CheckBox();
            thuCheckBox = new System.Windows.Forms.CheckBox();
            friCheckBox = new System.Windows.Forms.CheckBox();
            satCheckBox = new System.Windows.Forms.CheckBox();
            sunCheckBox = new System.Windows.Forms.CheckBox();
            gbHours = new System.Windows.Forms.GroupBox();
            hoursLayout = new System.Windows.Forms.TableLayoutPanel();
            hoursRuler = new HoursRulerControl();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            rootLayout.SuspendLayout();
            gbMain.SuspendLayout();
            mainLayout.SuspendLayout();
            gbLimits.SuspendLayout();
            limitsLayout.SuspendLayout();
            gbDays.SuspendLayout();
            daysFlow.SuspendLayout();
            gbHours.SuspendLayout();
            hoursLayout.SuspendLayout();
            SuspendLayout();
            // 
            // rootLayout
            // 
            rootLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rootLayout.ColumnCount = 1;
            rootLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            rootLayout.Controls.Add(gbMain, 0, 0);
            rootLayout.Controls.Add(gbLimits, 0, 1);
            rootLayout.Controls.Add(gbDays, 0, 2);
            rootLayout.Controls.Add(gbHours, 0, 3);
            rootLayout.Location = new System.Drawing.Point(12, 12);
            rootLayout.Name = "rootLayout";
            rootLayout.RowCount = 4;
            rootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            rootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 122F));
            rootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            rootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            rootLayout.Size = new System.Drawing.Size(560, 328);
            rootLayout.TabIndex = 0;
            // 
            // gbMain
            // 
            gbMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbMain.Controls.Add(mainLayout);
            gbMain.Location = new System.Drawing.Point(3, 3);
            gbMain.Name = "gbMain";
            gbMain.Size = new System.Drawing.Size(554, 56);
            gbMain.TabIndex = 0;
            gbMain.TabStop = false;
            gbMain.Text = "Основное";
            // 
            // mainLayout
            // 
            mainLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            mainLayout.ColumnCount = 2;
            mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            mainLayout.Controls.Add(nameLabel, 0, 0);
            mainLayout.Controls.Add(nameTextBox, 1, 0);
            mainLayout.Location = new System.Drawing.Point(6, 19);
            mainLayout.Name = "mainLayout";
            mainLayout.RowCount = 2;
            mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            mainLayout.Size = new System.Drawing.Size(542, 31);
            mainLayout.TabIndex = 0;
            // 
            // nameLabel
            // 
            nameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(3, 8);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new System.Drawing.Size(57, 13);
            nameLabel.TabIndex = 0;
            nameLabel.Text = "Название";
            nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            nameTextBox.Location = new System.Drawing.Point(103, 5);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new System.Drawing.Size(436, 20);
            nameTextBox.TabIndex = 1;
            // 
            // gbLimits
            // 
            gbLimits.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbLimits.Controls.Add(limitsLayout);
            gbLimits.Location = new System.Drawing.Point(3, 65);
            gbLimits.Name = "gbLimits";
            gbLimits.Size = new System.Drawing.Size(554, 116);
            gbLimits.TabIndex = 1;
            gbLimits.TabStop = false;
            gbLimits.Text = "Лимиты";
            // 
            // limitsLayout
            // 
            limitsLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            limitsLayout.ColumnCount = 3;
            limitsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            limitsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            limitsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            limitsLayout.Controls.Add(maxPerTxLabel, 0, 0);
            limitsLayout.Controls.Add(maxPerTxTextBox, 1, 0);
            limitsLayout.Controls.Add(weekLimitLabel, 0, 1);
            limitsLayout.Controls.Add(weekLimitTextBox, 1, 1);
            limitsLayout.Controls.Add(monthLimitLabel, 0, 2);
            limitsLayout.Controls.Add(monthLimitTextBox, 1, 2);
            limitsLayout.Location = new System.Drawing.Point(6, 19);
            limitsLayout.Name = "limitsLayout";
            limitsLayout.RowCount = 4;
            limitsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            limitsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            limitsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            limitsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            limitsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            limitsLayout.Size = new System.Drawing.Size(542, 91);
            limitsLayout.TabIndex = 0;
            // 
            // maxPerTxLabel
            // 
            maxPerTxLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            maxPerTxLabel.AutoSize = true;
            maxPerTxLabel.Location = new System.Drawing.Point(3, 8);
            maxPerTxLabel.Name = "maxPerTxLabel";
            maxPerTxLabel.Size = new System.Drawing.Size(53, 13);
            maxPerTxLabel.TabIndex = 0;
            maxPerTxLabel.Text = "За раз, л";
            maxPerTxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // maxPerTxTextBox
            // 
            maxPerTxTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            maxPerTxTextBox.CueBanner = "Без лимита";
            maxPerTxTextBox.Location = new System.Drawing.Point(103, 5);
            maxPerTxTextBox.Name = "maxPerTxTextBox";
            maxPerTxTextBox.Size = new System.Drawing.Size(144, 20);
            maxPerTxTextBox.TabIndex = 1;
            // 
            // weekLimitLabel
            // 
            weekLimitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            weekLimitLabel.AutoSize = true;
            weekLimitLabel.Location = new System.Drawing.Point(3, 38);
            weekLimitLabel.Name = "weekLimitLabel";
            weekLimitLabel.Size = new System.Drawing.Size(57, 13);
            weekLimitLabel.TabIndex = 2;
            weekLimitLabel.Text = "Неделя, л";
            weekLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // weekLimitTextBox
            // 
            weekLimitTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            weekLimitTextBox.CueBanner = "Без лимита";
            weekLimitTextBox.Location = new System.Drawing.Point(103, 35);
            weekLimitTextBox.Name = "weekLimitTextBox";
            weekLimitTextBox.Size = new System.Drawing.Size(144, 20);
            weekLimitTextBox.TabIndex = 3;
            // 
            // monthLimitLabel
            // 
            monthLimitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            monthLimitLabel.AutoSize = true;
            monthLimitLabel.Location = new System.Drawing.Point(3, 68);
            monthLimitLabel.Name = "monthLimitLabel";
            monthLimitLabel.Size = new System.Drawing.Size(52, 13);
            monthLimitLabel.TabIndex = 4;
            monthLimitLabel.Text = "Месяц, л";
            monthLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // monthLimitTextBox
            // 
            monthLimitTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            monthLimitTextBox.CueBanner = "Без лимита";
            monthLimitTextBox.Location = new System.Drawing.Point(103, 65);
            monthLimitTextBox.Name = "monthLimitTextBox";
            monthLimitTextBox.Size = new System.Drawing.Size(144, 20);
            monthLimitTextBox.TabIndex = 5;
            // 
            // gbDays
            // 
            gbDays.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbDays.Controls.Add(daysFlow);
            gbDays.Location = new System.Drawing.Point(3, 187);
            gbDays.Name = "gbDays";
            gbDays.Size = new System.Drawing.Size(554, 65);
            gbDays.TabIndex = 2;
            gbDays.TabStop = false;
            gbDays.Text = "Дни недели (UTC)";
            // 
            // daysFlow
            // 
            daysFlow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            daysFlow.Controls.Add(monCheckBox);
            daysFlow.Controls.Add(tueCheckBox);
            daysFlow.Controls.Add(wedCheckBox);
            daysFlow.Controls.Add(thuCheckBox);
            daysFlow.Controls.Add(friCheckBox);
            daysFlow.Controls.Add(satCheckBox);
            daysFlow.Controls.Add(sunCheckBox);
            daysFlow.Location = new System.Drawing.Point(6, 19);
            daysFlow.Name = "daysFlow";
            daysFlow.Size = new System.Drawing.Size(542, 40);
            daysFlow.TabIndex = 0;
            // 
            // monCheckBox
            // 
            monCheckBox.AutoSize = true;
            monCheckBox.Location = new System.Drawing.Point(12, 12);
            monCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            monCheckBox.Name = "monCheckBox";
            monCheckBox.Size = new System.Drawing.Size(40, 17);
            monCheckBox.TabIndex = 0;
            monCheckBox.Text = "Пн";
            // 
            // tueCheckBox
            // 
            tueCheckBox.AutoSize = true;
            tueCheckBox.Location = new System.Drawing.Point(72, 12);
            tueCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            tueCheckBox.Name = "tueCheckBox";
            tueCheckBox.Size = new System.Drawing.Size(38, 17);
            tueCheckBox.TabIndex = 1;
            tueCheckBox.Text = "Вт";
            // 
            // wedCheckBox
            // 
            wedCheckBox.AutoSize = true;
            wedCheckBox.Location = new System.Drawing.Point(130, 12);
            wedCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            wedCheckBox.Name = "wedCheckBox";
            wedCheckBox.Size = new System.Drawing.Size(39, 17);
            wedCheckBox.TabIndex = 2;
            wedCheckBox.Text = "Ср";
            // 
            // thuCheckBox
            // 
            thuCheckBox.AutoSize = true;
            thuCheckBox.Location = new System.Drawing.Point(189, 12);
            thuCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            thuCheckBox.Name = "thuCheckBox";
            thuCheckBox.Size = new System.Drawing.Size(39, 17);
            thuCheckBox.TabIndex = 3;
            thuCheckBox.Text = "Чт";
            // 
            // friCheckBox
            // 
            friCheckBox.AutoSize = true;
            friCheckBox.Location = new System.Drawing.Point(248, 12);
            friCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            friCheckBox.Name = "friCheckBox";
            friCheckBox.Size = new System.Drawing.Size(39, 17);
            friCheckBox.TabIndex = 4;
            friCheckBox.Text = "Пт";
            // 
            // satCheckBox
            // 
            satCheckBox.AutoSize = true;
            satCheckBox.Location = new System.Drawing.Point(307, 12);
            satCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            satCheckBox.Name = "satCheckBox";
            satCheckBox.Size = new System.Drawing.Size(39, 17);
            satCheckBox.TabIndex = 5;
            satCheckBox.Text = "Сб";
            // 
            // sunCheckBox
            // 
            sunCheckBox.AutoSize = true;
            sunCheckBox.Location = new System.Drawing.Point(366, 12);
            sunCheckBox.Margin = new System.Windows.Forms.Padding(12, 12, 8, 3);
            sunCheckBox.Name = "sunCheckBox";
            sunCheckBox.Size = new System.Drawing.Size(39, 17);
            sunCheckBox.TabIndex = 6;
            sunCheckBox.Text = "Вс";
            // 
            // gbHours
            // 
            gbHours.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbHours.Controls.Add(hoursLayout);
            gbHours.Location = new System.Drawing.Point(3, 258);
            gbHours.Name = "gbHours";
            gbHours.Size = new System.Drawing.Size(554, 67);
            gbHours.TabIndex = 3;
            gbHours.TabStop = false;
            gbHours.Text = "Часы (UTC)";
            // 
            // hoursLayout
            // 
            hoursLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            hoursLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            hoursLayout.Controls.Add(hoursRuler, 0, 0);
            hoursLayout.Location = new System.Drawing.Point(6, 19);
            hoursLayout.Name = "hoursLayout";
            hoursLayout.RowCount = 2;
            hoursLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            hoursLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            hoursLayout.Size = new System.Drawing.Size(542, 42);
            hoursLayout.TabIndex = 0;
            // 
            // hoursRuler
            // 
            hoursRuler.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            hoursRuler.BackColor = System.Drawing.SystemColors.Control;
            hoursRuler.Location = new System.Drawing.Point(3, 5);
            hoursRuler.Name = "hoursRuler";
            hoursRuler.Size = new System.Drawing.Size(536, 30);
            hoursRuler.TabIndex = 3;
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            okButton.Enabled = false;
            okButton.Location = new System.Drawing.Point(416, 346);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.Click += okButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(497, 346);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Отмена";
            // 
            // FuelPolicyEditForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(584, 381);
            Controls.Add(okButton);
            Controls.Add(rootLayout);
            Controls.Add(cancelButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FuelPolicyEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Новая политика";
            rootLayout.ResumeLayout(false);
            gbMain.ResumeLayout(false);
            mainLayout.ResumeLayout(false);
            mainLayout.PerformLayout();
            gbLimits.ResumeLayout(false);
            limitsLayout.ResumeLayout(false);
            limitsLayout.PerformLayout();
            gbDays.ResumeLayout(false);
            daysFlow.ResumeLayout(false);
            daysFlow.PerformLayout();
            gbHours.ResumeLayout(false);
            hoursLayout.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
