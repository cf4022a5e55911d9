/*
 * Drives the sensor wizard's page flow by rewriting the target page in the page-changing event
 * instead of following the wizard's fixed page order. Going forward from the common-data page
 * creates the sensor object for the chosen type if none exists yet. It binds that sensor's name,
 * comment and visibility, then sets up the page for that sensor type and routes to it. Each type
 * page is set up only once, guarded by a per-page flag, so repeated Back and Next visits never add
 * the same bindings twice. Fuel volume and total volume sensors go on to a shared filling and
 * draining page, and Back routes are mirrored. Finish and Cancel only set the dialog result,
 * except that a new external power sensor is created at Finish.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.GIS;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Controls;

namespace Dalrilin.Sensors.UI
{
    public partial class FormSensorWizard : Form
    {
        #region Enums that are related to the form.

        /// <summary>
        /// Wizard mode; New has the same underlying value as Add, so a comparison against Mode.New
        /// also matches Add, and the Finish handler's check covers both names.
        /// </summary>
        public enum Mode
        {
            Add,
            Edit,
            New = Add
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs before every page switch and overrides e.NewPage, so the visible route depends on
        /// the chosen sensor type rather than on the order pages sit in the wizard.
        /// </summary>
        private void wizardSensor_WizardPageChanging(object sender, WizardCancelPageChangeEventArgs e)
        {
            switch (e.PageChangeSource)
            {
                case eWizardPageChangeSource.BackButton:
                {
                    // Back from any type-specific settings page jumps straight to the common-data
                    // page, skipping the other type pages that sit between them in the page list.
                    if (e.OldPage == wizardPageFuelConsumption || e.OldPage == wizardPageDigital || 
                        e.OldPage == wizardPageAnalog || e.OldPage == wizardPageFuelVolume ||
                        e.OldPage == wizardPageItemsOfTotalVolumeSensor || e.OldPage == wizardPageTemperatureSensor)
                    {
                        e.NewPage = wizardPageSensorCommonData;
                    }
                    else if (e.OldPage == wizardPageSignsOfChargingAndDischargingOfFuel)
                    {
                        // The filling and draining page is reached only from the fuel volume or
                        // total volume pages, so any other sensor type here is treated as out of
                        // range and throws.
                        var sensorType = Sensor.Type;
                        switch (sensorType)
                        {
                            case ESensorType.FuelVolume:
                            {
                                e.NewPage = wizardPageFuelVolume;
                                break;
                            }
                            case ESensorType.TotalVolumeOfFuel:
                            {
                                e.NewPage = wizardPageItemsOfTotalVolumeSensor;
                                break;
                            }
                            default: throw new ArgumentOutOfRangeException();
                        }
                    }
                    break;
                }
                case eWizardPageChangeSource.NextButton:
                {
                    if (e.OldPage == wizardPageSensorCommonData)
                    {
                        // The type is locked once the user leaves the first page, because the
                        // sensor object below gets a fixed concrete class and every type page
                        // casts Sensor to that class.
                        comboBoxSensorType.Enabled = false;

                        // A sensor is built only when none exists yet; on a second pass, or when
                        // Sensor was already set, the existing object is kept and its name,
                        // comment and visibility bindings are not added again, which WinForms
                        // would reject as a duplicate binding on the same property.
                        if (Sensor == null)
                        {
                            // Each new sensor takes the owning object id and the text already
                            // typed, so the bindings added next start from the user's current
                            // input rather than blank values.
                            switch (SensorType)
                            {
                                case ESensorType.FuelVolume:
                                {
                                    Sensor = new FuelVolumeSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.TotalVolumeOfFuel:
                                {
                                    Sensor = new TotalVolumeOfFuelSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.FuelConsumption:
                                {
                                    Sensor = new FuelConsumptionSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.Engine:
                                {
                                    Sensor = new EngineSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.Analog:
                                {
                                    Sensor = new AnalogSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.Digital:
                                {
                                    Sensor = new DigitalSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.Temperature:
                                {
                                    Sensor = new TemperatureSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                case ESensorType.Burner:
                                {
                                    Sensor = new BurnerSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
                                    break;
                                }
                                default: throw new ArgumentOutOfRangeException();
                            }

                            // OnPropertyChanged pushes every edit straight into the sensor, so the
                            // object is always current and no explicit save step is needed before
                            // Finish.
                            textBoxSensorName.DataBindings.Add("Text", Sensor, "Name", false, DataSourceUpdateMode.OnPropertyChanged);
                            textBoxXSensorDescription.DataBindings.Add("Text", Sensor, "Comment", false, DataSourceUpdateMode.OnPropertyChanged);

                            // Only sensor types that can appear in object info get an editable
                            // visibility flag; for the rest the box is disabled and Visible is
                            // forced to false.
                            if (Sensor.ViewInObjectInfo)
                            {
                                // The sensor is given the checkbox value before binding, because a
                                // new binding first copies the source value into the control and
                                // would otherwise overwrite the user's choice.
                                Sensor.Visible = checkBoxSensorVisible.Checked;
                                checkBoxSensorVisible.DataBindings.Add("Checked", Sensor, "Visible", false, DataSourceUpdateMode.OnPropertyChanged);
                            }
                            else
                            {
                                checkBoxSensorVisible.Enabled = false;
                                checkBoxSensorVisible.Checked = false;
                                Sensor.Visible = false;
                            }
                        }

                        // The branch follows SensorType while the body casts Sensor, so both must
                        // name the same concrete class, otherwise the cast throws
                        // InvalidCastException.
                        switch (SensorType)
                        {
                            case ESensorType.FuelVolume:
                            {
                                // The init flag makes this setup run once per wizard, so going
                                // Back and Next again keeps the earlier bindings instead of adding
                                // duplicates.
                                if (!_wizardPageFuelVolumeInit)
                                {
                                    var fuelVolumeSensor = (FuelVolumeSensor)Sensor;
                                    comboBoxFuelVolumeSensorDataSource.SelectedValue = fuelVolumeSensor.DataSource;
                                    // The change handler is called by hand with a null sender so
                                    // that whatever it updates for the loaded data source runs at
                                    // once, whether or not setting SelectedValue raised the event.
                                    comboBoxFuelVolumeSensorDataSource_SelectedValueChanged(null, EventArgs.Empty);
                                    doubleInputFuelVolumeSensorMinValue.DataBindings.Add("ValueObject", fuelVolumeSensor, "MinValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    doubleInputFuelVolumeSensorMaxValue.DataBindings.Add("ValueObject", fuelVolumeSensor, "MaxValue", true, DataSourceUpdateMode.OnPropertyChanged);

                                    // A linked sensor both selects the combo item and ticks the
                                    // checkbox; without one the box is cleared and the combo
                                    // selection is left as it was.
                                    if (fuelVolumeSensor.DependsOf != null)
                                    {
                                        comboBoxFuelVolumeSensorDependsOf.SelectedItem = fuelVolumeSensor.DependsOf;
                                        checkBoxFuelVolumeSensorDependsOf.Checked = true;
                                    }
                                    else
                                    {
                                        checkBoxFuelVolumeSensorDependsOf.Checked = false;
                                    }

                                    // A null sampling interval is shown as the 0 entry in the
                                    // smoothing list.
                                    comboBoxFuelVolumeSensorSmoothing.SelectedValue = fuelVolumeSensor.SamplingInterval ?? 0;

                                    // These filling and draining controls belong to the shared
                                    // follow-up page and are also bound in the total volume
                                    // branch; since the type is locked, only one of the two
                                    // branches ever binds them.
                                    numericUpDownMinFuelUpValue.DataBindings.Add("Value", fuelVolumeSensor, "MinFuelUpValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelUpRate.DataBindings.Add("Value", fuelVolumeSensor, "MinFuelUpRate", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelDrainValue.DataBindings.Add("Value", fuelVolumeSensor, "MinFuelDrainValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelDrainRate.DataBindings.Add("Value", fuelVolumeSensor, "MinFuelDrainRate", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinimumStayTimeout.DataBindings.Add("Value", fuelVolumeSensor, "UIMinimumStayTimeout", true, DataSourceUpdateMode.OnPropertyChanged);
                                    checkBoxDetectFuelFillingOnlyWhileStopped.DataBindings.Add("Checked", fuelVolumeSensor, "DetectFuelFillingOnlyWhileStopped", true, DataSourceUpdateMode.OnPropertyChanged);
                                    checkBoxDetectFuelTheftInMotion.DataBindings.Add("Checked", fuelVolumeSensor, "DetectFuelTheftInMotion", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownSeparateTheftsTimeout.DataBindings.Add("Value", fuelVolumeSensor, "UISeparateTheftsTimeout", true, DataSourceUpdateMode.OnPropertyChanged);

                                    _wizardPageFuelVolumeInit = true;
                                }

                                e.NewPage = wizardPageFuelVolume;
                                break;
                            }
                            case ESensorType.TotalVolumeOfFuel:
                            {
                                if (!_wizardPageItemsOfTotalVolumeSensorInit)
                                {
                                    var totalVolumeOfFuelSensor = (TotalVolumeOfFuelSensor)Sensor;

                                    // Every fuel volume sensor in the repository's local set is
                                    // listed by name, ticked when it is already one of this total
                                    // sensor's items.
                                    foreach (var fuelVolumeSensor in _sensorRepository.GetLocal().OfType<FuelVolumeSensor>().OrderBy(s => s.Name))
                                    {
                                        cListBoxItemsOfTotalVolumeSensor.Items.Add(fuelVolumeSensor, totalVolumeOfFuelSensor.Items.Contains(fuelVolumeSensor));
                                    }

                                    // Next starts disabled when the total sensor has no items yet,
                                    // which keeps an empty sensor from reaching the filling page.
                                    wizardPageItemsOfTotalVolumeSensor.NextButtonEnabled = totalVolumeOfFuelSensor.Items.Count > 0 ? eWizardButtonState.True : eWizardButtonState.False;
                                    // The item-check handler is attached here, inside the one-time
                                    // block, so it is subscribed only once however often the page
                                    // is revisited.
                                    cListBoxItemsOfTotalVolumeSensor.ItemCheck += checkedListBoxItemsOfTotalVolumeSensor_ItemCheck;

                                    numericUpDownMinFuelUpValue.DataBindings.Add("Value", totalVolumeOfFuelSensor, "MinFuelUpValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelUpRate.DataBindings.Add("Value", totalVolumeOfFuelSensor, "MinFuelUpRate", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelDrainValue.DataBindings.Add("Value", totalVolumeOfFuelSensor, "MinFuelDrainValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinFuelDrainRate.DataBindings.Add("Value", totalVolumeOfFuelSensor, "MinFuelDrainRate", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownMinimumStayTimeout.DataBindings.Add("Value", totalVolumeOfFuelSensor, "UIMinimumStayTimeout", true, DataSourceUpdateMode.OnPropertyChanged);
                                    checkBoxDetectFuelFillingOnlyWhileStopped.DataBindings.Add("Checked", totalVolumeOfFuelSensor, "DetectFuelFillingOnlyWhileStopped", true, DataSourceUpdateMode.OnPropertyChanged);
                                    checkBoxDetectFuelTheftInMotion.DataBindings.Add("Checked", totalVolumeOfFuelSensor, "DetectFuelTheftInMotion", true, DataSourceUpdateMode.OnPropertyChanged);
                                    numericUpDownSeparateTheftsTimeout.DataBindings.Add("Value", totalVolumeOfFuelSensor, "UISeparateTheftsTimeout", true, DataSourceUpdateMode.OnPropertyChanged);

                                    _wizardPageItemsOfTotalVolumeSensorInit = true;
                                }

                                e.NewPage = wizardPageItemsOfTotalVolumeSensor;
                                break;
                            }
                            case ESensorType.FuelConsumption:
                            {
                                if (!_wizardPageFuelConsumptionInit)
                                {
                                    var fuelConsumptionSensor = (FuelConsumptionSensor)Sensor;
                                    comboBoxFuelConsumptionSensorDataSource.SelectedValue = fuelConsumptionSensor.DataSource;
                                    // As with fuel volume, the data source handler is run directly
                                    // after the stored value is selected, so dependent controls
                                    // match the loaded sensor.
                                    comboBoxFuelConsumptionSensorDataSource_SelectedValueChanged(null, EventArgs.Empty);
                                    doubleInputFuelConsumptionSensorNumberOfPulsesPerLiter.DataBindings.Add("Value", fuelConsumptionSensor, "NumberOfPulsesPerLiter", true, DataSourceUpdateMode.OnPropertyChanged);
                                    integerInputFuelConsumptionSensorChannel.DataBindings.Add("ValueObject", fuelConsumptionSensor, "Channel", true, DataSourceUpdateMode.OnPropertyChanged);

                                    _wizardPageFuelConsumptionInit = true;
                                }

                                e.NewPage = wizardPageFuelConsumption;
                                break;
                            }
                            case ESensorType.Analog:
                            {
                                if (!_wizardPageAnalogInit)
                                {
                                    var analogSensor = (AnalogSensor)Sensor;
                                    integerInputAnalogSensorAddress.DataBindings.Add("ValueObject", analogSensor, "Address", true, DataSourceUpdateMode.OnPropertyChanged);
                                    doubleInputAnalogSensorMinValue.DataBindings.Add("ValueObject", analogSensor, "MinValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    doubleInputAnalogSensorMaxValue.DataBindings.Add("ValueObject", analogSensor, "MaxValue", true, DataSourceUpdateMode.OnPropertyChanged);
                                    if (analogSensor.DependsOf != null)
                                    {
                                        comboBoxAnalogSensorDependsOf.SelectedItem = analogSensor.DependsOf;
                                        checkBoxAnalogSensorDependsOf.Checked = true;
                                    }
                                    else
                                    {
                                        checkBoxAnalogSensorDependsOf.Checked = false;
                                    }

                                    comboBoxAnalogSensorSmoothing.SelectedValue = analogSensor.SamplingInterval ?? 0;

                                    // The analog group binding is set up through its own reset
                                    // method, after the address, range and dependency values are
                                    // loaded.
                                    ResetBindingForAnalogSensorGroupsOfAnalogSensors();

                                    _wizardPageAnalogInit = true;
                                }

                                e.NewPage = wizardPageAnalog;
                                break;
                            }
                            // Engine, digital and burner sensors share one page and one init flag;
                            // the type lock means the control layout chosen below stays valid for
                            // every later visit.
                            case ESensorType.Engine:
                            case ESensorType.Digital:
                            case ESensorType.Burner:
                            {
                                if (!_wizardPageDigitalInit)
                                {
                                    // Engine sensors use only the channel, so state names, burner
                                    // output and the digital group controls are hidden.
                                    if (SensorType == ESensorType.Engine)
                                    {
                                        wizardPageDigital.PageDescription = "Настройки датчика работы двигателя";
                                        labelXNameOfTheInactiveState.Visible = false;
                                        textBoxNameOfTheActiveState.Visible = false;
                                        labelXNameOfTheActiveState.Visible = false;
                                        textBoxNameOfTheInactiveState.Visible = false;
                                        labelXBurnerOutput.Visible = false;
                                        doubleInputBurnerOutput.Visible = false;
                                        labelBurnerOutputUnitOfMeasurement.Visible = false;
                                        labelXGroupsOfDigitalSensors.Visible = false;
                                        comboBoxGroupsOfDigitalSensors.Visible = false;
                                        buttonGroupsOfDigitalSensors.Visible = false;
                                    }
                                    else
                                    {
                                        // Burner sensors also show and bind the output field;
                                        // Sensor is a BurnerSensor here, so the Output property
                                        // exists on the bound object.
                                        if (SensorType == ESensorType.Burner)
                                        {
                                            wizardPageDigital.PageDescription = "Настройки датчика работы горелки";
                                            labelXBurnerOutput.Visible = true;
                                            doubleInputBurnerOutput.Visible = true;
                                            labelBurnerOutputUnitOfMeasurement.Visible = true;
                                            doubleInputBurnerOutput.DataBindings.Add("Value", Sensor, "Output", true, DataSourceUpdateMode.OnPropertyChanged);
                                        }
                                        else
                                        {
                                            wizardPageDigital.PageDescription = "Настройки цифрового датчика";
                                            labelXBurnerOutput.Visible = false;
                                            doubleInputBurnerOutput.Visible = false;
                                            labelBurnerOutputUnitOfMeasurement.Visible = false;
                                        }

                                        // Digital and burner sensors both name their active and
                                        // inactive states and choose a digital sensor group.
                                        textBoxNameOfTheActiveState.DataBindings.Add("Text", Sensor, "NameOfTheActiveState", true, DataSourceUpdateMode.OnPropertyChanged);
                                        textBoxNameOfTheInactiveState.DataBindings.Add("Text", Sensor, "NameOfTheInactiveState", true, DataSourceUpdateMode.OnPropertyChanged);
                                        labelXNameOfTheActiveState.Visible = true;
                                        textBoxNameOfTheActiveState.Visible = true;
                                        labelXNameOfTheInactiveState.Visible = true;
                                        textBoxNameOfTheInactiveState.Visible = true;
                                        labelXGroupsOfDigitalSensors.Visible = true;
                                        comboBoxGroupsOfDigitalSensors.Visible = true;
                                        buttonGroupsOfDigitalSensors.Visible = true;
                                        
                                        ResetBindingForGroupsOfDigitalSensors();
                                    }

                                    // Every sensor on this page binds Channel, whichever of the
                                    // three types it is.
                                    integerInputDigitalSensorChannel.DataBindings.Add("ValueObject", Sensor, "Channel", true, DataSourceUpdateMode.OnPropertyChanged);

                                    _wizardPageDigitalInit = true;
                                }

                                e.NewPage = wizardPageDigital;
                                break;
                            }
                            case ESensorType.Temperature:
                            {
                                if (!_wizardPageTemperatureInit)
                                {
                                    // Temperature sensors bind their sensor number here, then
                                    // refresh their analog group binding.
                                    nUpDownNumberOfTemperatureSensor.DataBindings.Add("Value", Sensor, "NumberOfTheSensor", true, DataSourceUpdateMode.OnPropertyChanged);

                                    ResetBindingForTemperatureSensorGroupsOfAnalogSensors();

                                    _wizardPageTemperatureInit = true;
                                }

                                e.NewPage = wizardPageTemperatureSensor;
                                break;
                            }
                            default: throw new ArgumentOutOfRangeException();
                        }
                    }
                    else if (e.OldPage == wizardPageFuelVolume || e.OldPage == wizardPageItemsOfTotalVolumeSensor)
                    {
                        // A total volume sensor has no units of its own, so units and precision
                        // come from its first item; First() throws on an empty list, which the
                        // disabled Next button guards against when the list starts empty.
                        var fuelVolumeSensor = Sensor as FuelVolumeSensor;
                        if (fuelVolumeSensor == null)
                            fuelVolumeSensor = ((TotalVolumeOfFuelSensor)Sensor).Items.First();

                        // Blank or whitespace units leave all four unit labels empty; for units
                        // "L", the amount labels read "L" and the rate labels get a per-hour
                        // suffix after it.
                        var metrics = ((IAnalogSensor)fuelVolumeSensor).Metrics;
                        lbMinFuelUpValueMetrics.Text = !string.IsNullOrWhiteSpace(metrics) ? metrics : string.Empty;
                        lbUMinFuelUpRateMetrics.Text = !string.IsNullOrWhiteSpace(metrics) ? metrics + "/ч" : string.Empty;
                        lbMinFuelDrainValueMetrics.Text = !string.IsNullOrWhiteSpace(metrics) ? metrics : string.Empty;
                        lbMinFuelDrainRateMetrics.Text = !string.IsNullOrWhiteSpace(metrics) ? metrics + "/ч" : string.Empty;
                        // The source sensor's Precision becomes the decimal places on all four
                        // threshold inputs, so a precision of 2 lets them show values such as
                        // 1.25.
                        numericUpDownMinFuelUpValue.DecimalPlaces = fuelVolumeSensor.Precision; 
                        numericUpDownMinFuelUpRate.DecimalPlaces = fuelVolumeSensor.Precision;
                        numericUpDownMinFuelDrainValue.DecimalPlaces = fuelVolumeSensor.Precision;
                        numericUpDownMinFuelDrainRate.DecimalPlaces = fuelVolumeSensor.Precision;

                        e.NewPage = wizardPageSignsOfChargingAndDischargingOfFuel;
                    }
                    break;
                }
                // Page changes made from code pass through unchanged, while any page-change source
                // not listed here throws.
                case eWizardPageChangeSource.Code:
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// External power sensors have no settings page, so unlike the other types they are created
        /// only here, and only in New mode, which Add also matches; in Edit the existing Sensor is
        /// kept.
        /// </summary>
        private void wizardSensor_FinishButtonClick(object sender, CancelEventArgs e)
        {
            if (_mode == Mode.New && SensorType == ESensorType.ExternalPower)
            {
                Sensor = new ExternalPowerSensor { ObjectId = _equipmentId, Name = textBoxSensorName.Text, Comment = textBoxXSensorDescription.Text };
            }

            // The caller reads DialogResult and Sensor after the dialog closes; this handler does
            // no other validation.
            DialogResult = DialogResult.OK;
        }

        private void wizardSensor_CancelButtonClick(object sender, CancelEventArgs e)
        {
            // Cancel only sets the result; a sensor created during navigation is left as it is for
            // the caller to ignore.
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Disposes the designer-created components container, when it exists, before the base form
        /// is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
