/*
 * Event handlers for the wizard pages that edit an analog sensor, a fuel volume sensor and a total
 * fuel volume sensor. Each handler casts the shared Sensor property to the type its page needs and
 * returns at once when the cast fails, so a handler raised on a page for another sensor kind
 * changes nothing. Control values are written into the sensor either directly or through data
 * bindings that the ignition-dependency check boxes add and remove. After any change that affects
 * required fields, the handlers call a validator directly, which recomputes whether the page's
 * Finish or Next button is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NLog;
using Dalrilin.Domain.Repository;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.Editors;

namespace Dalrilin.Sensors.UI {
    public partial class FormSensorWizard : Form {

        // обработка событий /////////////////////////////////////////////////////////////////////////////////////////

        #region events

        // аналоговый сенсор

        private void integerInputAnalogSensor_ValueObjectChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null)
                return;
            // An empty address always blocks Finish, whatever the ignition settings are.
            if (integerInputAnalogSensorAddress.ValueObject == null) {
                wizardPageAnalog.FinishButtonEnabled = eWizardButtonState.False;
                return;
            }
            // Finish is enabled when there is no ignition dependency, or when both delay inputs
            // hold values. For example, with DependsOf set, SkipToSwitchOff filled and
            // PassAfterSwitchingOn empty, the condition is false and Finish stays disabled.
            if (sensor.DependsOf == null
                || integerInputAnalogSensorSkipToSwitchOff.ValueObject != null
                && integerInputAnalogSensorPassAfterSwitchingOn.ValueObject != null) {
                wizardPageAnalog.FinishButtonEnabled = eWizardButtonState.True;
            }
            else {
                wizardPageAnalog.FinishButtonEnabled = eWizardButtonState.False;
            }
        }

        private void checkBoxAnalogSensorDependsOf_CheckedChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null)
                return;
            
            // связь с зажиганием
            if (checkBoxAnalogSensorDependsOf.Checked) {
                // With no item selected, DependsOf keeps its current value; the combo handler sets
                // it once the user picks a sensor.
                if (comboBoxAnalogSensorDependsOf.SelectedItem != null) {
                    sensor.DependsOf = (IDigitalSensor)comboBoxAnalogSensorDependsOf.SelectedItem;
                }
                // Bindings are added only when absent, because WinForms rejects a second binding
                // to the same control property when the box is toggled again.
                var binding = integerInputAnalogSensorSkipToSwitchOff.DataBindings["ValueObject"];
                if (binding == null) {
                    integerInputAnalogSensorSkipToSwitchOff.DataBindings.Add("ValueObject", sensor, "SkipToSwitchOff", true, DataSourceUpdateMode.OnPropertyChanged);
                }
                binding = integerInputAnalogSensorPassAfterSwitchingOn.DataBindings["ValueObject"];
                if (binding == null) {
                    integerInputAnalogSensorPassAfterSwitchingOn.DataBindings.Add("ValueObject", sensor, "PassAfterSwitchingOn", true, DataSourceUpdateMode.OnPropertyChanged);
                }
            } else {
                // The dependency and both delay values are cleared, and the bindings are removed
                // so the inputs no longer write into the sensor while the dependency is off.
                sensor.DependsOf = null;
                sensor.SkipToSwitchOff = null;
                var binding = integerInputAnalogSensorSkipToSwitchOff.DataBindings["ValueObject"];
                if (binding != null) {
                    integerInputAnalogSensorSkipToSwitchOff.DataBindings.Remove(binding);
                }
                sensor.PassAfterSwitchingOn = null;
                binding = integerInputAnalogSensorPassAfterSwitchingOn.DataBindings["ValueObject"];
                if (binding != null) {
                    integerInputAnalogSensorPassAfterSwitchingOn.DataBindings.Remove(binding);
                }
            }
            // The handler is called directly because toggling the box changes what the Finish
            // check requires without any input value changing.
            integerInputAnalogSensor_ValueObjectChanged(null, EventArgs.Empty);
        }

        private void comboBoxAnalogSensorDependsOf_SelectedValueChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null
                || comboBoxAnalogSensorDependsOf.SelectedItem == null)
                return;
            // A selection made while the box is unchecked is not stored; the CheckedChanged
            // handler reads SelectedItem when the box is later checked.
            if (checkBoxAnalogSensorDependsOf.Checked) {
                sensor.DependsOf = comboBoxAnalogSensorDependsOf.SelectedItem as IDigitalSensor;
                integerInputAnalogSensor_ValueObjectChanged(null, EventArgs.Empty);
            }
        }

        private void comboBoxAnalogSensorSmoothing_SelectedValueChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null
                || comboBoxAnalogSensorSmoothing.SelectedValue == null)
                return;
            // A smoothing value of 0 is stored as null on SamplingInterval, and any other value is
            // stored as is: 0 gives null, 10 gives 10.
            sensor.SamplingInterval = (int)comboBoxAnalogSensorSmoothing.SelectedValue == 0 ? null : (int?)comboBoxAnalogSensorSmoothing.SelectedValue;
        }

        /// <summary>
        /// Сбрасывает контролы для групп аналоговых датчиков
        /// </summary>
        private void ResetBindingForAnalogSensorGroupsOfAnalogSensors() {
            if (!(Sensor is IProviderOfAnalogValues)) {
                return;
            }
            // The handler is detached while the list is rebuilt, so that assigning DataSource and
            // SelectedItem does not write back into Sensor.AnalogSensorGroup.
            comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedValueChanged -= comboBoxAnalogSensorGroupsOfAnalogSensors_SelectedValueChanged;
            // Dummy is kept first in the list to stand for "no group"; the real groups follow,
            // sorted by name.
            var groups = new List<AnalogSensorGroup>{AnalogSensorGroup.Dummy};
            groups.AddRange(_sensorGroupRepository.GetLocal().OfType<AnalogSensorGroup>().OrderBy(g => g.Name));
            comboBoxAnalogSensorGroupsOfAnalogSensors.DataSource = groups;
            // A sensor without a group shows the Dummy entry rather than an empty selection.
            comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedItem = Sensor.AnalogSensorGroup ?? AnalogSensorGroup.Dummy;
            comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedValueChanged += comboBoxAnalogSensorGroupsOfAnalogSensors_SelectedValueChanged;
        }

        private void comboBoxAnalogSensorGroupsOfAnalogSensors_SelectedValueChanged(object sender, EventArgs e) {
            if (!(Sensor is IProviderOfAnalogValues)
                || comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedItem == null) {
                return;
            }
            // SelectedItem is typed as object, so this is a reference comparison with the single
            // Dummy instance; choosing it clears the sensor's group.
            if (comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedItem == AnalogSensorGroup.Dummy) {
                Sensor.AnalogSensorGroup = null;
                return;
            }
            Sensor.AnalogSensorGroup = comboBoxAnalogSensorGroupsOfAnalogSensors.SelectedItem as AnalogSensorGroup;
        }

        private void buttonAnalogSensorGroupsOfAnalogSensors_Click(object sender, EventArgs e) {
            using (var form = new FormSensorGroups<AnalogSensorGroup>(_sensorGroupRepository)) {
                // The dialog result is ignored and the list is rebuilt in every case, so a group
                // removed in the dialog drops out of the choices.
                form.ShowDialog(this);
                // При закрытии окна групп датчиков группы могут удалиться. Нужно обновить список.
                ResetBindingForAnalogSensorGroupsOfAnalogSensors();
            }
        }

        private void buttonCalibration_Click(object sender, EventArgs e) {
            var sensor = Sensor as IAnalogSensor;
            if (sensor == null)
                return;
            // The dialog works on a copy: points become key/value pairs of raw value and
            // calibrated value, and the sensor changes only when the user confirms.
            using (var form = new FormCalibration(textBoxSensorName.Text, _delimiter)) {
                form.Metrics = sensor.Metrics;
                form.Precision = sensor.Precision;
                form.Points = sensor.Calibration.Select(point => new KeyValuePair<double, double>(point.RawValue, point.Value)).ToList();
                if (form.ShowDialog(this) == DialogResult.OK) {
                    sensor.Metrics = form.Metrics;
                    sensor.Precision = form.Precision;
                    // On OK the old points are cleared and replaced by the dialog's list, so
                    // points deleted in the dialog are removed from the sensor. On cancel,
                    // metrics, precision and points stay as they were.
                    sensor.Calibration.Clear();
                    sensor.Calibration.AddRange(form.Points.Select(pair => new CalibrationPoint { RawValue = pair.Key, Value = pair.Value }));
                }
            }
        }

        // датчик расхода топлива

        private void comboBoxFuelVolumeSensorDataSource_SelectedValueChanged(object sender, EventArgs e) {
            var sensor = Sensor as FuelVolumeSensor;
            if (sensor == null
                || comboBoxFuelVolumeSensorDataSource.SelectedValue == null)
                return;

            // The existing binding is read before the switch so the address binding is added only
            // once, no matter how often the data source changes.
            var binding = integerInputFuelVolumeSensorAddress.DataBindings["ValueObject"];
            sensor.DataSource = (EFuelVolumeSensorDataSource)comboBoxFuelVolumeSensorDataSource.SelectedValue;
            switch (sensor.DataSource) {
                case EFuelVolumeSensorDataSource.DigitalInterface:
                    labelFuelVolumeSensorAddress.Text = "Номер датчика (считая с 0): <font color=\"#ED1C24\">*</font>";
                    // The address is emptied on every switch, so the user must enter a number that
                    // fits the newly chosen source.
                    integerInputFuelVolumeSensorAddress.ValueObject = null;
                    integerInputFuelVolumeSensorAddress.MaxValue = 2048;
                    if (binding == null) {
                        integerInputFuelVolumeSensorAddress.DataBindings.Add("ValueObject", Sensor, "Address", true, DataSourceUpdateMode.OnPropertyChanged);
                    }
                    integerInputFuelVolumeSensorAddress.Enabled = true;
                    // Default raw range and smoothing are applied only to new sensors; an edited
                    // sensor keeps its stored values.
                    if (_mode == Mode.New) {
                        sensor.MinValue = 1d;
                        sensor.MaxValue = 4095d;
                    }
                    groupBoxFuelVolumeSensorFilterSettings.Enabled = true;
                    // A digital interface source cannot depend on ignition. Unchecking a checked
                    // box raises its CheckedChanged handler, which clears the dependency and the
                    // delay values.
                    checkBoxFuelVolumeSensorDependsOf.Checked = false;
                    checkBoxFuelVolumeSensorDependsOf.Enabled = false;
                    if (_mode == Mode.New) {
                        comboBoxFuelVolumeSensorSmoothing.SelectedValue = 10;
                    }
                    comboBoxFuelVolumeSensorSmoothing.Enabled = true;
                    buttonFuelVolumeSensorCalibration.Enabled = true;
                    break;
                case EFuelVolumeSensorDataSource.Analog:
                    labelFuelVolumeSensorAddress.Text = "Номер аналогового входа (считая с 0): <font color=\"#ED1C24\">*</font>";
                    integerInputFuelVolumeSensorAddress.ValueObject = null;
                    integerInputFuelVolumeSensorAddress.MaxValue = 2048;
                    if (binding == null) {
                        integerInputFuelVolumeSensorAddress.DataBindings.Add("ValueObject", Sensor, "Address", true, DataSourceUpdateMode.OnPropertyChanged);
                    }
                    integerInputFuelVolumeSensorAddress.Enabled = true;
                    groupBoxFuelVolumeSensorFilterSettings.Enabled = true;
                    // The dependency option is offered only when there is at least one candidate
                    // sensor; this requires the combo's DataSource to be a List of SensorBase.
                    checkBoxFuelVolumeSensorDependsOf.Enabled = ((List<SensorBase>)comboBoxFuelVolumeSensorDependsOf.DataSource).Count > 0;
                    if (_mode == Mode.New) {
                        comboBoxFuelVolumeSensorSmoothing.SelectedValue = 10;
                    }
                    comboBoxFuelVolumeSensorSmoothing.Enabled = true;
                    buttonFuelVolumeSensorCalibration.Enabled = true;
                    break;
                default:
                    // Any data source value other than the two handled ones throws.
                    throw new ArgumentOutOfRangeException();
            }
            // Re-evaluates the Next button, because the address was just emptied.
            integerInputFuelVolumeSensor_ValueObjectChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors the analog page handler, but uses the fuel volume page controls and updates its
        /// Next button rather than a Finish button.
        /// </summary>
        private void checkBoxFuelVolumeSensorDependsOf_CheckedChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null)
                return;

            // связь с зажиганием
            if (checkBoxFuelVolumeSensorDependsOf.Checked) {
                if (comboBoxFuelVolumeSensorDependsOf.SelectedItem != null) {
                    sensor.DependsOf = (IDigitalSensor)comboBoxFuelVolumeSensorDependsOf.SelectedItem;
                }
                var binding = integerInputFuelVolumeSensorSkipToSwitchOff.DataBindings["ValueObject"];
                if (binding == null) {
                    integerInputFuelVolumeSensorSkipToSwitchOff.DataBindings.Add("ValueObject", sensor, "SkipToSwitchOff", true, DataSourceUpdateMode.OnPropertyChanged);
                }
                binding = integerInputFuelVolumeSensorPassAfterSwitchingOn.DataBindings["ValueObject"];
                if (binding == null) {
                    integerInputFuelVolumeSensorPassAfterSwitchingOn.DataBindings.Add("ValueObject", sensor, "PassAfterSwitchingOn", true, DataSourceUpdateMode.OnPropertyChanged);
                }
            } else {
                sensor.DependsOf = null;
                sensor.SkipToSwitchOff = null;
                var binding = integerInputFuelVolumeSensorSkipToSwitchOff.DataBindings["ValueObject"];
                if (binding != null) {
                    integerInputFuelVolumeSensorSkipToSwitchOff.DataBindings.Remove(binding);
                }
                sensor.PassAfterSwitchingOn = null;
                binding = integerInputFuelVolumeSensorPassAfterSwitchingOn.DataBindings["ValueObject"];
                if (binding != null) {
                    integerInputFuelVolumeSensorPassAfterSwitchingOn.DataBindings.Remove(binding);
                }
            }
            integerInputFuelVolumeSensor_ValueObjectChanged(null, EventArgs.Empty);
        }

        private void comboBoxFuelVolumeSensorDependsOf_SelectedValueChanged(object sender, EventArgs e) {
            var sensor = Sensor as AnalogSensor;
            if (sensor == null
                || comboBoxFuelVolumeSensorDependsOf.SelectedItem == null)
                return;
            // As on the analog page, a selection is stored only while the dependency box is
            // checked.
            if (checkBoxFuelVolumeSensorDependsOf.Checked) {
                sensor.DependsOf = (IDigitalSensor)comboBoxFuelVolumeSensorDependsOf.SelectedItem;
                integerInputFuelVolumeSensor_ValueObjectChanged(null, EventArgs.Empty);
            }
        }

        private void integerInputFuelVolumeSensor_ValueObjectChanged(object sender, EventArgs e) {
            var sensor = Sensor as FuelVolumeSensor;
            if (sensor == null)
                return;
            // On the fuel volume page these checks control Next rather than Finish; the rule is
            // the same as for the analog page, with the address required first.
            if (integerInputFuelVolumeSensorAddress.ValueObject == null) {
                wizardPageFuelVolume.NextButtonEnabled = eWizardButtonState.False;
                return;
            }
            if (sensor.DependsOf == null
                || integerInputFuelVolumeSensorSkipToSwitchOff.ValueObject != null
                && integerInputFuelVolumeSensorPassAfterSwitchingOn.ValueObject != null) {
                wizardPageFuelVolume.NextButtonEnabled = eWizardButtonState.True;
            }
            else {
                wizardPageFuelVolume.NextButtonEnabled = eWizardButtonState.False;
            }
        }

        private void comboBoxFuelVolumeSensorSmoothing_SelectedValueChanged(object sender, EventArgs e) {
            var sensor = Sensor as FuelVolumeSensor;
            if (sensor == null
                || comboBoxFuelVolumeSensorSmoothing.SelectedValue == null)
                return;
            // Same mapping as the analog page: 0 becomes null and any other value is stored as is.
            sensor.SamplingInterval = (int)comboBoxFuelVolumeSensorSmoothing.SelectedValue == 0 ? null : (int?)comboBoxFuelVolumeSensorSmoothing.SelectedValue;
        }

        // общий суммарный датчик расхода топлива

        private void checkedListBoxItemsOfTotalVolumeSensor_ItemCheck(object sender, ItemCheckEventArgs e) {
            var sensor = Sensor as TotalVolumeOfFuelSensor;
            if (sensor == null)
                return;
            // ItemCheck fires before the item's state changes, so the new state is read from
            // e.NewValue and not from the list. Items are expected to be FuelVolumeSensor
            // instances.
            var item = (FuelVolumeSensor)cListBoxItemsOfTotalVolumeSensor.Items[e.Index];
            switch (e.NewValue) {
                case CheckState.Unchecked:
                    sensor.Items.Remove(item);
                    break;
                case CheckState.Checked:
                    // The Contains check keeps a sensor from being added twice when the same item
                    // is checked again.
                    if (!sensor.Items.Contains(item))
                        sensor.Items.Add(item);
                    break;
                default:
                    // An indeterminate state is not handled and throws.
                    throw new ArgumentOutOfRangeException();
            }
            // Next is allowed only while at least one fuel volume sensor is included in the total.
            wizardPageItemsOfTotalVolumeSensor.NextButtonEnabled = sensor.Items.Count > 0 ? eWizardButtonState.True : eWizardButtonState.False;
        }

        #endregion events

    }
}
