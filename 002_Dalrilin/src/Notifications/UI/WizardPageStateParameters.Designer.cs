namespace Dalrilin.Notifications.UI
{
    partial class WizardPageStateParameters
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelLimit = new System.Windows.Forms.Label();
            this.tableLayoutPanelLimit = new System.Windows.Forms.TableLayoutPanel();
            this.labelDimension = new System.Windows.Forms.Label();
            this.checkBoxUseZones = new System.Windows.Forms.CheckBox();
            this.tbLimit = new System.Windows.Forms.TextBox();
            this.controlZones = new Dalrilin.UI.Controls.WizardPageGeofences(_aggregateService);
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanelLimit.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelLimit, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelLimit, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.checkBoxUseZones, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.controlZones, 0, 2);
            this.tableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(474, 344);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // labelLimit
            // 
            this.labelLimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelLimit.AutoSize = true;
            this.labelLimit.Location = new System.Drawing.Point(3, 8);
            this.labelLimit.Name = "labelLimit";
            this.labelLimit.Size = new System.Drawing.Size(197, 13);
            this.labelLimit.TabIndex = 0;
            this.labelLimit.Text = "Допустимое время отсутствия связи";
            // 
            // tableLayoutPanelLimit
            // 
            this.tableLayoutPanelLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelLimit.ColumnCount = 2;
            this.tableLayoutPanelLimit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelLimit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLimit.Controls.Add(this.labelDimension, 1, 0);
            this.tableLayoutPanelLimit.Controls.Add(this.tbLimit, 0, 0);
            this.tableLayoutPanelLimit.Location = new System.Drawing.Point(230, 0);
            this.tableLayoutPanelLimit.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLimit.Name = "tableLayoutPanelLimit";
            this.tableLayoutPanelLimit.RowCount = 1;
            this.tableLayoutPanelLimit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLimit.Size = new System.Drawing.Size(244, 30);
            this.tableLayoutPanelLimit.TabIndex = 2;
            // 
            // labelDimension
            // 
            this.labelDimension.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDimension.AutoSize = true;
            this.labelDimension.Location = new System.Drawing.Point(103, 8);
            this.labelDimension.Name = "labelDimension";
            this.labelDimension.Size = new System.Drawing.Size(30, 13);
            this.labelDimension.TabIndex = 2;
            this.labelDimension.Text = "мин.";
            // 
            // checkBoxUseZones
            // 
            this.checkBoxUseZones.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxUseZones.AutoSize = true;
            this.checkBoxUseZones.Location = new System.Drawing.Point(3, 36);
            this.checkBoxUseZones.Name = "checkBoxUseZones";
            this.checkBoxUseZones.Size = new System.Drawing.Size(127, 17);
            this.checkBoxUseZones.TabIndex = 3;
            this.checkBoxUseZones.Text = "Учитывать геозоны";
            this.checkBoxUseZones.UseVisualStyleBackColor = true;
            this.checkBoxUseZones.CheckedChanged += new System.EventHandler(this.checkBoxUseZones_CheckedChanged);
            // 
            // controlZones
            // 
            this.controlZones.AllowEmptyList = true;
            this.controlZones.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.SetColumnSpan(this.controlZones, 2);
            this.controlZones.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            this.controlZones.HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
            this.controlZones.HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
            this.controlZones.InsideGeofence = true;
            this.controlZones.InteriorPage = false;
            this.controlZones.Location = new System.Drawing.Point(3, 63);
            this.controlZones.Name = "controlZones";
            this.controlZones.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
            this.controlZones.PageDescription = null;
            this.controlZones.PageTitle = null;
            this.controlZones.RelationsEnable = true;
            this.controlZones.Size = new System.Drawing.Size(468, 278);
            this.controlZones.TabIndex = 4;
            this.controlZones.Visible = false;
            this.controlZones.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.controlZones_PropertyChanged);
            // 
            // tbLimit
            // 
            this.tbLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLimit.Location = new System.Drawing.Point(3, 5);
            this.tbLimit.Name = "tbLimit";
            this.tbLimit.Size = new System.Drawing.Size(94, 20);
            this.tbLimit.TabIndex = 3;
            this.tbLimit.TextChanged += new System.EventHandler(this.tbLimit_TextChanged);
            // 
            // WizardPageStateParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "WizardPageStateParameters";
            this.Size = new System.Drawing.Size(480, 350);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanelLimit.ResumeLayout(false);
            this.tableLayoutPanelLimit.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label labelLimit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLimit;
        private System.Windows.Forms.Label labelDimension;
        private System.Windows.Forms.CheckBox checkBoxUseZones;
        private Dalrilin.UI.Controls.WizardPageGeofences controlZones;
        private System.Windows.Forms.TextBox tbLimit;




    }
}
