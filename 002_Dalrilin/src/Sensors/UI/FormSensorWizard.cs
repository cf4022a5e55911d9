/*
 * Runs a Windows Forms wizard that adds or edits one sensor belonging to a piece of equipment. The
 * add constructor and the edit constructor both call Initialize first. Initialize builds the
 * controls and fills the combo boxes from enums, from fixed smoothing lists and from the
 * repository's local digital sensors. After that, event handlers turn the Next and Finish buttons
 * of each page on or off and copy selections into Sensor. Most handlers return at once unless
 * Sensor already holds an instance of the matching sensor class. The add constructor never assigns
 * Sensor. The group combo boxes are rebuilt after the group editor dialog closes, with a Dummy
 * entry first that stands for "no group".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Dalrilin.Domain.Repository;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Controls;
using Stimulsoft.Controls.Win.Editors;
using System.Windows.Forms;
using System.Linq;

namespace Dalrilin.Sensors.UI
{
	public partial class FormSensorWizard : Form
	{
		/// <summary>
		/// Set once by the constructor: Mode.Add or Mode.Edit.
		/// </summary>
		private readonly FormSensorWizard.Mode _mode;
		private readonly ISensorRepository _sensorRepository;
		private readonly ISensorGroupRepository _sensorGroupRepository;
		/// <summary>
		/// In add mode this is the constructor's long id cast to int. In edit mode it comes from
		/// the sensor's ObjectId.
		/// </summary>
		private readonly int _equipmentId;
		private readonly string _delimiter;

		/// <summary>
		/// Hidden from the designer's property grid. Only the edit constructor assigns it, and the
		/// data bindings there write into this same object.
		/// </summary>
		[Browsable(false)]
		public SensorBase Sensor { get; private set; }

		/// <summary>
		/// One flag per optional wizard page. All of them start false.
		/// </summary>
		private bool _wizardPageFuelConsumptionInit;
		private bool _wizardPageDigitalInit;
		private bool _wizardPageAnalogInit;
		private bool _wizardPageFuelVolumeInit;
		private bool _wizardPageItemsOfTotalVolumeSensorInit;
		private bool _wizardPageTemperatureInit;

		/// <summary>
		/// Designer fields. They are null until InitializeComponent runs inside Initialize, so no
		/// constructor may touch them before calling Initialize.
		/// </summary>
		private IContainer components;
		private Wizard wizardSensor;
		private WizardPage wizardPageSensorCommonData;
		private GroupBox groupBox1;
		private TableLayoutPanel tableLayoutPanel2;
		private LabelX labelX5;
		private TextBox textBoxSensorName;
		private Label label1;
		private TextBoxX textBoxXSensorDescription;
		private WizardPage wizardPageFuelConsumption;
		private TableLayoutPanel tableLayoutPanel3;
		private LabelX labelX1;
		private LabelX labelX3;
		private LabelX labelX2;
		private DoubleInput doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter;
		private IntegerInput integerInputFuelConsumptionSensorChannel;
		private WizardPage wizardPageFuelVolume;
		private LabelX labelX7;
		private ComboBox comboBoxFuelVolumeSensorDataSource;
		private ComboBox comboBoxSensorType;
		private LabelX labelX11;
		private ComboBox comboBoxFuelConsumptionSensorDataSource;
		private WizardPage wizardPageDigital;
		private TableLayoutPanel tableLayoutPanel1;
		private LabelX labelXNameOfTheInactiveState;
		private IntegerInput integerInputDigitalSensorChannel;
		private LabelX labelX13;
		private LabelX labelXNameOfTheActiveState;
		private TextBox textBoxNameOfTheActiveState;
		private TextBox textBoxNameOfTheInactiveState;
		private WizardPage wizardPageAnalog;
		private TableLayoutPanel tableLayoutPanel5;
		private LabelX labelX16;
		private IntegerInput integerInputAnalogSensorAddress;
		private GroupBox groupBox2;
		private Button buttonAnalogSensorCalibration;
		private GroupBox groupBox3;
		private TableLayoutPanel tableLayoutPanel6;
		private CheckBox checkBoxAnalogSensorDependsOf;
		private ComboBox comboBoxAnalogSensorDependsOf;
		private IntegerInput integerInputAnalogSensorPassAfterSwitchingOn;
		private IntegerInput integerInputAnalogSensorSkipToSwitchOff;
		private BindingSource checkBoxAnalogSensorDependsOfBindingSource;
		private LabelX labelX15;
		private LabelX labelX17;
		private GroupBox groupBox4;
		private TableLayoutPanel tableLayoutPanel7;
		private IntegerInput integerInputFuelVolumeSensorAddress;
		private LabelX labelFuelVolumeSensorAddress;
		private GroupBox groupBoxFuelVolumeSensorFilterSettings;
		private TableLayoutPanel tableLayoutPanel8;
		private IntegerInput integerInputFuelVolumeSensorPassAfterSwitchingOn;
		private IntegerInput integerInputFuelVolumeSensorSkipToSwitchOff;
		private CheckBox checkBoxFuelVolumeSensorDependsOf;
		private ComboBox comboBoxFuelVolumeSensorDependsOf;
		private LabelX labelX19;
		private LabelX labelX20;
		private WizardPage wizardPageSignsOfChargingAndDischargingOfFuel;
		private TableLayoutPanel tableLayoutPanel4;
		private Label labelMinFuelDrainValue;
		private Label labelMinFuelDrainRate;
		private Button buttonFuelVolumeSensorCalibration;
		private GroupBox groupBox7;
		private GroupBox groupBox6;
		private BindingSource checkBoxFuelVolumeSensorDependsOfBindingSource;
		private WizardPage wizardPageItemsOfTotalVolumeSensor;
		private CheckedListBox cListBoxItemsOfTotalVolumeSensor;
		private LabelX labelX4;
		private LabelX labelX9;
		private DoubleInput doubleInputFuelVolumeSensorMinValue;
		private DoubleInput doubleInputFuelVolumeSensorMaxValue;
		private LabelX labelX18;
		private LabelX labelX21;
		private DoubleInput doubleInputAnalogSensorMinValue;
		private DoubleInput doubleInputAnalogSensorMaxValue;
		private WizardPage wizardPageTemperatureSensor;
		private TableLayoutPanel tableLayoutPanel10;
		private LabelX labelX25;
		private NumericUpDown nUpDownNumberOfTemperatureSensor;
		private LabelX labelX12;
		private ComboBox comboBoxFuelVolumeSensorSmoothing;
		private LabelX labelX14;
		private ComboBox comboBoxAnalogSensorSmoothing;
		private LabelX labelXGroupsOfDigitalSensors;
		private Button buttonGroupsOfDigitalSensors;
		private ComboBox comboBoxGroupsOfDigitalSensors;
		private LabelX labelXTemperatureSensorGroupsOfAnalogSensors;
		private ComboBox comboBoxTemperatureSensorGroupsOfAnalogSensors;
		private Button buttonTemperatureSensorGroupsOfAnalogSensors;
		private LabelX labelXAnalogSensorGroupsOfAnalogSensors;
		private ComboBox comboBoxAnalogSensorGroupsOfAnalogSensors;
		private Button buttonAnalogSensorGroupsOfAnalogSensors;
		private TableLayoutPanel tableLayoutPanel9;
		private Label labelMinFuelUpRate;
		private Label labelMinFuelUpValue;
		private NumericUpDown numericUpDownMinFuelUpRate;
		private NumericUpDown numericUpDownMinFuelUpValue;
		private NumericUpDown numericUpDownMinFuelDrainRate;
		private NumericUpDown numericUpDownMinFuelDrainValue;
		private Label lbMinFuelDrainRateMetrics;
		private Label lbMinFuelDrainValueMetrics;
		private Label lbMinFuelUpValueMetrics;
		private Label lbUMinFuelUpRateMetrics;
		private LabelX labelXBurnerOutput;
		private Label labelBurnerOutputUnitOfMeasurement;
		private DoubleInput doubleInputBurnerOutput;
		private GroupBox groupBox8;
		private TableLayoutPanel tableLayoutPanel12;
		private Label label3;
		private Label label4;
		private NumericUpDown numericUpDownMinimumStayTimeout;
		private CheckBox checkBoxDetectFuelFillingOnlyWhileStopped;
		private CheckBox checkBoxDetectFuelTheftInMotion;
		private Label label2;
		private NumericUpDown numericUpDownSeparateTheftsTimeout;
		private Label label5;
		private CheckBox checkBoxSensorVisible;

		/// <summary>
		/// Unknown is returned when the combo has no selection. That makes
		/// textBoxSensorName_TextChanged disable both buttons on the first page. The cast relies on
		/// SelectedValue being the ESensorType Value of the anonymous items built in Initialize.
		/// </summary>
		private ESensorType SensorType
		{
			get
			{
				if (comboBoxSensorType.SelectedValue == null)
				{
					return ESensorType.Unknown;
				}
				else
				{
					return (ESensorType)comboBoxSensorType.SelectedValue;
				}
			}
		}

		/// <summary>
		/// Add mode. It rebinds the type list that Initialize already built, so that sensor types
		/// which must exist only once are left out.
		/// </summary>
		public FormSensorWizard(ISensorRepository sensorRepository, ISensorGroupRepository sensorGroupRepository, long equipmentId, string delimiter)
		{
			_mode = FormSensorWizard.Mode.Add;
			_sensorRepository = sensorRepository;
			_sensorGroupRepository = sensorGroupRepository;
			// An unchecked narrowing cast. An id above int.MaxValue wraps around instead of
			// throwing.
			_equipmentId = (int)equipmentId;
			_delimiter = delimiter;
			Initialize();
			//Устанавливем источник данных
			var skipTypes = _sensorRepository.GetLocal()
								.Where(s => s.Unique)
								.Select(s => s.Type)
								.ToArray();
			// Replaces the list from Initialize. The filter is the same except that skipTypes is
			// also excluded.
			comboBoxSensorType.DataSource = Enum.GetValues(typeof(ESensorType))
				.Cast<ESensorType>()
											.Where(t =>
											{
												return t != ESensorType.Unknown
														&&
														!skipTypes.Contains(t);
											})
											.Select(t => new { Key = TypeDescriptor.GetConverter(t).ConvertToString(t), Value = t })
											.ToList();
			// Only the add constructor enables both calibration buttons here.
			buttonAnalogSensorCalibration.Enabled = true;
			buttonFuelVolumeSensorCalibration.Enabled = true;
		}

		/// <summary>
		/// Edit mode. It needs an existing sensor, and its ObjectId becomes the equipment id.
		/// </summary>
		public FormSensorWizard(ISensorRepository sensorRepository, ISensorGroupRepository sensorGroupRepository, SensorBase sensor, string delimiter)
		{
			_mode = FormSensorWizard.Mode.Edit;
			_sensorRepository = sensorRepository;
			_sensorGroupRepository = sensorGroupRepository;
			_equipmentId = sensor.ObjectId;
			_delimiter = delimiter;
			Initialize();
			// Must be assigned before the bindings below, because they bind to Sensor.
			Sensor = sensor;
			this.Text = "Мастер редактирования датчика";
			foreach (WizardPage page in wizardSensor.WizardPages)
			{
				page.PageTitle = "Редактирование датчика";
			}
			//Заполнение полей формы на основании данных датчика
			comboBoxSensorType.SelectedValue = Sensor.Type;
			comboBoxSensorType.Enabled = false;
			// With OnPropertyChanged, each keystroke is written into Sensor.Name at once, not only
			// when Finish is pressed. The same holds for Comment on the next line.
			textBoxSensorName.DataBindings.Add("Text", Sensor, "Name", false, DataSourceUpdateMode.OnPropertyChanged);
			textBoxXSensorDescription.DataBindings.Add("Text", Sensor, "Comment", false, DataSourceUpdateMode.OnPropertyChanged);
			// Visible is bound only for sensors shown in object info. Otherwise the box is
			// disabled and unchecked, and Sensor.Visible is left as it was.
			if (Sensor.ViewInObjectInfo)
			{
				checkBoxSensorVisible.DataBindings.Add("Checked", Sensor, "Visible", false, DataSourceUpdateMode.OnPropertyChanged);
			}
			else
			{
				this.checkBoxSensorVisible.Enabled = false;
				this.checkBoxSensorVisible.Checked = false;
			}
		}

		/// <summary>
		/// Shared setup for both constructors. It must run before any control is used.
		/// </summary>
		private void Initialize()
		{
			InitializeComponent();
			//Устанавливем источник данных
			comboBoxSensorType.DataSource = Enum.GetValues(typeof(ESensorType))
				.Cast<ESensorType>()
				.Where(t =>
				{
					return t != ESensorType.Unknown;
				})
				.Select(t => new
				{
					Key = TypeDescriptor.GetConverter(t).ConvertToString(t),
					Value = t
				})
				.ToList();

			// Each data-source combo gets all enum values, with no filtering, and then has its
			// handler attached.
			comboBoxFuelConsumptionSensorDataSource.DataSource = Enum.GetValues(typeof(EFuelConsumptionSensorDataSource))
				.Cast<EFuelConsumptionSensorDataSource>()
				.Select(t => new
				{
					Key = TypeDescriptor.GetConverter(t).ConvertToString(t),
					Value = t
				})
				.ToList();
			comboBoxFuelConsumptionSensorDataSource.SelectedValueChanged += comboBoxFuelConsumptionSensorDataSource_SelectedValueChanged;

			comboBoxFuelVolumeSensorDataSource.DataSource = Enum.GetValues(typeof(EFuelVolumeSensorDataSource))
				.Cast<EFuelVolumeSensorDataSource>()
				.Select(t => new
				{
					Key = TypeDescriptor.GetConverter(t).ConvertToString(t),
					Value = t
				})
				.ToList();
			comboBoxFuelVolumeSensorDataSource.SelectedValueChanged += comboBoxFuelVolumeSensorDataSource_SelectedValueChanged;

			// A fixed list of three entries with keys 0, 10 and 30 and display texts. The
			// fuel-volume combo below gets its own copy of the same list.
			comboBoxAnalogSensorSmoothing.DataSource = new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(0, "Отключено"),
				new KeyValuePair<int, string>(10, "Минимальное"),
				new KeyValuePair<int, string>(30, "Среднее"),
			};
			comboBoxAnalogSensorSmoothing.SelectedValueChanged += comboBoxAnalogSensorSmoothing_SelectedValueChanged;

			comboBoxFuelVolumeSensorSmoothing.DataSource = new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(0, "Отключено"),
				new KeyValuePair<int, string>(10, "Минимальное"),
				new KeyValuePair<int, string>(30, "Среднее"),
			};
			// Hooked to SelectedIndexChanged, whereas the analog smoothing combo uses
			// SelectedValueChanged.
			comboBoxFuelVolumeSensorSmoothing.SelectedIndexChanged += comboBoxFuelVolumeSensorSmoothing_SelectedValueChanged;

			//Устанавливаем источники данных для сущностей с зависимостями
			checkBoxAnalogSensorDependsOfBindingSource.DataSource = checkBoxAnalogSensorDependsOf;
			checkBoxFuelVolumeSensorDependsOfBindingSource.DataSource = checkBoxFuelVolumeSensorDependsOf;
			// Candidates for "depends on" are the local sensors that implement IDigitalSensor. The
			// Cast throws InvalidCastException if one of them is not a SensorBase.
			var sensors = _sensorRepository.GetLocal()
										.OfType<IDigitalSensor>()
										.Cast<SensorBase>()
										.ToList();
			// With no digital sensors, both dependency checkboxes are disabled.
			checkBoxFuelVolumeSensorDependsOf.Enabled = checkBoxAnalogSensorDependsOf.Enabled = sensors.Count > 0;
			// Both combos get the same list object. Within the form's BindingContext they share
			// one CurrencyManager, so their selections move together.
			comboBoxFuelVolumeSensorDependsOf.DataSource = comboBoxAnalogSensorDependsOf.DataSource = sensors;
		}

		/// <summary>
		/// Setting DialogResult on a modally shown form closes it with Cancel.
		/// </summary>
		private void FormSensorWizard_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Recomputes the first page's buttons from the name and the selected type. For example,
		/// with ExternalPower and the name "  ", IsNullOrWhiteSpace is true, so Finish is disabled.
		/// Next is never enabled for ExternalPower, so its wizard ends on this page. Every other
		/// known type gets Next once it has a non-blank name, and Finish stays off.
		/// </summary>
		private void textBoxSensorName_TextChanged(object sender, EventArgs e)
		{
			var isCompleted = !string.IsNullOrWhiteSpace(textBoxSensorName.Text);
			switch (SensorType)
			{
				case ESensorType.Unknown:
					wizardPageSensorCommonData.NextButtonEnabled = eWizardButtonState.False;
					wizardPageSensorCommonData.FinishButtonEnabled = eWizardButtonState.False;
					break;
				case ESensorType.ExternalPower:
					wizardPageSensorCommonData.NextButtonEnabled = eWizardButtonState.False;
					wizardPageSensorCommonData.FinishButtonEnabled = isCompleted ? eWizardButtonState.True : eWizardButtonState.False;
					break;
				default:
					wizardPageSensorCommonData.NextButtonEnabled = isCompleted ? eWizardButtonState.True : eWizardButtonState.False;
					wizardPageSensorCommonData.FinishButtonEnabled = eWizardButtonState.False;
					break;

			}
		}

		/// <summary>
		/// A type change reruns the name check so that the buttons match the new type.
		/// </summary>
		private void comboBoxSensorType_SelectedValueChanged(object sender, EventArgs e)
		{
			textBoxSensorName_TextChanged(textBoxSensorName, EventArgs.Empty);
		}

		/// <summary>
		/// Does nothing when Sensor is null or not a FuelConsumptionSensor, which is always the
		/// case in add mode. Otherwise it stores the chosen source into the sensor.
		/// </summary>
		private void comboBoxFuelConsumptionSensorDataSource_SelectedValueChanged(object sender, EventArgs e)
		{
			var sensor = Sensor as FuelConsumptionSensor;
			if (sensor == null
				||
				comboBoxFuelConsumptionSensorDataSource.SelectedValue == null)
			{
				return;
			}
			sensor.DataSource = (EFuelConsumptionSensorDataSource)comboBoxFuelConsumptionSensorDataSource.SelectedValue;
			// All three listed sources behave alike: both inputs are enabled and cleared, so the
			// channel and the pulse count must be entered again after each change. Any other value
			// leaves the inputs untouched.
			switch (sensor.DataSource)
			{
				case EFuelConsumptionSensorDataSource.AbsoluteCounter:
					integerInputFuelConsumptionSensorChannel.Enabled = true;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Enabled = true;
					integerInputFuelConsumptionSensorChannel.ValueObject = null;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObject = null;
					break;
				case EFuelConsumptionSensorDataSource.IncrementalCounter:
					integerInputFuelConsumptionSensorChannel.Enabled = true;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Enabled = true;
					integerInputFuelConsumptionSensorChannel.ValueObject = null;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObject = null;
					break;
				case EFuelConsumptionSensorDataSource.DigitalInput:
					integerInputFuelConsumptionSensorChannel.Enabled = true;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Enabled = true;
					integerInputFuelConsumptionSensorChannel.ValueObject = null;
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObject = null;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Finish is enabled only when the channel and the pulse count are both set and the pulse
		/// count is nonzero. For example, channel 2 with 0 pulses per liter keeps Finish disabled.
		/// </summary>
		private void fuelConsumptionSensor_ValueObjectChanged(object sender, EventArgs e)
		{
			if (!(this.Sensor is FuelConsumptionSensor))
			{
				return;
			}
			if (integerInputFuelConsumptionSensorChannel.ValueObject != null
					&&
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObject != null
					&&
					doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Value != 0)
			{
				wizardPageFuelConsumption.FinishButtonEnabled = eWizardButtonState.True;
			}
			else
			{
				wizardPageFuelConsumption.FinishButtonEnabled = eWizardButtonState.False;
			}
		}

		/// <summary>
		/// Reacts to Delete or Backspace. It can only disable Finish; enabling it again is left to
		/// fuelConsumptionSensor_ValueObjectChanged.
		/// </summary>
		private void doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				if (doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.ValueObject == null
						||
						doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.Value == 0)
				{
					wizardPageFuelConsumption.FinishButtonEnabled = eWizardButtonState.False;
				}
			}
		}

		/// <summary>
		/// Order matters: a missing channel disables Finish first. Only then is the burner output
		/// checked.
		/// </summary>
		private void digitalSensor_ValueObjectChanged(object sender, EventArgs e)
		{
			if (!(this.Sensor is DigitalSensor))
			{
				return;
			}
			if (integerInputDigitalSensorChannel.ValueObject == null)
			{
				wizardPageDigital.FinishButtonEnabled = eWizardButtonState.False;
				return;
			}
			//Если датчик типа "Burner" не заполнена поля для ввода производительности горелки - кнопка отключена
			if (this.Sensor is BurnerSensor
				  &&
				  (doubleInputBurnerOutput.ValueObject == null
				  ||
				  doubleInputBurnerOutput.Value == 0))
			{
				wizardPageDigital.FinishButtonEnabled = eWizardButtonState.False;
				return;
			}
			wizardPageDigital.FinishButtonEnabled = eWizardButtonState.True;
		}

		/// <summary>
		/// The same one-way rule as the pulse-count key handler. Clearing the burner output
		/// disables Finish on the digital page.
		/// </summary>
		private void doubleInputBurnerOutput_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				if (doubleInputBurnerOutput.ValueObject == null
						||
						doubleInputBurnerOutput.Value == 0)
				{
					wizardPageDigital.FinishButtonEnabled = eWizardButtonState.False;
				}
			}
		}

		/// <summary>
		/// Copies the selected group into the sensor. The Dummy entry is written as null, meaning
		/// no group.
		/// </summary>
		private void comboBoxGroupsOfDigitalSensors_SelectedValueChanged(object sender, EventArgs e)
		{
			var digitalSensor = Sensor as DigitalSensor;
			if (digitalSensor == null
				||
				comboBoxGroupsOfDigitalSensors.SelectedItem == null)
			{
				return;
			}
			// SelectedItem is typed object, so == here compares references against the single
			// Dummy instance.
			if (comboBoxGroupsOfDigitalSensors.SelectedItem == DigitalSensorGroup.Dummy)
			{
				digitalSensor.DigitalSensorGroup = null;
			}
			else
			{
				digitalSensor.DigitalSensorGroup = (DigitalSensorGroup)comboBoxGroupsOfDigitalSensors.SelectedItem;
			}
		}

		/// <summary>
		/// Rebuilds the group list from the repository. Dummy comes first, then the groups ordered
		/// by name.
		/// </summary>
		private void ResetBindingForGroupsOfDigitalSensors()
		{
			var digitalSensor = Sensor as DigitalSensor;
			if (digitalSensor == null)
			{
				return;
			}
			// Detached while rebuilding. Assigning DataSource selects the first item, Dummy, and
			// with the handler attached that would set the sensor's group to null before the real
			// group is restored.
			comboBoxGroupsOfDigitalSensors.SelectedValueChanged -= comboBoxGroupsOfDigitalSensors_SelectedValueChanged;
			var list = new List<DigitalSensorGroup>
								 {
									 DigitalSensorGroup.Dummy,
								 };
			list.AddRange(
				_sensorGroupRepository.GetLocal()
										.OfType<DigitalSensorGroup>()
										.OrderBy(g => g.Name));
			comboBoxGroupsOfDigitalSensors.DataSource = list;
			// Reselects the sensor's current group, or Dummy when it has none. The handler is
			// attached again only after this line.
			comboBoxGroupsOfDigitalSensors.SelectedItem = digitalSensor.DigitalSensorGroup ?? DigitalSensorGroup.Dummy;
			comboBoxGroupsOfDigitalSensors.SelectedValueChanged += comboBoxGroupsOfDigitalSensors_SelectedValueChanged;
		}

		/// <summary>
		/// The group editor works on the same repository. The list is rebuilt however the dialog
		/// closes, so added or renamed groups show up.
		/// </summary>
		private void buttonDigitalSensorGroup_Click(object sender, EventArgs e)
		{
			using (var form = new FormSensorGroups<DigitalSensorGroup>(_sensorGroupRepository))
			{
				form.ShowDialog(this);
				this.ResetBindingForGroupsOfDigitalSensors();
			}
		}

		/// <summary>
		/// The analog counterpart of ResetBindingForGroupsOfDigitalSensors. It follows the same
		/// detach, fill, reselect and reattach order, for any sensor that provides analog values.
		/// </summary>
		private void ResetBindingForTemperatureSensorGroupsOfAnalogSensors()
		{
			if (!(Sensor is IProviderOfAnalogValues))
			{
				return;
			}
			comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedValueChanged -= comboBoxTemperatureSensorGroupsOfAnalogSensors_SelectedValueChanged;
			var list = new List<AnalogSensorGroup> { AnalogSensorGroup.Dummy };
			list.AddRange(_sensorGroupRepository.GetLocal()
												.OfType<AnalogSensorGroup>()
												.OrderBy(g => g.Name));
			comboBoxTemperatureSensorGroupsOfAnalogSensors.DataSource = list;
			comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedItem = Sensor.AnalogSensorGroup ?? AnalogSensorGroup.Dummy;
			comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedValueChanged += comboBoxTemperatureSensorGroupsOfAnalogSensors_SelectedValueChanged;
		}

		/// <summary>
		/// Dummy maps to null. Any other item is applied through an as-cast, so an item that is not
		/// an AnalogSensorGroup would also give null.
		/// </summary>
		private void comboBoxTemperatureSensorGroupsOfAnalogSensors_SelectedValueChanged(object sender, EventArgs e)
		{
			if (!(Sensor is IProviderOfAnalogValues) || comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedItem == null)
			{
				return;
			}
			if (comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedItem == AnalogSensorGroup.Dummy)
			{
				Sensor.AnalogSensorGroup = null;
			}
			else
			{
				Sensor.AnalogSensorGroup = comboBoxTemperatureSensorGroupsOfAnalogSensors.SelectedItem as AnalogSensorGroup;
			}
		}

		/// <summary>
		/// Opens the analog group editor. Afterwards only the temperature page's group combo is
		/// rebuilt.
		/// </summary>
		private void buttonGroupsOfAnalogSensors_Click(object sender, EventArgs e)
		{
			using (var form = new FormSensorGroups<AnalogSensorGroup>(_sensorGroupRepository))
			{
				form.ShowDialog(this);
				this.ResetBindingForTemperatureSensorGroupsOfAnalogSensors();
			}
		}
	}
}
