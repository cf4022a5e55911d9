namespace Dalrilin.UI.MainView
{
    partial class FormDashboard
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDashboard));
            this.dataGridViewSensors = new System.Windows.Forms.DataGridView();
            this.ColumnSensor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemDigitalSensor = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemAnalogSensor = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemFuelVolumeSensor = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanelDashboard = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxEngine = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelEngine = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxEngine = new System.Windows.Forms.PictureBox();
            this.groupBoxPowerSupply = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelPowerSupply = new System.Windows.Forms.TableLayoutPanel();
            this.labelBatteryVoltage = new System.Windows.Forms.Label();
            this.pictureBoxPowerSupply = new System.Windows.Forms.PictureBox();
            this.labelSupplyVoltage = new System.Windows.Forms.Label();
            this.groupBoxNavigationReceiver = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelNavigationReceiver = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxNavigationReceiver = new System.Windows.Forms.PictureBox();
            this.labelNavigationReceiver = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelEquipment = new System.Windows.Forms.TableLayoutPanel();
            this.labelAltitudeValue = new System.Windows.Forms.Label();
            this.labelAddressValue = new System.Windows.Forms.Label();
            this.labelStateValue = new System.Windows.Forms.Label();
            this.labelEngineHours = new System.Windows.Forms.Label();
            this.labelAltitude = new System.Windows.Forms.Label();
            this.labelMileage = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelState = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelDriverValue = new System.Windows.Forms.Label();
            this.labelMileageValue = new System.Windows.Forms.LinkLabel();
            this.labelEngineHoursValue = new System.Windows.Forms.LinkLabel();
            this.labelDriver = new System.Windows.Forms.Label();
            this.labelSpeedValue = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.tableLayoutPanelDashboard.SuspendLayout();
            this.groupBoxEngine.SuspendLayout();
            this.tableLayoutPanelEngine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEngine)).BeginInit();
            this.groupBoxPowerSupply.SuspendLayout();
            this.tableLayoutPanelPowerSupply.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerSupply)).BeginInit();
            this.groupBoxNavigationReceiver.SuspendLayout();
            this.tableLayoutPanelNavigationReceiver.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNavigationReceiver)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanelEquipment.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewSensors
            // 
            this.dataGridViewSensors.AllowUserToAddRows = false;
            this.dataGridViewSensors.AllowUserToDeleteRows = false;
            this.dataGridViewSensors.AllowUserToResizeColumns = false;
            this.dataGridViewSensors.AllowUserToResizeRows = false;
            this.dataGridViewSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewSensors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewSensors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSensors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSensor,
            this.ColumnState});
            this.dataGridViewSensors.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridViewSensors.Location = new System.Drawing.Point(3, 134);
            this.dataGridViewSensors.MultiSelect = false;
            this.dataGridViewSensors.Name = "dataGridViewSensors";
            this.dataGridViewSensors.ReadOnly = true;
            this.dataGridViewSensors.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dataGridViewSensors.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewSensors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSensors.Size = new System.Drawing.Size(328, 146);
            this.dataGridViewSensors.TabIndex = 0;
            // 
            // ColumnSensor
            // 
            this.ColumnSensor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnSensor.DataPropertyName = "Name";
            this.ColumnSensor.HeaderText = "Датчик";
            this.ColumnSensor.Name = "ColumnSensor";
            this.ColumnSensor.ReadOnly = true;
            // 
            // ColumnState
            // 
            this.ColumnState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnState.DataPropertyName = "TextState";
            this.ColumnState.HeaderText = "Показание";
            this.ColumnState.Name = "ColumnState";
            this.ColumnState.ReadOnly = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemDigitalSensor,
            this.tSMenuItemAnalogSensor,
            this.tSMenuItemFuelVolumeSensor});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(392, 70);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tSMenuItemDigitalSensor
            // 
            this.tSMenuItemDigitalSensor.Name = "tSMenuItemDigitalSensor";
            this.tSMenuItemDigitalSensor.Size = new System.Drawing.Size(391, 22);
            this.tSMenuItemDigitalSensor.Text = "Отчет по работе цифрового датчика";
            this.tSMenuItemDigitalSensor.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tSMenuItemAnalogSensor
            // 
            this.tSMenuItemAnalogSensor.Name = "tSMenuItemAnalogSensor";
            this.tSMenuItemAnalogSensor.Size = new System.Drawing.Size(391, 22);
            this.tSMenuItemAnalogSensor.Text = "Отчёт об экстремальных значениях аналогового датчика";
            this.tSMenuItemAnalogSensor.Click += new System.EventHandler(this.tSMenuItemAnalogSensor_Click);
            // 
            // tSMenuItemFuelVolumeSensor
            // 
            this.tSMenuItemFuelVolumeSensor.Name = "tSMenuItemFuelVolumeSensor";
            this.tSMenuItemFuelVolumeSensor.Size = new System.Drawing.Size(391, 22);
            this.tSMenuItemFuelVolumeSensor.Text = "Заправки и сливы";
            this.tSMenuItemFuelVolumeSensor.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tableLayoutPanelDashboard
            // 
            this.tableLayoutPanelDashboard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelDashboard.ColumnCount = 3;
            this.tableLayoutPanelDashboard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.68794F));
            this.tableLayoutPanelDashboard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.07802F));
            this.tableLayoutPanelDashboard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 37.23404F));
            this.tableLayoutPanelDashboard.Controls.Add(this.groupBoxEngine, 1, 0);
            this.tableLayoutPanelDashboard.Controls.Add(this.groupBoxPowerSupply, 0, 0);
            this.tableLayoutPanelDashboard.Controls.Add(this.groupBoxNavigationReceiver, 2, 0);
            this.tableLayoutPanelDashboard.Location = new System.Drawing.Point(0, 283);
            this.tableLayoutPanelDashboard.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelDashboard.Name = "tableLayoutPanelDashboard";
            this.tableLayoutPanelDashboard.RowCount = 1;
            this.tableLayoutPanelDashboard.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelDashboard.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.tableLayoutPanelDashboard.Size = new System.Drawing.Size(334, 78);
            this.tableLayoutPanelDashboard.TabIndex = 8;
            // 
            // groupBoxEngine
            // 
            this.groupBoxEngine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEngine.Controls.Add(this.tableLayoutPanelEngine);
            this.groupBoxEngine.Location = new System.Drawing.Point(115, 6);
            this.groupBoxEngine.Name = "groupBoxEngine";
            this.groupBoxEngine.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxEngine.Size = new System.Drawing.Size(91, 65);
            this.groupBoxEngine.TabIndex = 2;
            this.groupBoxEngine.TabStop = false;
            this.groupBoxEngine.Text = "Двигатель";
            // 
            // tableLayoutPanelEngine
            // 
            this.tableLayoutPanelEngine.ColumnCount = 1;
            this.tableLayoutPanelEngine.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEngine.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelEngine.Controls.Add(this.pictureBoxEngine, 0, 0);
            this.tableLayoutPanelEngine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelEngine.Location = new System.Drawing.Point(2, 15);
            this.tableLayoutPanelEngine.Name = "tableLayoutPanelEngine";
            this.tableLayoutPanelEngine.RowCount = 1;
            this.tableLayoutPanelEngine.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEngine.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanelEngine.Size = new System.Drawing.Size(87, 48);
            this.tableLayoutPanelEngine.TabIndex = 0;
            // 
            // pictureBoxEngine
            // 
            this.pictureBoxEngine.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBoxEngine.Image = global::Dalrilin.Properties.Resources.engineRun;
            this.pictureBoxEngine.Location = new System.Drawing.Point(17, 4);
            this.pictureBoxEngine.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxEngine.Name = "pictureBoxEngine";
            this.pictureBoxEngine.Size = new System.Drawing.Size(53, 39);
            this.pictureBoxEngine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxEngine.TabIndex = 0;
            this.pictureBoxEngine.TabStop = false;
            // 
            // groupBoxPowerSupply
            // 
            this.groupBoxPowerSupply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPowerSupply.Controls.Add(this.tableLayoutPanelPowerSupply);
            this.groupBoxPowerSupply.Location = new System.Drawing.Point(3, 6);
            this.groupBoxPowerSupply.Name = "groupBoxPowerSupply";
            this.groupBoxPowerSupply.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxPowerSupply.Size = new System.Drawing.Size(106, 65);
            this.groupBoxPowerSupply.TabIndex = 1;
            this.groupBoxPowerSupply.TabStop = false;
            this.groupBoxPowerSupply.Text = "Питание";
            // 
            // tableLayoutPanelPowerSupply
            // 
            this.tableLayoutPanelPowerSupply.ColumnCount = 2;
            this.tableLayoutPanelPowerSupply.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPowerSupply.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPowerSupply.Controls.Add(this.labelBatteryVoltage, 1, 1);
            this.tableLayoutPanelPowerSupply.Controls.Add(this.pictureBoxPowerSupply, 0, 0);
            this.tableLayoutPanelPowerSupply.Controls.Add(this.labelSupplyVoltage, 1, 0);
            this.tableLayoutPanelPowerSupply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPowerSupply.Location = new System.Drawing.Point(2, 15);
            this.tableLayoutPanelPowerSupply.Name = "tableLayoutPanelPowerSupply";
            this.tableLayoutPanelPowerSupply.RowCount = 2;
            this.tableLayoutPanelPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelPowerSupply.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelPowerSupply.Size = new System.Drawing.Size(102, 48);
            this.tableLayoutPanelPowerSupply.TabIndex = 0;
            // 
            // labelBatteryVoltage
            // 
            this.labelBatteryVoltage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBatteryVoltage.AutoSize = true;
            this.labelBatteryVoltage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBatteryVoltage.ForeColor = System.Drawing.Color.Green;
            this.labelBatteryVoltage.Location = new System.Drawing.Point(43, 29);
            this.labelBatteryVoltage.Name = "labelBatteryVoltage";
            this.labelBatteryVoltage.Size = new System.Drawing.Size(56, 13);
            this.labelBatteryVoltage.TabIndex = 2;
            this.labelBatteryVoltage.Text = "4.2 В";
            this.labelBatteryVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxPowerSupply
            // 
            this.pictureBoxPowerSupply.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBoxPowerSupply.Image = global::Dalrilin.Properties.Resources.battery;
            this.pictureBoxPowerSupply.Location = new System.Drawing.Point(3, 4);
            this.pictureBoxPowerSupply.Name = "pictureBoxPowerSupply";
            this.tableLayoutPanelPowerSupply.SetRowSpan(this.pictureBoxPowerSupply, 2);
            this.pictureBoxPowerSupply.Size = new System.Drawing.Size(33, 40);
            this.pictureBoxPowerSupply.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxPowerSupply.TabIndex = 0;
            this.pictureBoxPowerSupply.TabStop = false;
            // 
            // labelSupplyVoltage
            // 
            this.labelSupplyVoltage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSupplyVoltage.AutoSize = true;
            this.labelSupplyVoltage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSupplyVoltage.ForeColor = System.Drawing.Color.Green;
            this.labelSupplyVoltage.Location = new System.Drawing.Point(43, 5);
            this.labelSupplyVoltage.Name = "labelSupplyVoltage";
            this.labelSupplyVoltage.Size = new System.Drawing.Size(56, 13);
            this.labelSupplyVoltage.TabIndex = 1;
            this.labelSupplyVoltage.Text = "14.5 В";
            this.labelSupplyVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxNavigationReceiver
            // 
            this.groupBoxNavigationReceiver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxNavigationReceiver.Controls.Add(this.tableLayoutPanelNavigationReceiver);
            this.groupBoxNavigationReceiver.Location = new System.Drawing.Point(212, 6);
            this.groupBoxNavigationReceiver.Name = "groupBoxNavigationReceiver";
            this.groupBoxNavigationReceiver.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxNavigationReceiver.Size = new System.Drawing.Size(119, 65);
            this.groupBoxNavigationReceiver.TabIndex = 3;
            this.groupBoxNavigationReceiver.TabStop = false;
            this.groupBoxNavigationReceiver.Text = "ГЛОНАСС/GPS";
            // 
            // tableLayoutPanelNavigationReceiver
            // 
            this.tableLayoutPanelNavigationReceiver.ColumnCount = 1;
            this.tableLayoutPanelNavigationReceiver.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelNavigationReceiver.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelNavigationReceiver.Controls.Add(this.pictureBoxNavigationReceiver, 0, 0);
            this.tableLayoutPanelNavigationReceiver.Controls.Add(this.labelNavigationReceiver, 0, 1);
            this.tableLayoutPanelNavigationReceiver.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelNavigationReceiver.Location = new System.Drawing.Point(2, 15);
            this.tableLayoutPanelNavigationReceiver.Name = "tableLayoutPanelNavigationReceiver";
            this.tableLayoutPanelNavigationReceiver.RowCount = 2;
            this.tableLayoutPanelNavigationReceiver.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelNavigationReceiver.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelNavigationReceiver.Size = new System.Drawing.Size(115, 48);
            this.tableLayoutPanelNavigationReceiver.TabIndex = 0;
            // 
            // pictureBoxNavigationReceiver
            // 
            this.pictureBoxNavigationReceiver.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBoxNavigationReceiver.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxNavigationReceiver.Image")));
            this.pictureBoxNavigationReceiver.Location = new System.Drawing.Point(44, 4);
            this.pictureBoxNavigationReceiver.Name = "pictureBoxNavigationReceiver";
            this.pictureBoxNavigationReceiver.Size = new System.Drawing.Size(26, 20);
            this.pictureBoxNavigationReceiver.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxNavigationReceiver.TabIndex = 1;
            this.pictureBoxNavigationReceiver.TabStop = false;
            // 
            // labelNavigationReceiver
            // 
            this.labelNavigationReceiver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNavigationReceiver.AutoSize = true;
            this.labelNavigationReceiver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelNavigationReceiver.ForeColor = System.Drawing.Color.Red;
            this.labelNavigationReceiver.Location = new System.Drawing.Point(3, 31);
            this.labelNavigationReceiver.Name = "labelNavigationReceiver";
            this.labelNavigationReceiver.Size = new System.Drawing.Size(109, 13);
            this.labelNavigationReceiver.TabIndex = 2;
            this.labelNavigationReceiver.Text = "14:05:32";
            this.labelNavigationReceiver.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.dataGridViewSensors, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelDashboard, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelEquipment, 0, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(334, 361);
            this.tableLayoutPanel.TabIndex = 9;
            // 
            // tableLayoutPanelEquipment
            // 
            this.tableLayoutPanelEquipment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelEquipment.AutoSize = true;
            this.tableLayoutPanelEquipment.ColumnCount = 4;
            this.tableLayoutPanelEquipment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanelEquipment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanelEquipment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanelEquipment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanelEquipment.Controls.Add(this.labelAltitudeValue, 3, 1);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelAddressValue, 1, 3);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelStateValue, 1, 0);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelEngineHours, 2, 2);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelAltitude, 2, 1);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelMileage, 0, 2);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelSpeed, 0, 1);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelState, 0, 0);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelAddress, 0, 3);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelDriverValue, 1, 4);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelMileageValue, 1, 2);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelEngineHoursValue, 3, 2);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelDriver, 0, 4);
            this.tableLayoutPanelEquipment.Controls.Add(this.labelSpeedValue, 1, 1);
            this.tableLayoutPanelEquipment.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelEquipment.Name = "tableLayoutPanelEquipment";
            this.tableLayoutPanelEquipment.RowCount = 5;
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEquipment.Size = new System.Drawing.Size(328, 125);
            this.tableLayoutPanelEquipment.TabIndex = 0;
            // 
            // labelAltitudeValue
            // 
            this.labelAltitudeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelAltitudeValue.AutoEllipsis = true;
            this.labelAltitudeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelAltitudeValue.Location = new System.Drawing.Point(255, 31);
            this.labelAltitudeValue.Name = "labelAltitudeValue";
            this.labelAltitudeValue.Size = new System.Drawing.Size(70, 13);
            this.labelAltitudeValue.TabIndex = 23;
            this.labelAltitudeValue.Text = "300 м";
            this.labelAltitudeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAddressValue
            // 
            this.labelAddressValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelAddressValue.AutoEllipsis = true;
            this.tableLayoutPanelEquipment.SetColumnSpan(this.labelAddressValue, 3);
            this.labelAddressValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelAddressValue.Location = new System.Drawing.Point(73, 81);
            this.labelAddressValue.Name = "labelAddressValue";
            this.labelAddressValue.Size = new System.Drawing.Size(252, 13);
            this.labelAddressValue.TabIndex = 21;
            this.labelAddressValue.Text = "Офис ООО Ромашка";
            this.labelAddressValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStateValue
            // 
            this.labelStateValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStateValue.AutoEllipsis = true;
            this.tableLayoutPanelEquipment.SetColumnSpan(this.labelStateValue, 3);
            this.labelStateValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStateValue.Location = new System.Drawing.Point(73, 6);
            this.labelStateValue.Name = "labelStateValue";
            this.labelStateValue.Size = new System.Drawing.Size(252, 13);
            this.labelStateValue.TabIndex = 20;
            this.labelStateValue.Text = "Нет данных о местоположении";
            this.labelStateValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEngineHours
            // 
            this.labelEngineHours.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelEngineHours.AutoSize = true;
            this.labelEngineHours.Location = new System.Drawing.Point(185, 56);
            this.labelEngineHours.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelEngineHours.Name = "labelEngineHours";
            this.labelEngineHours.Size = new System.Drawing.Size(61, 13);
            this.labelEngineHours.TabIndex = 19;
            this.labelEngineHours.Text = "Моточасы:";
            this.labelEngineHours.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAltitude
            // 
            this.labelAltitude.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAltitude.AutoSize = true;
            this.labelAltitude.Location = new System.Drawing.Point(185, 31);
            this.labelAltitude.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelAltitude.Name = "labelAltitude";
            this.labelAltitude.Size = new System.Drawing.Size(48, 13);
            this.labelAltitude.TabIndex = 18;
            this.labelAltitude.Text = "Высота:";
            this.labelAltitude.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMileage
            // 
            this.labelMileage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelMileage.AutoSize = true;
            this.labelMileage.Location = new System.Drawing.Point(3, 56);
            this.labelMileage.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelMileage.Name = "labelMileage";
            this.labelMileage.Size = new System.Drawing.Size(47, 13);
            this.labelMileage.TabIndex = 17;
            this.labelMileage.Text = "Пробег:";
            this.labelMileage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSpeed
            // 
            this.labelSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Location = new System.Drawing.Point(3, 31);
            this.labelSpeed.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(58, 13);
            this.labelSpeed.TabIndex = 16;
            this.labelSpeed.Text = "Скорость:";
            this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelState
            // 
            this.labelState.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(3, 6);
            this.labelState.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(64, 13);
            this.labelState.TabIndex = 15;
            this.labelState.Text = "Состояние:";
            this.labelState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAddress
            // 
            this.labelAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(3, 81);
            this.labelAddress.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(41, 13);
            this.labelAddress.TabIndex = 14;
            this.labelAddress.Text = "Адрес:";
            this.labelAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDriverValue
            // 
            this.labelDriverValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDriverValue.AutoEllipsis = true;
            this.tableLayoutPanelEquipment.SetColumnSpan(this.labelDriverValue, 3);
            this.labelDriverValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDriverValue.Location = new System.Drawing.Point(73, 106);
            this.labelDriverValue.Name = "labelDriverValue";
            this.labelDriverValue.Size = new System.Drawing.Size(252, 13);
            this.labelDriverValue.TabIndex = 13;
            this.labelDriverValue.Text = "не назначен";
            this.labelDriverValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMileageValue
            // 
            this.labelMileageValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMileageValue.AutoEllipsis = true;
            this.labelMileageValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMileageValue.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelMileageValue.Location = new System.Drawing.Point(73, 56);
            this.labelMileageValue.Name = "labelMileageValue";
            this.labelMileageValue.Size = new System.Drawing.Size(106, 13);
            this.labelMileageValue.TabIndex = 7;
            this.labelMileageValue.TabStop = true;
            this.labelMileageValue.Text = "1230450 км";
            this.labelMileageValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelMileageValue.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.counter_LinkClicked);
            // 
            // labelEngineHoursValue
            // 
            this.labelEngineHoursValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEngineHoursValue.AutoEllipsis = true;
            this.labelEngineHoursValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelEngineHoursValue.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelEngineHoursValue.Location = new System.Drawing.Point(255, 56);
            this.labelEngineHoursValue.Name = "labelEngineHoursValue";
            this.labelEngineHoursValue.Size = new System.Drawing.Size(70, 13);
            this.labelEngineHoursValue.TabIndex = 8;
            this.labelEngineHoursValue.TabStop = true;
            this.labelEngineHoursValue.Text = "24000 ч";
            this.labelEngineHoursValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelEngineHoursValue.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.counter_LinkClicked);
            // 
            // labelDriver
            // 
            this.labelDriver.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDriver.AutoSize = true;
            this.labelDriver.Location = new System.Drawing.Point(3, 106);
            this.labelDriver.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelDriver.Name = "labelDriver";
            this.labelDriver.Size = new System.Drawing.Size(58, 13);
            this.labelDriver.TabIndex = 12;
            this.labelDriver.Text = "Водитель:";
            this.labelDriver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSpeedValue
            // 
            this.labelSpeedValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSpeedValue.AutoEllipsis = true;
            this.labelSpeedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSpeedValue.Location = new System.Drawing.Point(73, 31);
            this.labelSpeedValue.Name = "labelSpeedValue";
            this.labelSpeedValue.Size = new System.Drawing.Size(106, 13);
            this.labelSpeedValue.TabIndex = 22;
            this.labelSpeedValue.Text = "94 км/ч";
            this.labelSpeedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormDashboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(334, 361);
            this.Controls.Add(this.tableLayoutPanel);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDashboard";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.TabText = "Информация";
            this.Text = "Информация";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDashboard_FormClosing);
            this.Load += new System.EventHandler(this.FormDashboard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.tableLayoutPanelDashboard.ResumeLayout(false);
            this.groupBoxEngine.ResumeLayout(false);
            this.tableLayoutPanelEngine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEngine)).EndInit();
            this.groupBoxPowerSupply.ResumeLayout(false);
            this.tableLayoutPanelPowerSupply.ResumeLayout(false);
            this.tableLayoutPanelPowerSupply.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerSupply)).EndInit();
            this.groupBoxNavigationReceiver.ResumeLayout(false);
            this.tableLayoutPanelNavigationReceiver.ResumeLayout(false);
            this.tableLayoutPanelNavigationReceiver.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNavigationReceiver)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanelEquipment.ResumeLayout(false);
            this.tableLayoutPanelEquipment.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridViewSensors;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSensor;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnState;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelDashboard;
        private System.Windows.Forms.GroupBox groupBoxEngine;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEngine;
        private System.Windows.Forms.PictureBox pictureBoxEngine;
        private System.Windows.Forms.GroupBox groupBoxPowerSupply;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPowerSupply;
        private System.Windows.Forms.PictureBox pictureBoxPowerSupply;
        private System.Windows.Forms.GroupBox groupBoxNavigationReceiver;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNavigationReceiver;
        private System.Windows.Forms.PictureBox pictureBoxNavigationReceiver;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEquipment;
        private System.Windows.Forms.LinkLabel labelMileageValue;
        private System.Windows.Forms.LinkLabel labelEngineHoursValue;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDigitalSensor;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemAnalogSensor;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFuelVolumeSensor;
        private System.Windows.Forms.Label labelDriverValue;
        private System.Windows.Forms.Label labelDriver;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label labelMileage;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Label labelEngineHours;
        private System.Windows.Forms.Label labelAltitude;
        private System.Windows.Forms.Label labelAddressValue;
        private System.Windows.Forms.Label labelStateValue;
        private System.Windows.Forms.Label labelAltitudeValue;
        private System.Windows.Forms.Label labelSpeedValue;
        private System.Windows.Forms.Label labelSupplyVoltage;
        private System.Windows.Forms.Label labelBatteryVoltage;
        private System.Windows.Forms.Label labelNavigationReceiver;
    }
}
