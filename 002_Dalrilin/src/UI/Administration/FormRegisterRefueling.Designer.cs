namespace Dalrilin.UI.Administration {
    partial class FormRegisterRefueling {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lbPrice = new System.Windows.Forms.Label();
            this.lbVolume = new System.Windows.Forms.Label();
            this.lbAmount = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this.groupBoxRefueling = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelRefueling = new System.Windows.Forms.TableLayoutPanel();
            this.lbDeviation = new System.Windows.Forms.Label();
            this.tbDeviation = new System.Windows.Forms.TextBox();
            this.tbPrice = new System.Windows.Forms.TextBox();
            this.tbAmount = new System.Windows.Forms.TextBox();
            this.tbVolume = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbEquipment = new System.Windows.Forms.Label();
            this.tbEquipment = new Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX();
            this.labelTotalCurrency = new System.Windows.Forms.Label();
            this.labelPriceCurrency = new System.Windows.Forms.Label();
            this.groupBoxDescription = new System.Windows.Forms.GroupBox();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.lbDriver = new System.Windows.Forms.Label();
            this.tbDriver = new Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX();
            this.groupBoxRefueling.SuspendLayout();
            this.tableLayoutPanelRefueling.SuspendLayout();
            this.groupBoxDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbPrice
            // 
            this.lbPrice.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbPrice.AutoSize = true;
            this.lbPrice.Location = new System.Drawing.Point(3, 158);
            this.lbPrice.Name = "lbPrice";
            this.lbPrice.Size = new System.Drawing.Size(36, 13);
            this.lbPrice.TabIndex = 1;
            this.lbPrice.Text = "Цена:";
            // 
            // lbVolume
            // 
            this.lbVolume.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbVolume.AutoSize = true;
            this.lbVolume.Location = new System.Drawing.Point(3, 98);
            this.lbVolume.Name = "lbVolume";
            this.lbVolume.Size = new System.Drawing.Size(45, 13);
            this.lbVolume.TabIndex = 2;
            this.lbVolume.Text = "Объем:";
            // 
            // lbAmount
            // 
            this.lbAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbAmount.AutoSize = true;
            this.lbAmount.Location = new System.Drawing.Point(3, 128);
            this.lbAmount.Name = "lbAmount";
            this.lbAmount.Size = new System.Drawing.Size(65, 13);
            this.lbAmount.TabIndex = 3;
            this.lbAmount.Text = "Стоимость:";
            // 
            // lbTime
            // 
            this.lbTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbTime.AutoSize = true;
            this.lbTime.Location = new System.Drawing.Point(3, 8);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(43, 13);
            this.lbTime.TabIndex = 6;
            this.lbTime.Text = "Время:";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(447, 406);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Отмена";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOk
            // 
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Enabled = false;
            this.btOk.Location = new System.Drawing.Point(366, 406);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "ОК";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // dateTimePickerTime
            // 
            this.dateTimePickerTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimePickerTime.Checked = false;
            this.dateTimePickerTime.CustomFormat = "dd MMMM yyyy HH:mm";
            this.dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTime.Location = new System.Drawing.Point(103, 5);
            this.dateTimePickerTime.Name = "dateTimePickerTime";
            this.dateTimePickerTime.Size = new System.Drawing.Size(342, 20);
            this.dateTimePickerTime.TabIndex = 0;
            // 
            // groupBoxRefueling
            // 
            this.groupBoxRefueling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxRefueling.Controls.Add(this.tableLayoutPanelRefueling);
            this.groupBoxRefueling.Location = new System.Drawing.Point(12, 12);
            this.groupBoxRefueling.Name = "groupBoxRefueling";
            this.groupBoxRefueling.Size = new System.Drawing.Size(510, 237);
            this.groupBoxRefueling.TabIndex = 0;
            this.groupBoxRefueling.TabStop = false;
            this.groupBoxRefueling.Text = "Заправка";
            // 
            // tableLayoutPanelRefueling
            // 
            this.tableLayoutPanelRefueling.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelRefueling.ColumnCount = 3;
            this.tableLayoutPanelRefueling.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelRefueling.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRefueling.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanelRefueling.Controls.Add(this.lbTime, 0, 0);
            this.tableLayoutPanelRefueling.Controls.Add(this.dateTimePickerTime, 1, 0);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbDeviation, 0, 6);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbPrice, 0, 5);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbAmount, 0, 4);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbVolume, 0, 3);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbDeviation, 1, 6);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbPrice, 1, 5);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbAmount, 1, 4);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbVolume, 1, 3);
            this.tableLayoutPanelRefueling.Controls.Add(this.label5, 2, 3);
            this.tableLayoutPanelRefueling.Controls.Add(this.label1, 2, 6);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbEquipment, 0, 1);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbEquipment, 1, 1);
            this.tableLayoutPanelRefueling.Controls.Add(this.labelTotalCurrency, 2, 4);
            this.tableLayoutPanelRefueling.Controls.Add(this.labelPriceCurrency, 2, 5);
            this.tableLayoutPanelRefueling.Controls.Add(this.lbDriver, 0, 2);
            this.tableLayoutPanelRefueling.Controls.Add(this.tbDriver, 1, 2);
            this.tableLayoutPanelRefueling.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanelRefueling.Name = "tableLayoutPanelRefueling";
            this.tableLayoutPanelRefueling.RowCount = 8;
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelRefueling.Size = new System.Drawing.Size(498, 212);
            this.tableLayoutPanelRefueling.TabIndex = 0;
            // 
            // lbDeviation
            // 
            this.lbDeviation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbDeviation.AutoSize = true;
            this.lbDeviation.Location = new System.Drawing.Point(3, 188);
            this.lbDeviation.Name = "lbDeviation";
            this.lbDeviation.Size = new System.Drawing.Size(71, 13);
            this.lbDeviation.TabIndex = 49;
            this.lbDeviation.Text = "Отклонение:";
            // 
            // tbDeviation
            // 
            this.tbDeviation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDeviation.Location = new System.Drawing.Point(103, 185);
            this.tbDeviation.Name = "tbDeviation";
            this.tbDeviation.Size = new System.Drawing.Size(342, 20);
            this.tbDeviation.TabIndex = 5;
            this.tbDeviation.Text = "60";
            this.tbDeviation.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // tbPrice
            // 
            this.tbPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPrice.Enabled = false;
            this.tbPrice.Location = new System.Drawing.Point(103, 155);
            this.tbPrice.Name = "tbPrice";
            this.tbPrice.ReadOnly = true;
            this.tbPrice.Size = new System.Drawing.Size(342, 20);
            this.tbPrice.TabIndex = 4;
            // 
            // tbAmount
            // 
            this.tbAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAmount.Location = new System.Drawing.Point(103, 125);
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.Size = new System.Drawing.Size(342, 20);
            this.tbAmount.TabIndex = 3;
            this.tbAmount.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // tbVolume
            // 
            this.tbVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVolume.Location = new System.Drawing.Point(103, 95);
            this.tbVolume.Name = "tbVolume";
            this.tbVolume.Size = new System.Drawing.Size(342, 20);
            this.tbVolume.TabIndex = 2;
            this.tbVolume.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(451, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 13);
            this.label5.TabIndex = 43;
            this.label5.Text = "литров";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(451, 188);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 50;
            this.label1.Text = "минут";
            // 
            // lbEquipment
            // 
            this.lbEquipment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbEquipment.AutoSize = true;
            this.lbEquipment.Location = new System.Drawing.Point(3, 38);
            this.lbEquipment.Name = "lbEquipment";
            this.lbEquipment.Size = new System.Drawing.Size(48, 13);
            this.lbEquipment.TabIndex = 56;
            this.lbEquipment.Text = "Объект:";
            // 
            // tbEquipment
            // 
            this.tbEquipment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.tbEquipment.Border.Class = "TextBoxBorder";
            this.tbEquipment.Border.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.tbEquipment.ButtonCustom.Visible = true;
            this.tbEquipment.ButtonCustom2.Text = "X";
            this.tbEquipment.ButtonCustom2.Visible = true;
            this.tbEquipment.Location = new System.Drawing.Point(103, 35);
            this.tbEquipment.Name = "tbEquipment";
            this.tbEquipment.ReadOnly = true;
            this.tbEquipment.Size = new System.Drawing.Size(342, 20);
            this.tbEquipment.TabIndex = 1;
            this.tbEquipment.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbEquipment.WatermarkText = "Не назначен";
            this.tbEquipment.ButtonCustomClick += new System.EventHandler(this.tbEquipment_ButtonCustomClick);
            this.tbEquipment.ButtonCustom2Click += new System.EventHandler(this.tbEquipment_ButtonCustom2Click);
            // 
            // labelTotalCurrency
            // 
            this.labelTotalCurrency.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelTotalCurrency.AutoSize = true;
            this.labelTotalCurrency.Location = new System.Drawing.Point(451, 128);
            this.labelTotalCurrency.Name = "labelTotalCurrency";
            this.labelTotalCurrency.Size = new System.Drawing.Size(0, 13);
            this.labelTotalCurrency.TabIndex = 45;
            // 
            // labelPriceCurrency
            // 
            this.labelPriceCurrency.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPriceCurrency.AutoSize = true;
            this.labelPriceCurrency.Location = new System.Drawing.Point(451, 158);
            this.labelPriceCurrency.Name = "labelPriceCurrency";
            this.labelPriceCurrency.Size = new System.Drawing.Size(0, 13);
            this.labelPriceCurrency.TabIndex = 44;
            // 
            // groupBoxDescription
            // 
            this.groupBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDescription.Controls.Add(this.tbDescription);
            this.groupBoxDescription.Location = new System.Drawing.Point(12, 255);
            this.groupBoxDescription.Name = "groupBoxDescription";
            this.groupBoxDescription.Size = new System.Drawing.Size(510, 145);
            this.groupBoxDescription.TabIndex = 1;
            this.groupBoxDescription.TabStop = false;
            this.groupBoxDescription.Text = "Описание";
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.Location = new System.Drawing.Point(6, 19);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(498, 120);
            this.tbDescription.TabIndex = 0;
            // 
            // lbDriver
            // 
            this.lbDriver.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbDriver.AutoSize = true;
            this.lbDriver.Location = new System.Drawing.Point(3, 68);
            this.lbDriver.Name = "lbDriver";
            this.lbDriver.Size = new System.Drawing.Size(58, 13);
            this.lbDriver.TabIndex = 57;
            this.lbDriver.Text = "Водитель:";
            // 
            // tbDriver
            // 
            this.tbDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.tbDriver.Border.Class = "TextBoxBorder";
            this.tbDriver.Border.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.tbDriver.ButtonCustom.Visible = true;
            this.tbDriver.ButtonCustom2.Text = "X";
            this.tbDriver.ButtonCustom2.Visible = true;
            this.tbDriver.Location = new System.Drawing.Point(103, 65);
            this.tbDriver.Name = "tbDriver";
            this.tbDriver.ReadOnly = true;
            this.tbDriver.Size = new System.Drawing.Size(342, 20);
            this.tbDriver.TabIndex = 58;
            this.tbDriver.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbDriver.WatermarkText = "Не назначен";
            this.tbDriver.ButtonCustomClick += new System.EventHandler(this.tbDriver_ButtonCustomClick);
            this.tbDriver.ButtonCustom2Click += new System.EventHandler(this.tbDriver_ButtonCustom2Click);
            // 
            // FormRegisterRefueling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(534, 441);
            this.Controls.Add(this.groupBoxDescription);
            this.Controls.Add(this.groupBoxRefueling);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 480);
            this.Name = "FormRegisterRefueling";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Регистрация заправки";
            this.Load += new System.EventHandler(this.FormRegisterRefueling_Load);
            this.groupBoxRefueling.ResumeLayout(false);
            this.tableLayoutPanelRefueling.ResumeLayout(false);
            this.tableLayoutPanelRefueling.PerformLayout();
            this.groupBoxDescription.ResumeLayout(false);
            this.groupBoxDescription.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Label lbPrice;
        private System.Windows.Forms.Label lbVolume;
        private System.Windows.Forms.Label lbAmount;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerTime;
        private System.Windows.Forms.GroupBox groupBoxRefueling;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRefueling;
        private System.Windows.Forms.GroupBox groupBoxDescription;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelPriceCurrency;
        private System.Windows.Forms.Label labelTotalCurrency;
        private System.Windows.Forms.TextBox tbVolume;
        private System.Windows.Forms.TextBox tbAmount;
        private System.Windows.Forms.TextBox tbPrice;
        private System.Windows.Forms.Label lbDeviation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbDeviation;
        private System.Windows.Forms.Label lbEquipment;
        private Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX tbEquipment;
        private System.Windows.Forms.Label lbDriver;
        private Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX tbDriver;
    }
}
