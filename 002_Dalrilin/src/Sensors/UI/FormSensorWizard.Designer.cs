namespace Dalrilin.Sensors.UI
{
	partial class FormSensorWizard
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.wizardSensor = new Stimulsoft.Controls.Win.DotNetBar.Wizard();
			this.labelX11 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxSensorType = new System.Windows.Forms.ComboBox();
			this.labelX5 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.textBoxSensorName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxXSensorDescription = new Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX();
			this.checkBoxSensorVisible = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.wizardPageSensorCommonData = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.labelX3 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxFuelConsumptionSensorDataSource = new System.Windows.Forms.ComboBox();
			this.labelX1 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputFuelConsumptionSensorChannel = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelX2 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.wizardPageFuelConsumption = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.checkBoxFuelVolumeSensorDependsOfBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.labelX7 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxFuelVolumeSensorDataSource = new System.Windows.Forms.ComboBox();
			this.labelFuelVolumeSensorAddress = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputFuelVolumeSensorAddress = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelX4 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputFuelVolumeSensorMinValue = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.labelX9 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputFuelVolumeSensorMaxValue = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.labelX12 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxFuelVolumeSensorSmoothing = new System.Windows.Forms.ComboBox();
			this.buttonFuelVolumeSensorCalibration = new System.Windows.Forms.Button();
			this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkBoxFuelVolumeSensorDependsOf = new System.Windows.Forms.CheckBox();
			this.comboBoxFuelVolumeSensorDependsOf = new System.Windows.Forms.ComboBox();
			this.labelX19 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputFuelVolumeSensorPassAfterSwitchingOn = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelX20 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputFuelVolumeSensorSkipToSwitchOff = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBoxFuelVolumeSensorFilterSettings = new System.Windows.Forms.GroupBox();
			this.wizardPageFuelVolume = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.labelX13 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputDigitalSensorChannel = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelXNameOfTheActiveState = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.textBoxNameOfTheActiveState = new System.Windows.Forms.TextBox();
			this.labelXNameOfTheInactiveState = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.textBoxNameOfTheInactiveState = new System.Windows.Forms.TextBox();
			this.labelXBurnerOutput = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputBurnerOutput = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.labelBurnerOutputUnitOfMeasurement = new System.Windows.Forms.Label();
			this.labelXGroupsOfDigitalSensors = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxGroupsOfDigitalSensors = new System.Windows.Forms.ComboBox();
			this.buttonGroupsOfDigitalSensors = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.wizardPageDigital = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.checkBoxAnalogSensorDependsOfBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.labelX16 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputAnalogSensorAddress = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelX18 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputAnalogSensorMinValue = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.labelX21 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.doubleInputAnalogSensorMaxValue = new Stimulsoft.Controls.Win.Editors.DoubleInput();
			this.labelX14 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxAnalogSensorSmoothing = new System.Windows.Forms.ComboBox();
			this.labelXAnalogSensorGroupsOfAnalogSensors = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxAnalogSensorGroupsOfAnalogSensors = new System.Windows.Forms.ComboBox();
			this.buttonAnalogSensorGroupsOfAnalogSensors = new System.Windows.Forms.Button();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonAnalogSensorCalibration = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxAnalogSensorDependsOf = new System.Windows.Forms.CheckBox();
			this.comboBoxAnalogSensorDependsOf = new System.Windows.Forms.ComboBox();
			this.labelX15 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputAnalogSensorPassAfterSwitchingOn = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.labelX17 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.integerInputAnalogSensorSkipToSwitchOff = new Stimulsoft.Controls.Win.Editors.IntegerInput();
			this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.wizardPageAnalog = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.labelMinFuelUpValue = new System.Windows.Forms.Label();
			this.numericUpDownMinFuelUpValue = new System.Windows.Forms.NumericUpDown();
			this.lbMinFuelUpValueMetrics = new System.Windows.Forms.Label();
			this.labelMinFuelUpRate = new System.Windows.Forms.Label();
			this.numericUpDownMinFuelUpRate = new System.Windows.Forms.NumericUpDown();
			this.lbUMinFuelUpRateMetrics = new System.Windows.Forms.Label();
			this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.labelMinFuelDrainValue = new System.Windows.Forms.Label();
			this.numericUpDownMinFuelDrainValue = new System.Windows.Forms.NumericUpDown();
			this.lbMinFuelDrainValueMetrics = new System.Windows.Forms.Label();
			this.labelMinFuelDrainRate = new System.Windows.Forms.Label();
			this.numericUpDownMinFuelDrainRate = new System.Windows.Forms.NumericUpDown();
			this.lbMinFuelDrainRateMetrics = new System.Windows.Forms.Label();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownMinimumStayTimeout = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.checkBoxDetectFuelFillingOnlyWhileStopped = new System.Windows.Forms.CheckBox();
			this.checkBoxDetectFuelTheftInMotion = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDownSeparateTheftsTimeout = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.wizardPageSignsOfChargingAndDischargingOfFuel = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.cListBoxItemsOfTotalVolumeSensor = new System.Windows.Forms.CheckedListBox();
			this.wizardPageItemsOfTotalVolumeSensor = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.labelX25 = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.nUpDownNumberOfTemperatureSensor = new System.Windows.Forms.NumericUpDown();
			this.labelXTemperatureSensorGroupsOfAnalogSensors = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
			this.comboBoxTemperatureSensorGroupsOfAnalogSensors = new System.Windows.Forms.ComboBox();
			this.buttonTemperatureSensorGroupsOfAnalogSensors = new System.Windows.Forms.Button();
			this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
			this.wizardPageTemperatureSensor = new Stimulsoft.Controls.Win.DotNetBar.WizardPage();
			this.wizardSensor.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.wizardPageSensorCommonData.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.wizardPageFuelConsumption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkBoxFuelVolumeSensorDependsOfBindingSource)).BeginInit();
			this.tableLayoutPanel7.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tableLayoutPanel8.SuspendLayout();
			this.groupBoxFuelVolumeSensorFilterSettings.SuspendLayout();
			this.wizardPageFuelVolume.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.wizardPageDigital.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkBoxAnalogSensorDependsOfBindingSource)).BeginInit();
			this.tableLayoutPanel5.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.wizardPageAnalog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelUpValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelUpRate)).BeginInit();
			this.tableLayoutPanel9.SuspendLayout();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelDrainValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelDrainRate)).BeginInit();
			this.tableLayoutPanel4.SuspendLayout();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumStayTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSeparateTheftsTimeout)).BeginInit();
			this.tableLayoutPanel12.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.wizardPageSignsOfChargingAndDischargingOfFuel.SuspendLayout();
			this.wizardPageItemsOfTotalVolumeSensor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownNumberOfTemperatureSensor)).BeginInit();
			this.tableLayoutPanel10.SuspendLayout();
			this.wizardPageTemperatureSensor.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelX11
			// 
			this.labelX11.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX11.AutoSize = true;
			this.labelX11.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX11.Name = "labelX11";
			this.labelX11.Text = "Тип датчика:";
			// 
			// comboBoxSensorType
			// 
			this.comboBoxSensorType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxSensorType.DisplayMember = "Key";
			this.comboBoxSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSensorType.Name = "comboBoxSensorType";
			this.comboBoxSensorType.ValueMember = "Value";
			this.comboBoxSensorType.SelectedValueChanged += new System.EventHandler(this.comboBoxSensorType_SelectedValueChanged);
			// 
			// labelX5
			// 
			this.labelX5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX5.AutoSize = true;
			this.labelX5.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX5.Name = "labelX5";
			this.labelX5.Text = "Название: <font color=\"#ED1C24\">*</font>";
			// 
			// textBoxSensorName
			// 
			this.textBoxSensorName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSensorName.Name = "textBoxSensorName";
			this.textBoxSensorName.TextChanged += new System.EventHandler(this.textBoxSensorName_TextChanged);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Name = "label1";
			this.label1.Text = "Описание:";
			// 
			// textBoxXSensorDescription
			// 
			this.textBoxXSensorDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxXSensorDescription.Border.Class = "TextBoxBorder";
			this.textBoxXSensorDescription.Border.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.textBoxXSensorDescription.AcceptsReturn = true;
			this.textBoxXSensorDescription.Multiline = true;
			this.textBoxXSensorDescription.Name = "textBoxXSensorDescription";
			// 
			// checkBoxSensorVisible
			// 
			this.checkBoxSensorVisible.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxSensorVisible.AutoSize = true;
			this.checkBoxSensorVisible.Checked = true;
			this.checkBoxSensorVisible.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSensorVisible.Name = "checkBoxSensorVisible";
			this.checkBoxSensorVisible.Text = "Показывать в информации об объекте";
			this.checkBoxSensorVisible.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.labelX11, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxSensorType, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelX5, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.textBoxSensorName, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.checkBoxSensorVisible, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.textBoxXSensorDescription, 0, 4);
			this.tableLayoutPanel2.SetColumnSpan(this.textBoxXSensorDescription, 2);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 5;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel2.RowStyles[4] = new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tableLayoutPanel2);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox1.Size = new System.Drawing.Size(500, 100);
			this.groupBox1.Text = "Общие сведения";
			// 
			// wizardPageSensorCommonData
			// 
			this.wizardPageSensorCommonData.Controls.Add(this.groupBox1);
			this.wizardPageSensorCommonData.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageSensorCommonData.Name = "wizardPageSensorCommonData";
			this.wizardPageSensorCommonData.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageSensorCommonData.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageSensorCommonData.PageDescription = "Тип, название и описание датчика";
			this.wizardPageSensorCommonData.PageTitle = "Новый датчик";
			// 
			// labelX3
			// 
			this.labelX3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX3.AutoSize = true;
			this.labelX3.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX3.Name = "labelX3";
			this.labelX3.Text = "Источник данных:";
			// 
			// comboBoxFuelConsumptionSensorDataSource
			// 
			this.comboBoxFuelConsumptionSensorDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxFuelConsumptionSensorDataSource.DisplayMember = "Key";
			this.comboBoxFuelConsumptionSensorDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFuelConsumptionSensorDataSource.Name = "comboBoxFuelConsumptionSensorDataSource";
			this.comboBoxFuelConsumptionSensorDataSource.ValueMember = "Value";
			// 
			// labelX1
			// 
			this.labelX1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX1.AutoSize = true;
			this.labelX1.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX1.Name = "labelX1";
			this.labelX1.Text = "Номер канала (считая с 0): <font color=\"#ED1C24\">*</font>";
			// 
			// integerInputFuelConsumptionSensorChannel
			// 
			this.integerInputFuelConsumptionSensorChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputFuelConsumptionSensorChannel.Name = "integerInputFuelConsumptionSensorChannel";
			this.integerInputFuelConsumptionSensorChannel.ValueObjectChanged += new System.EventHandler(this.fuelConsumptionSensor_ValueObjectChanged);
			// 
			// labelX2
			// 
			this.labelX2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX2.AutoSize = true;
			this.labelX2.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX2.Name = "labelX2";
			this.labelX2.Text = "Импульсов на литр: <font color=\"#ED1C24\">*</font>";
			// 
			// doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter
			// 
			this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Name = "doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter";
			this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObjectChanged += new System.EventHandler(this.fuelConsumptionSensor_ValueObjectChanged);
			this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter_KeyUp);
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.labelX3, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.comboBoxFuelConsumptionSensorDataSource, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.labelX1, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.integerInputFuelConsumptionSensorChannel, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this.labelX2, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter, 1, 2);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// wizardPageFuelConsumption
			// 
			this.wizardPageFuelConsumption.Controls.Add(this.tableLayoutPanel3);
			this.wizardPageFuelConsumption.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageFuelConsumption.Name = "wizardPageFuelConsumption";
			this.wizardPageFuelConsumption.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageFuelConsumption.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageFuelConsumption.PageDescription = "Настройки датчика расхода топлива";
			this.wizardPageFuelConsumption.PageTitle = "Новый датчик";
			// 
			// labelX7
			// 
			this.labelX7.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX7.AutoSize = true;
			this.labelX7.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX7.Name = "labelX7";
			this.labelX7.Text = "Источник данных:";
			// 
			// comboBoxFuelVolumeSensorDataSource
			// 
			this.comboBoxFuelVolumeSensorDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxFuelVolumeSensorDataSource.DisplayMember = "Key";
			this.comboBoxFuelVolumeSensorDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFuelVolumeSensorDataSource.Name = "comboBoxFuelVolumeSensorDataSource";
			this.comboBoxFuelVolumeSensorDataSource.ValueMember = "Value";
			// 
			// labelFuelVolumeSensorAddress
			// 
			this.labelFuelVolumeSensorAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelFuelVolumeSensorAddress.AutoSize = true;
			this.labelFuelVolumeSensorAddress.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelFuelVolumeSensorAddress.Name = "labelFuelVolumeSensorAddress";
			this.labelFuelVolumeSensorAddress.Text = "Номер датчика (считая с 0): <font color=\"#ED1C24\">*</font>";
			// 
			// integerInputFuelVolumeSensorAddress
			// 
			this.integerInputFuelVolumeSensorAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputFuelVolumeSensorAddress.MaxValue = 2048;
			this.integerInputFuelVolumeSensorAddress.Name = "integerInputFuelVolumeSensorAddress";
			this.integerInputFuelVolumeSensorAddress.ValueObjectChanged += new System.EventHandler(this.integerInputFuelVolumeSensor_ValueObjectChanged);
			// 
			// labelX4
			// 
			this.labelX4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX4.AutoSize = true;
			this.labelX4.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX4.Name = "labelX4";
			this.labelX4.Text = "Минимальное значение:";
			// 
			// doubleInputFuelVolumeSensorMinValue
			// 
			this.doubleInputFuelVolumeSensorMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputFuelVolumeSensorMinValue.Name = "doubleInputFuelVolumeSensorMinValue";
			// 
			// labelX9
			// 
			this.labelX9.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX9.AutoSize = true;
			this.labelX9.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX9.Name = "labelX9";
			this.labelX9.Text = "Максимальное значение:";
			// 
			// doubleInputFuelVolumeSensorMaxValue
			// 
			this.doubleInputFuelVolumeSensorMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputFuelVolumeSensorMaxValue.Name = "doubleInputFuelVolumeSensorMaxValue";
			// 
			// labelX12
			// 
			this.labelX12.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX12.AutoSize = true;
			this.labelX12.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX12.Name = "labelX12";
			this.labelX12.Text = "Сглаживание:";
			// 
			// comboBoxFuelVolumeSensorSmoothing
			// 
			this.comboBoxFuelVolumeSensorSmoothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxFuelVolumeSensorSmoothing.DisplayMember = "Value";
			this.comboBoxFuelVolumeSensorSmoothing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFuelVolumeSensorSmoothing.Name = "comboBoxFuelVolumeSensorSmoothing";
			this.comboBoxFuelVolumeSensorSmoothing.ValueMember = "Key";
			// 
			// buttonFuelVolumeSensorCalibration
			// 
			this.buttonFuelVolumeSensorCalibration.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonFuelVolumeSensorCalibration.Name = "buttonFuelVolumeSensorCalibration";
			this.buttonFuelVolumeSensorCalibration.Size = new System.Drawing.Size(100, 23);
			this.buttonFuelVolumeSensorCalibration.Text = "Тарировка...";
			this.buttonFuelVolumeSensorCalibration.UseVisualStyleBackColor = true;
			this.buttonFuelVolumeSensorCalibration.Click += new System.EventHandler(this.buttonCalibration_Click);
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.ColumnCount = 2;
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel7.Controls.Add(this.labelX7, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.comboBoxFuelVolumeSensorDataSource, 1, 0);
			this.tableLayoutPanel7.Controls.Add(this.labelFuelVolumeSensorAddress, 0, 1);
			this.tableLayoutPanel7.Controls.Add(this.integerInputFuelVolumeSensorAddress, 1, 1);
			this.tableLayoutPanel7.Controls.Add(this.labelX4, 0, 2);
			this.tableLayoutPanel7.Controls.Add(this.doubleInputFuelVolumeSensorMinValue, 1, 2);
			this.tableLayoutPanel7.Controls.Add(this.labelX9, 0, 3);
			this.tableLayoutPanel7.Controls.Add(this.doubleInputFuelVolumeSensorMaxValue, 1, 3);
			this.tableLayoutPanel7.Controls.Add(this.labelX12, 0, 4);
			this.tableLayoutPanel7.Controls.Add(this.comboBoxFuelVolumeSensorSmoothing, 1, 4);
			this.tableLayoutPanel7.Controls.Add(this.buttonFuelVolumeSensorCalibration, 1, 5);
			this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.RowCount = 6;
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.tableLayoutPanel7);
			this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox4.Size = new System.Drawing.Size(500, 100);
			this.groupBox4.Text = "Датчик";
			// 
			// checkBoxFuelVolumeSensorDependsOf
			// 
			this.checkBoxFuelVolumeSensorDependsOf.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxFuelVolumeSensorDependsOf.AutoSize = true;
			this.checkBoxFuelVolumeSensorDependsOf.Name = "checkBoxFuelVolumeSensorDependsOf";
			this.checkBoxFuelVolumeSensorDependsOf.Text = "Зависит от датчика:";
			this.checkBoxFuelVolumeSensorDependsOf.UseVisualStyleBackColor = true;
			this.checkBoxFuelVolumeSensorDependsOf.CheckedChanged += new System.EventHandler(this.checkBoxFuelVolumeSensorDependsOf_CheckedChanged);
			// 
			// comboBoxFuelVolumeSensorDependsOf
			// 
			this.comboBoxFuelVolumeSensorDependsOf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxFuelVolumeSensorDependsOf.DisplayMember = "NameEx";
			this.comboBoxFuelVolumeSensorDependsOf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFuelVolumeSensorDependsOf.Name = "comboBoxFuelVolumeSensorDependsOf";
			this.comboBoxFuelVolumeSensorDependsOf.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxFuelVolumeSensorDependsOfBindingSource, "Checked", true));
			this.comboBoxFuelVolumeSensorDependsOf.SelectedValueChanged += new System.EventHandler(this.comboBoxFuelVolumeSensorDependsOf_SelectedValueChanged);
			// 
			// labelX19
			// 
			this.labelX19.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX19.AutoSize = true;
			this.labelX19.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX19.Name = "labelX19";
			this.labelX19.Text = "Пропуск после включения, с:";
			// 
			// integerInputFuelVolumeSensorPassAfterSwitchingOn
			// 
			this.integerInputFuelVolumeSensorPassAfterSwitchingOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputFuelVolumeSensorPassAfterSwitchingOn.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxFuelVolumeSensorDependsOfBindingSource, "Checked", true));
			this.integerInputFuelVolumeSensorPassAfterSwitchingOn.Name = "integerInputFuelVolumeSensorPassAfterSwitchingOn";
			this.integerInputFuelVolumeSensorPassAfterSwitchingOn.ValueObjectChanged += new System.EventHandler(this.integerInputFuelVolumeSensor_ValueObjectChanged);
			// 
			// labelX20
			// 
			this.labelX20.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX20.AutoSize = true;
			this.labelX20.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX20.Name = "labelX20";
			this.labelX20.Text = "Пропуск до выключения, с:";
			// 
			// integerInputFuelVolumeSensorSkipToSwitchOff
			// 
			this.integerInputFuelVolumeSensorSkipToSwitchOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputFuelVolumeSensorSkipToSwitchOff.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxFuelVolumeSensorDependsOfBindingSource, "Checked", true));
			this.integerInputFuelVolumeSensorSkipToSwitchOff.Name = "integerInputFuelVolumeSensorSkipToSwitchOff";
			this.integerInputFuelVolumeSensorSkipToSwitchOff.ValueObjectChanged += new System.EventHandler(this.integerInputFuelVolumeSensor_ValueObjectChanged);
			// 
			// tableLayoutPanel8
			// 
			this.tableLayoutPanel8.ColumnCount = 2;
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel8.Controls.Add(this.checkBoxFuelVolumeSensorDependsOf, 0, 0);
			this.tableLayoutPanel8.Controls.Add(this.comboBoxFuelVolumeSensorDependsOf, 1, 0);
			this.tableLayoutPanel8.Controls.Add(this.labelX19, 0, 1);
			this.tableLayoutPanel8.Controls.Add(this.integerInputFuelVolumeSensorPassAfterSwitchingOn, 1, 1);
			this.tableLayoutPanel8.Controls.Add(this.labelX20, 0, 2);
			this.tableLayoutPanel8.Controls.Add(this.integerInputFuelVolumeSensorSkipToSwitchOff, 1, 2);
			this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel8.Name = "tableLayoutPanel8";
			this.tableLayoutPanel8.RowCount = 3;
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBoxFuelVolumeSensorFilterSettings
			// 
			this.groupBoxFuelVolumeSensorFilterSettings.Controls.Add(this.tableLayoutPanel8);
			this.groupBoxFuelVolumeSensorFilterSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBoxFuelVolumeSensorFilterSettings.Name = "groupBoxFuelVolumeSensorFilterSettings";
			this.groupBoxFuelVolumeSensorFilterSettings.Padding = new System.Windows.Forms.Padding(6);
			this.groupBoxFuelVolumeSensorFilterSettings.Size = new System.Drawing.Size(500, 110);
			this.groupBoxFuelVolumeSensorFilterSettings.Text = "Фильтрация";
			// 
			// wizardPageFuelVolume
			// 
			this.wizardPageFuelVolume.Controls.Add(this.groupBox4);
			this.wizardPageFuelVolume.Controls.Add(this.groupBoxFuelVolumeSensorFilterSettings);
			this.wizardPageFuelVolume.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageFuelVolume.Name = "wizardPageFuelVolume";
			this.wizardPageFuelVolume.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageFuelVolume.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageFuelVolume.PageDescription = "Настройки датчика уровня топлива";
			this.wizardPageFuelVolume.PageTitle = "Новый датчик";
			// 
			// labelX13
			// 
			this.labelX13.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX13.AutoSize = true;
			this.labelX13.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX13.Name = "labelX13";
			this.labelX13.Text = "Номер канала (считая с 0): <font color=\"#ED1C24\">*</font>";
			// 
			// integerInputDigitalSensorChannel
			// 
			this.integerInputDigitalSensorChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputDigitalSensorChannel.Name = "integerInputDigitalSensorChannel";
			this.integerInputDigitalSensorChannel.ValueObjectChanged += new System.EventHandler(this.digitalSensor_ValueObjectChanged);
			// 
			// labelXNameOfTheActiveState
			// 
			this.labelXNameOfTheActiveState.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXNameOfTheActiveState.AutoSize = true;
			this.labelXNameOfTheActiveState.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXNameOfTheActiveState.Name = "labelXNameOfTheActiveState";
			this.labelXNameOfTheActiveState.Text = "Название активного состояния:";
			// 
			// textBoxNameOfTheActiveState
			// 
			this.textBoxNameOfTheActiveState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxNameOfTheActiveState.Name = "textBoxNameOfTheActiveState";
			// 
			// labelXNameOfTheInactiveState
			// 
			this.labelXNameOfTheInactiveState.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXNameOfTheInactiveState.AutoSize = true;
			this.labelXNameOfTheInactiveState.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXNameOfTheInactiveState.Name = "labelXNameOfTheInactiveState";
			this.labelXNameOfTheInactiveState.Text = "Название неактивного состояния:";
			// 
			// textBoxNameOfTheInactiveState
			// 
			this.textBoxNameOfTheInactiveState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxNameOfTheInactiveState.Name = "textBoxNameOfTheInactiveState";
			// 
			// labelXBurnerOutput
			// 
			this.labelXBurnerOutput.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXBurnerOutput.AutoSize = true;
			this.labelXBurnerOutput.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXBurnerOutput.Name = "labelXBurnerOutput";
			this.labelXBurnerOutput.Text = "Производительность горелки: <font color=\"#ED1C24\">*</font>";
			// 
			// doubleInputBurnerOutput
			// 
			this.doubleInputBurnerOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputBurnerOutput.Name = "doubleInputBurnerOutput";
			this.doubleInputBurnerOutput.ValueObjectChanged += new System.EventHandler(this.digitalSensor_ValueObjectChanged);
			this.doubleInputBurnerOutput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.doubleInputBurnerOutput_KeyUp);
			// 
			// labelBurnerOutputUnitOfMeasurement
			// 
			this.labelBurnerOutputUnitOfMeasurement.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelBurnerOutputUnitOfMeasurement.AutoSize = true;
			this.labelBurnerOutputUnitOfMeasurement.Name = "labelBurnerOutputUnitOfMeasurement";
			this.labelBurnerOutputUnitOfMeasurement.Text = "л/ч";
			// 
			// labelXGroupsOfDigitalSensors
			// 
			this.labelXGroupsOfDigitalSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXGroupsOfDigitalSensors.AutoSize = true;
			this.labelXGroupsOfDigitalSensors.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXGroupsOfDigitalSensors.Name = "labelXGroupsOfDigitalSensors";
			this.labelXGroupsOfDigitalSensors.Text = "Группа:";
			// 
			// comboBoxGroupsOfDigitalSensors
			// 
			this.comboBoxGroupsOfDigitalSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxGroupsOfDigitalSensors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGroupsOfDigitalSensors.Name = "comboBoxGroupsOfDigitalSensors";
			this.comboBoxGroupsOfDigitalSensors.SelectedValueChanged += new System.EventHandler(this.comboBoxGroupsOfDigitalSensors_SelectedValueChanged);
			// 
			// buttonGroupsOfDigitalSensors
			// 
			this.buttonGroupsOfDigitalSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonGroupsOfDigitalSensors.Name = "buttonGroupsOfDigitalSensors";
			this.buttonGroupsOfDigitalSensors.Size = new System.Drawing.Size(30, 23);
			this.buttonGroupsOfDigitalSensors.Text = "...";
			this.buttonGroupsOfDigitalSensors.UseVisualStyleBackColor = true;
			this.buttonGroupsOfDigitalSensors.Click += new System.EventHandler(this.buttonDigitalSensorGroup_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.labelX13, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.integerInputDigitalSensorChannel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelXNameOfTheActiveState, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxNameOfTheActiveState, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelXNameOfTheInactiveState, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.textBoxNameOfTheInactiveState, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelXBurnerOutput, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.doubleInputBurnerOutput, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelBurnerOutputUnitOfMeasurement, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelXGroupsOfDigitalSensors, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxGroupsOfDigitalSensors, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.buttonGroupsOfDigitalSensors, 2, 4);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// wizardPageDigital
			// 
			this.wizardPageDigital.Controls.Add(this.tableLayoutPanel1);
			this.wizardPageDigital.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageDigital.Name = "wizardPageDigital";
			this.wizardPageDigital.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageDigital.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageDigital.PageDescription = "Настройки цифрового датчика";
			this.wizardPageDigital.PageTitle = "Новый датчик";
			// 
			// labelX16
			// 
			this.labelX16.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX16.AutoSize = true;
			this.labelX16.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX16.Name = "labelX16";
			this.labelX16.Text = "Номер аналогового входа (считая с 0): <font color=\"#ED1C24\">*</font>";
			// 
			// integerInputAnalogSensorAddress
			// 
			this.integerInputAnalogSensorAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputAnalogSensorAddress.Name = "integerInputAnalogSensorAddress";
			this.integerInputAnalogSensorAddress.ValueObjectChanged += new System.EventHandler(this.integerInputAnalogSensor_ValueObjectChanged);
			// 
			// labelX18
			// 
			this.labelX18.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX18.AutoSize = true;
			this.labelX18.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX18.Name = "labelX18";
			this.labelX18.Text = "Минимальное значение:";
			// 
			// doubleInputAnalogSensorMinValue
			// 
			this.doubleInputAnalogSensorMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputAnalogSensorMinValue.Name = "doubleInputAnalogSensorMinValue";
			// 
			// labelX21
			// 
			this.labelX21.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX21.AutoSize = true;
			this.labelX21.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX21.Name = "labelX21";
			this.labelX21.Text = "Максимальное значение:";
			// 
			// doubleInputAnalogSensorMaxValue
			// 
			this.doubleInputAnalogSensorMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.doubleInputAnalogSensorMaxValue.Name = "doubleInputAnalogSensorMaxValue";
			// 
			// labelX14
			// 
			this.labelX14.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX14.AutoSize = true;
			this.labelX14.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX14.Name = "labelX14";
			this.labelX14.Text = "Сглаживание:";
			// 
			// comboBoxAnalogSensorSmoothing
			// 
			this.comboBoxAnalogSensorSmoothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxAnalogSensorSmoothing.DisplayMember = "Value";
			this.comboBoxAnalogSensorSmoothing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAnalogSensorSmoothing.Name = "comboBoxAnalogSensorSmoothing";
			this.comboBoxAnalogSensorSmoothing.ValueMember = "Key";
			// 
			// labelXAnalogSensorGroupsOfAnalogSensors
			// 
			this.labelXAnalogSensorGroupsOfAnalogSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXAnalogSensorGroupsOfAnalogSensors.AutoSize = true;
			this.labelXAnalogSensorGroupsOfAnalogSensors.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXAnalogSensorGroupsOfAnalogSensors.Name = "labelXAnalogSensorGroupsOfAnalogSensors";
			this.labelXAnalogSensorGroupsOfAnalogSensors.Text = "Группа:";
			// 
			// comboBoxAnalogSensorGroupsOfAnalogSensors
			// 
			this.comboBoxAnalogSensorGroupsOfAnalogSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxAnalogSensorGroupsOfAnalogSensors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAnalogSensorGroupsOfAnalogSensors.Name = "comboBoxAnalogSensorGroupsOfAnalogSensors";
			this.comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedValueChanged += new System.EventHandler(this.comboBoxAnalogSensorGroupsOfAnalogSensors_SelectedValueChanged);
			// 
			// buttonAnalogSensorGroupsOfAnalogSensors
			// 
			this.buttonAnalogSensorGroupsOfAnalogSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonAnalogSensorGroupsOfAnalogSensors.Name = "buttonAnalogSensorGroupsOfAnalogSensors";
			this.buttonAnalogSensorGroupsOfAnalogSensors.Size = new System.Drawing.Size(30, 23);
			this.buttonAnalogSensorGroupsOfAnalogSensors.Text = "...";
			this.buttonAnalogSensorGroupsOfAnalogSensors.UseVisualStyleBackColor = true;
			this.buttonAnalogSensorGroupsOfAnalogSensors.Click += new System.EventHandler(this.buttonAnalogSensorGroupsOfAnalogSensors_Click);
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.ColumnCount = 3;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel5.Controls.Add(this.labelX16, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.integerInputAnalogSensorAddress, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.labelX18, 0, 1);
			this.tableLayoutPanel5.Controls.Add(this.doubleInputAnalogSensorMinValue, 1, 1);
			this.tableLayoutPanel5.Controls.Add(this.labelX21, 0, 2);
			this.tableLayoutPanel5.Controls.Add(this.doubleInputAnalogSensorMaxValue, 1, 2);
			this.tableLayoutPanel5.Controls.Add(this.labelX14, 0, 3);
			this.tableLayoutPanel5.Controls.Add(this.comboBoxAnalogSensorSmoothing, 1, 3);
			this.tableLayoutPanel5.Controls.Add(this.labelXAnalogSensorGroupsOfAnalogSensors, 0, 4);
			this.tableLayoutPanel5.Controls.Add(this.comboBoxAnalogSensorGroupsOfAnalogSensors, 1, 4);
			this.tableLayoutPanel5.Controls.Add(this.buttonAnalogSensorGroupsOfAnalogSensors, 2, 4);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 5;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(500, 145);
			// 
			// buttonAnalogSensorCalibration
			// 
			this.buttonAnalogSensorCalibration.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonAnalogSensorCalibration.Name = "buttonAnalogSensorCalibration";
			this.buttonAnalogSensorCalibration.Size = new System.Drawing.Size(100, 23);
			this.buttonAnalogSensorCalibration.Text = "Тарировка...";
			this.buttonAnalogSensorCalibration.UseVisualStyleBackColor = true;
			this.buttonAnalogSensorCalibration.Click += new System.EventHandler(this.buttonCalibration_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonAnalogSensorCalibration);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox2.Size = new System.Drawing.Size(500, 50);
			this.groupBox2.Text = "Тарировка";
			// 
			// checkBoxAnalogSensorDependsOf
			// 
			this.checkBoxAnalogSensorDependsOf.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxAnalogSensorDependsOf.AutoSize = true;
			this.checkBoxAnalogSensorDependsOf.Name = "checkBoxAnalogSensorDependsOf";
			this.checkBoxAnalogSensorDependsOf.Text = "Зависит от датчика:";
			this.checkBoxAnalogSensorDependsOf.UseVisualStyleBackColor = true;
			this.checkBoxAnalogSensorDependsOf.CheckedChanged += new System.EventHandler(this.checkBoxAnalogSensorDependsOf_CheckedChanged);
			// 
			// comboBoxAnalogSensorDependsOf
			// 
			this.comboBoxAnalogSensorDependsOf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxAnalogSensorDependsOf.DisplayMember = "NameEx";
			this.comboBoxAnalogSensorDependsOf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAnalogSensorDependsOf.Name = "comboBoxAnalogSensorDependsOf";
			this.comboBoxAnalogSensorDependsOf.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxAnalogSensorDependsOfBindingSource, "Checked", true));
			this.comboBoxAnalogSensorDependsOf.SelectedValueChanged += new System.EventHandler(this.comboBoxAnalogSensorDependsOf_SelectedValueChanged);
			// 
			// labelX15
			// 
			this.labelX15.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX15.AutoSize = true;
			this.labelX15.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX15.Name = "labelX15";
			this.labelX15.Text = "Пропуск после включения, с:";
			// 
			// integerInputAnalogSensorPassAfterSwitchingOn
			// 
			this.integerInputAnalogSensorPassAfterSwitchingOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputAnalogSensorPassAfterSwitchingOn.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxAnalogSensorDependsOfBindingSource, "Checked", true));
			this.integerInputAnalogSensorPassAfterSwitchingOn.Name = "integerInputAnalogSensorPassAfterSwitchingOn";
			this.integerInputAnalogSensorPassAfterSwitchingOn.ValueObjectChanged += new System.EventHandler(this.integerInputAnalogSensor_ValueObjectChanged);
			// 
			// labelX17
			// 
			this.labelX17.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX17.AutoSize = true;
			this.labelX17.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX17.Name = "labelX17";
			this.labelX17.Text = "Пропуск до выключения, с:";
			// 
			// integerInputAnalogSensorSkipToSwitchOff
			// 
			this.integerInputAnalogSensorSkipToSwitchOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.integerInputAnalogSensorSkipToSwitchOff.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.checkBoxAnalogSensorDependsOfBindingSource, "Checked", true));
			this.integerInputAnalogSensorSkipToSwitchOff.Name = "integerInputAnalogSensorSkipToSwitchOff";
			this.integerInputAnalogSensorSkipToSwitchOff.ValueObjectChanged += new System.EventHandler(this.integerInputAnalogSensor_ValueObjectChanged);
			// 
			// tableLayoutPanel6
			// 
			this.tableLayoutPanel6.ColumnCount = 2;
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel6.Controls.Add(this.checkBoxAnalogSensorDependsOf, 0, 0);
			this.tableLayoutPanel6.Controls.Add(this.comboBoxAnalogSensorDependsOf, 1, 0);
			this.tableLayoutPanel6.Controls.Add(this.labelX15, 0, 1);
			this.tableLayoutPanel6.Controls.Add(this.integerInputAnalogSensorPassAfterSwitchingOn, 1, 1);
			this.tableLayoutPanel6.Controls.Add(this.labelX17, 0, 2);
			this.tableLayoutPanel6.Controls.Add(this.integerInputAnalogSensorSkipToSwitchOff, 1, 2);
			this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			this.tableLayoutPanel6.RowCount = 3;
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.tableLayoutPanel6);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox3.Size = new System.Drawing.Size(500, 100);
			this.groupBox3.Text = "Фильтрация";
			// 
			// wizardPageAnalog
			// 
			this.wizardPageAnalog.Controls.Add(this.groupBox3);
			this.wizardPageAnalog.Controls.Add(this.groupBox2);
			this.wizardPageAnalog.Controls.Add(this.tableLayoutPanel5);
			this.wizardPageAnalog.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageAnalog.Name = "wizardPageAnalog";
			this.wizardPageAnalog.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageAnalog.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageAnalog.PageDescription = "Настройки аналогового датчика";
			this.wizardPageAnalog.PageTitle = "Новый датчик";
			// 
			// labelMinFuelUpValue
			// 
			this.labelMinFuelUpValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelMinFuelUpValue.AutoSize = true;
			this.labelMinFuelUpValue.Name = "labelMinFuelUpValue";
			this.labelMinFuelUpValue.Text = "Минимальный объём заправки:";
			// 
			// numericUpDownMinFuelUpValue
			// 
			this.numericUpDownMinFuelUpValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownMinFuelUpValue.DecimalPlaces = 0;
			this.numericUpDownMinFuelUpValue.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMinFuelUpValue.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.numericUpDownMinFuelUpValue.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownMinFuelUpValue.Name = "numericUpDownMinFuelUpValue";
			// 
			// lbMinFuelUpValueMetrics
			// 
			this.lbMinFuelUpValueMetrics.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMinFuelUpValueMetrics.AutoSize = true;
			this.lbMinFuelUpValueMetrics.Name = "lbMinFuelUpValueMetrics";
			this.lbMinFuelUpValueMetrics.Text = "";
			// 
			// labelMinFuelUpRate
			// 
			this.labelMinFuelUpRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelMinFuelUpRate.AutoSize = true;
			this.labelMinFuelUpRate.Name = "labelMinFuelUpRate";
			this.labelMinFuelUpRate.Text = "Минимальная скорость заправки:";
			// 
			// numericUpDownMinFuelUpRate
			// 
			this.numericUpDownMinFuelUpRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownMinFuelUpRate.DecimalPlaces = 0;
			this.numericUpDownMinFuelUpRate.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMinFuelUpRate.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.numericUpDownMinFuelUpRate.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownMinFuelUpRate.Name = "numericUpDownMinFuelUpRate";
			// 
			// lbUMinFuelUpRateMetrics
			// 
			this.lbUMinFuelUpRateMetrics.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbUMinFuelUpRateMetrics.AutoSize = true;
			this.lbUMinFuelUpRateMetrics.Name = "lbUMinFuelUpRateMetrics";
			this.lbUMinFuelUpRateMetrics.Text = "";
			// 
			// tableLayoutPanel9
			// 
			this.tableLayoutPanel9.ColumnCount = 3;
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel9.Controls.Add(this.labelMinFuelUpValue, 0, 0);
			this.tableLayoutPanel9.Controls.Add(this.numericUpDownMinFuelUpValue, 1, 0);
			this.tableLayoutPanel9.Controls.Add(this.lbMinFuelUpValueMetrics, 2, 0);
			this.tableLayoutPanel9.Controls.Add(this.labelMinFuelUpRate, 0, 1);
			this.tableLayoutPanel9.Controls.Add(this.numericUpDownMinFuelUpRate, 1, 1);
			this.tableLayoutPanel9.Controls.Add(this.lbUMinFuelUpRateMetrics, 2, 1);
			this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel9.Name = "tableLayoutPanel9";
			this.tableLayoutPanel9.RowCount = 2;
			this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.tableLayoutPanel9);
			this.groupBox7.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox7.Size = new System.Drawing.Size(500, 80);
			this.groupBox7.Text = "Признаки заправки";
			// 
			// labelMinFuelDrainValue
			// 
			this.labelMinFuelDrainValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelMinFuelDrainValue.AutoSize = true;
			this.labelMinFuelDrainValue.Name = "labelMinFuelDrainValue";
			this.labelMinFuelDrainValue.Text = "Минимальный объём слива:";
			// 
			// numericUpDownMinFuelDrainValue
			// 
			this.numericUpDownMinFuelDrainValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownMinFuelDrainValue.DecimalPlaces = 0;
			this.numericUpDownMinFuelDrainValue.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMinFuelDrainValue.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownMinFuelDrainValue.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
			this.numericUpDownMinFuelDrainValue.Name = "numericUpDownMinFuelDrainValue";
			// 
			// lbMinFuelDrainValueMetrics
			// 
			this.lbMinFuelDrainValueMetrics.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMinFuelDrainValueMetrics.AutoSize = true;
			this.lbMinFuelDrainValueMetrics.Name = "lbMinFuelDrainValueMetrics";
			this.lbMinFuelDrainValueMetrics.Text = "";
			// 
			// labelMinFuelDrainRate
			// 
			this.labelMinFuelDrainRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelMinFuelDrainRate.AutoSize = true;
			this.labelMinFuelDrainRate.Name = "labelMinFuelDrainRate";
			this.labelMinFuelDrainRate.Text = "Минимальная скорость слива:";
			// 
			// numericUpDownMinFuelDrainRate
			// 
			this.numericUpDownMinFuelDrainRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownMinFuelDrainRate.DecimalPlaces = 0;
			this.numericUpDownMinFuelDrainRate.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMinFuelDrainRate.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownMinFuelDrainRate.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
			this.numericUpDownMinFuelDrainRate.Name = "numericUpDownMinFuelDrainRate";
			// 
			// lbMinFuelDrainRateMetrics
			// 
			this.lbMinFuelDrainRateMetrics.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMinFuelDrainRateMetrics.AutoSize = true;
			this.lbMinFuelDrainRateMetrics.Name = "lbMinFuelDrainRateMetrics";
			this.lbMinFuelDrainRateMetrics.Text = "";
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.ColumnCount = 3;
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel4.Controls.Add(this.labelMinFuelDrainValue, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.numericUpDownMinFuelDrainValue, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.lbMinFuelDrainValueMetrics, 2, 0);
			this.tableLayoutPanel4.Controls.Add(this.labelMinFuelDrainRate, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.numericUpDownMinFuelDrainRate, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.lbMinFuelDrainRateMetrics, 2, 1);
			this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 2;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.tableLayoutPanel4);
			this.groupBox6.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox6.Size = new System.Drawing.Size(500, 80);
			this.groupBox6.Text = "Признаки слива";
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label3.AutoSize = true;
			this.label3.Name = "label3";
			this.label3.Text = "Минимальное время стоянки:";
			// 
			// numericUpDownMinimumStayTimeout
			// 
			this.numericUpDownMinimumStayTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownMinimumStayTimeout.DecimalPlaces = 0;
			this.numericUpDownMinimumStayTimeout.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMinimumStayTimeout.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
			this.numericUpDownMinimumStayTimeout.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownMinimumStayTimeout.Name = "numericUpDownMinimumStayTimeout";
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label4.AutoSize = true;
			this.label4.Name = "label4";
			this.label4.Text = "мин";
			// 
			// checkBoxDetectFuelFillingOnlyWhileStopped
			// 
			this.checkBoxDetectFuelFillingOnlyWhileStopped.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxDetectFuelFillingOnlyWhileStopped.AutoSize = true;
			this.checkBoxDetectFuelFillingOnlyWhileStopped.Name = "checkBoxDetectFuelFillingOnlyWhileStopped";
			this.checkBoxDetectFuelFillingOnlyWhileStopped.Text = "Определять заправки только на стоянке";
			this.checkBoxDetectFuelFillingOnlyWhileStopped.UseVisualStyleBackColor = true;
			// 
			// checkBoxDetectFuelTheftInMotion
			// 
			this.checkBoxDetectFuelTheftInMotion.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBoxDetectFuelTheftInMotion.AutoSize = true;
			this.checkBoxDetectFuelTheftInMotion.Name = "checkBoxDetectFuelTheftInMotion";
			this.checkBoxDetectFuelTheftInMotion.Text = "Определять сливы в движении";
			this.checkBoxDetectFuelTheftInMotion.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Name = "label2";
			this.label2.Text = "Объединять сливы с промежутком до:";
			// 
			// numericUpDownSeparateTheftsTimeout
			// 
			this.numericUpDownSeparateTheftsTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownSeparateTheftsTimeout.DecimalPlaces = 0;
			this.numericUpDownSeparateTheftsTimeout.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownSeparateTheftsTimeout.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
			this.numericUpDownSeparateTheftsTimeout.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.numericUpDownSeparateTheftsTimeout.Name = "numericUpDownSeparateTheftsTimeout";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label5.AutoSize = true;
			this.label5.Name = "label5";
			this.label5.Text = "мин";
			// 
			// tableLayoutPanel12
			// 
			this.tableLayoutPanel12.ColumnCount = 3;
			this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
			this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel12.Controls.Add(this.label3, 0, 0);
			this.tableLayoutPanel12.Controls.Add(this.numericUpDownMinimumStayTimeout, 1, 0);
			this.tableLayoutPanel12.Controls.Add(this.label4, 2, 0);
			this.tableLayoutPanel12.Controls.Add(this.checkBoxDetectFuelFillingOnlyWhileStopped, 0, 1);
			this.tableLayoutPanel12.Controls.Add(this.checkBoxDetectFuelTheftInMotion, 0, 2);
			this.tableLayoutPanel12.Controls.Add(this.label2, 0, 3);
			this.tableLayoutPanel12.Controls.Add(this.numericUpDownSeparateTheftsTimeout, 1, 3);
			this.tableLayoutPanel12.Controls.Add(this.label5, 2, 3);
			this.tableLayoutPanel12.SetColumnSpan(this.checkBoxDetectFuelFillingOnlyWhileStopped, 3);
			this.tableLayoutPanel12.SetColumnSpan(this.checkBoxDetectFuelTheftInMotion, 3);
			this.tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel12.Name = "tableLayoutPanel12";
			this.tableLayoutPanel12.RowCount = 4;
			this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.tableLayoutPanel12);
			this.groupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox8.Size = new System.Drawing.Size(500, 100);
			this.groupBox8.Text = "Определение событий";
			// 
			// wizardPageSignsOfChargingAndDischargingOfFuel
			// 
			this.wizardPageSignsOfChargingAndDischargingOfFuel.Controls.Add(this.groupBox8);
			this.wizardPageSignsOfChargingAndDischargingOfFuel.Controls.Add(this.groupBox6);
			this.wizardPageSignsOfChargingAndDischargingOfFuel.Controls.Add(this.groupBox7);
			this.wizardPageSignsOfChargingAndDischargingOfFuel.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
			this.wizardPageSignsOfChargingAndDischargingOfFuel.Name = "wizardPageSignsOfChargingAndDischargingOfFuel";
			this.wizardPageSignsOfChargingAndDischargingOfFuel.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageSignsOfChargingAndDischargingOfFuel.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageSignsOfChargingAndDischargingOfFuel.PageDescription = "Признаки заправок и сливов топлива";
			this.wizardPageSignsOfChargingAndDischargingOfFuel.PageTitle = "Новый датчик";
			// 
			// cListBoxItemsOfTotalVolumeSensor
			// 
			this.cListBoxItemsOfTotalVolumeSensor.CheckOnClick = true;
			this.cListBoxItemsOfTotalVolumeSensor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cListBoxItemsOfTotalVolumeSensor.DisplayMember = "Name";
			this.cListBoxItemsOfTotalVolumeSensor.IntegralHeight = false;
			this.cListBoxItemsOfTotalVolumeSensor.Name = "cListBoxItemsOfTotalVolumeSensor";
			// 
			// wizardPageItemsOfTotalVolumeSensor
			// 
			this.wizardPageItemsOfTotalVolumeSensor.Controls.Add(this.cListBoxItemsOfTotalVolumeSensor);
			this.wizardPageItemsOfTotalVolumeSensor.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageItemsOfTotalVolumeSensor.Name = "wizardPageItemsOfTotalVolumeSensor";
			this.wizardPageItemsOfTotalVolumeSensor.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageItemsOfTotalVolumeSensor.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageItemsOfTotalVolumeSensor.PageDescription = "Датчики уровня топлива, объём которых суммируется";
			this.wizardPageItemsOfTotalVolumeSensor.PageTitle = "Новый датчик";
			// 
			// labelX25
			// 
			this.labelX25.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelX25.AutoSize = true;
			this.labelX25.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelX25.Name = "labelX25";
			this.labelX25.Text = "Номер датчика температуры:";
			// 
			// nUpDownNumberOfTemperatureSensor
			// 
			this.nUpDownNumberOfTemperatureSensor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.nUpDownNumberOfTemperatureSensor.DecimalPlaces = 0;
			this.nUpDownNumberOfTemperatureSensor.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.nUpDownNumberOfTemperatureSensor.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nUpDownNumberOfTemperatureSensor.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.nUpDownNumberOfTemperatureSensor.Name = "nUpDownNumberOfTemperatureSensor";
			// 
			// labelXTemperatureSensorGroupsOfAnalogSensors
			// 
			this.labelXTemperatureSensorGroupsOfAnalogSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelXTemperatureSensorGroupsOfAnalogSensors.AutoSize = true;
			this.labelXTemperatureSensorGroupsOfAnalogSensors.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.labelXTemperatureSensorGroupsOfAnalogSensors.Name = "labelXTemperatureSensorGroupsOfAnalogSensors";
			this.labelXTemperatureSensorGroupsOfAnalogSensors.Text = "Группа:";
			// 
			// comboBoxTemperatureSensorGroupsOfAnalogSensors
			// 
			this.comboBoxTemperatureSensorGroupsOfAnalogSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxTemperatureSensorGroupsOfAnalogSensors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTemperatureSensorGroupsOfAnalogSensors.Name = "comboBoxTemperatureSensorGroupsOfAnalogSensors";
			this.comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedValueChanged += new System.EventHandler(this.comboBoxTemperatureSensorGroupsOfAnalogSensors_SelectedValueChanged);
			// 
			// buttonTemperatureSensorGroupsOfAnalogSensors
			// 
			this.buttonTemperatureSensorGroupsOfAnalogSensors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonTemperatureSensorGroupsOfAnalogSensors.Name = "buttonTemperatureSensorGroupsOfAnalogSensors";
			this.buttonTemperatureSensorGroupsOfAnalogSensors.Size = new System.Drawing.Size(30, 23);
			this.buttonTemperatureSensorGroupsOfAnalogSensors.Text = "...";
			this.buttonTemperatureSensorGroupsOfAnalogSensors.UseVisualStyleBackColor = true;
			this.buttonTemperatureSensorGroupsOfAnalogSensors.Click += new System.EventHandler(this.buttonGroupsOfAnalogSensors_Click);
			// 
			// tableLayoutPanel10
			// 
			this.tableLayoutPanel10.ColumnCount = 3;
			this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel10.Controls.Add(this.labelX25, 0, 0);
			this.tableLayoutPanel10.Controls.Add(this.nUpDownNumberOfTemperatureSensor, 1, 0);
			this.tableLayoutPanel10.Controls.Add(this.labelXTemperatureSensorGroupsOfAnalogSensors, 0, 1);
			this.tableLayoutPanel10.Controls.Add(this.comboBoxTemperatureSensorGroupsOfAnalogSensors, 1, 1);
			this.tableLayoutPanel10.Controls.Add(this.buttonTemperatureSensorGroupsOfAnalogSensors, 2, 1);
			this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel10.Name = "tableLayoutPanel10";
			this.tableLayoutPanel10.RowCount = 2;
			this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			// 
			// wizardPageTemperatureSensor
			// 
			this.wizardPageTemperatureSensor.Controls.Add(this.tableLayoutPanel10);
			this.wizardPageTemperatureSensor.FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
			this.wizardPageTemperatureSensor.Name = "wizardPageTemperatureSensor";
			this.wizardPageTemperatureSensor.NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
			this.wizardPageTemperatureSensor.Padding = new System.Windows.Forms.Padding(7);
			this.wizardPageTemperatureSensor.PageDescription = "Настройки датчика температуры";
			this.wizardPageTemperatureSensor.PageTitle = "Новый датчик";
			// 
			// wizardSensor
			// 
			this.wizardSensor.BackButtonText = "< Назад";
			this.wizardSensor.CancelButtonText = "Отмена";
			this.wizardSensor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardSensor.FinishButtonAlwaysVisible = true;
			this.wizardSensor.FinishButtonText = "Готово";
			this.wizardSensor.FooterStyle.BorderTop = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
			this.wizardSensor.HeaderStyle.BorderBottom = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
			this.wizardSensor.HelpButtonVisible = false;
			this.wizardSensor.Name = "wizardSensor";
			this.wizardSensor.NextButtonText = "Далее >";
			this.wizardSensor.WizardPages.Add(this.wizardPageSensorCommonData);
			this.wizardSensor.WizardPages.Add(this.wizardPageFuelConsumption);
			this.wizardSensor.WizardPages.Add(this.wizardPageFuelVolume);
			this.wizardSensor.WizardPages.Add(this.wizardPageDigital);
			this.wizardSensor.WizardPages.Add(this.wizardPageAnalog);
			this.wizardSensor.WizardPages.Add(this.wizardPageSignsOfChargingAndDischargingOfFuel);
			this.wizardSensor.WizardPages.Add(this.wizardPageItemsOfTotalVolumeSensor);
			this.wizardSensor.WizardPages.Add(this.wizardPageTemperatureSensor);
			this.wizardSensor.WizardPageChanging += new Stimulsoft.Controls.Win.DotNetBar.WizardCancelPageChangeEventHandler(this.wizardSensor_WizardPageChanging);
			this.wizardSensor.FinishButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardSensor_FinishButtonClick);
			this.wizardSensor.CancelButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardSensor_CancelButtonClick);
			// 
			// FormSensorWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 470);
			this.Controls.Add(this.wizardSensor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSensorWizard";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Мастер создания датчика";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSensorWizard_KeyDown);
			this.wizardPageTemperatureSensor.ResumeLayout(false);
			this.tableLayoutPanel10.ResumeLayout(false);
			this.tableLayoutPanel10.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nUpDownNumberOfTemperatureSensor)).EndInit();
			this.wizardPageItemsOfTotalVolumeSensor.ResumeLayout(false);
			this.wizardPageSignsOfChargingAndDischargingOfFuel.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.tableLayoutPanel12.ResumeLayout(false);
			this.tableLayoutPanel12.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSeparateTheftsTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumStayTimeout)).EndInit();
			this.groupBox6.ResumeLayout(false);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelDrainRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelDrainValue)).EndInit();
			this.groupBox7.ResumeLayout(false);
			this.tableLayoutPanel9.ResumeLayout(false);
			this.tableLayoutPanel9.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelUpRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinFuelUpValue)).EndInit();
			this.wizardPageAnalog.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkBoxAnalogSensorDependsOfBindingSource)).EndInit();
			this.wizardPageDigital.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.wizardPageFuelVolume.ResumeLayout(false);
			this.groupBoxFuelVolumeSensorFilterSettings.ResumeLayout(false);
			this.tableLayoutPanel8.ResumeLayout(false);
			this.tableLayoutPanel8.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkBoxFuelVolumeSensorDependsOfBindingSource)).EndInit();
			this.wizardPageFuelConsumption.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.wizardPageSensorCommonData.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.wizardSensor.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
