/*
 * Shows the selected equipment's live status in a dockable panel: motion state, speed, altitude,
 * counters, address, assigned driver, a sensor grid and power, engine and satellite indicators.
 * SetEquipment records the selection and refreshes the labels at once, and pushes the id onto a
 * stack that the LoadSensors background thread polls to load that equipment's sensors from the
 * database. The loaded sensors are handed back to the UI thread, where event-bus messages then
 * update them in place. Event handlers may arrive on any thread, so each one re-posts itself with
 * BeginInvoke before touching controls. Reverse geocoding runs on a thread-pool delegate whose
 * callback fills in the address label. The context menu on the grid opens report wizards for the
 * selected sensor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.EventBus.Events;
using Dalrilin.Properties;
using Dalrilin.Reports;
using Dalrilin.Reports.UI;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Events;
using Dalrilin.UI.Converters;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;
using Autofac;
using IPoint = NetTopologySuite.Geometries.Point;
using Newtonsoft.Json.Linq;
using NLog;
using Dalrilin.Data.Database;
using Dalrilin.Extensions;


namespace Dalrilin.UI.MainView
{
    public partial class FormDashboard : DockContent
    {
        private readonly MainForm _formMain;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IDriverRepository _driverRepository;

        /// <summary>
        /// The currently selected equipment. It is written under _syncStack in SetEquipment and
        /// read without the lock by the UI refresh paths.
        /// </summary>
        private long? _equipmentId;
        /// <summary>
        /// The sensors shown in the grid. It is null until LoadSensors has delivered a list for the
        /// current equipment, and RefreshSensors ignores events while it is null.
        /// </summary>
        private BindingList<SensorBase> _sensors;
        /// <summary>
        /// Assigning this property moves the PropertyChanged subscription from the old sensor to
        /// the new one, so only the current sensor drives the power labels.
        /// </summary>
        private ExternalPowerSensor ExternalPowerSensor
        {
            get { return _externalPowerSensor; }
            set
            {
                if (_externalPowerSensor != null)
                {
                    _externalPowerSensor.PropertyChanged -= ExternalPowerSensor_PropertyChanged;
                }

                _externalPowerSensor = value;

                if (_externalPowerSensor != null)
                {
                    _externalPowerSensor.PropertyChanged += ExternalPowerSensor_PropertyChanged;
                }

                // Runs the handler once with an empty property name so the labels match the new
                // sensor immediately, including hiding them when the value is null.
                ExternalPowerSensor_PropertyChanged(ExternalPowerSensor, new PropertyChangedEventArgs(string.Empty));
            }
        }
        /// <summary>
        /// Works like ExternalPowerSensor: it swaps the PropertyChanged subscription and redraws
        /// the engine picture immediately.
        /// </summary>
        private EngineSensor EngineSensor
        {
            get { return _engineSensor; }
            set
            {
                if (_engineSensor != null)
                {
                    _engineSensor.PropertyChanged -= EngineSensor_PropertyChanged;
                }

                _engineSensor = value;

                if (_engineSensor != null)
                {
                    _engineSensor.PropertyChanged += EngineSensor_PropertyChanged;
                }

                EngineSensor_PropertyChanged(EngineSensor, new PropertyChangedEventArgs(string.Empty));
            }
        }

        /// <summary>
        /// Fixed separators keep voltages formatted as "14.5" whatever the current culture's
        /// decimal separator is.
        /// </summary>
        private readonly NumberFormatInfo _numberFormatInfo = new NumberFormatInfo                                         
                                                     {                                                         
                                                         NumberDecimalSeparator = ".",
                                                         NumberGroupSeparator = " "
                                                     };

        private ExternalPowerSensor _externalPowerSensor;
        private EngineSensor _engineSensor;
        private Thread _sensorsLoadThread;
        /// <summary>
        /// Up to this offline duration the state label shows a relative time. Beyond it, the label
        /// shows the absolute time of last access.
        /// </summary>
        private readonly TimeSpan _maxServerConnectionFaultTime = TimeSpan.FromHours(2);
        /// <summary>
        /// The same cut-off as above, applied to loss of navigation signal.
        /// </summary>
        private readonly TimeSpan _maxNavigationFaultTime = TimeSpan.FromHours(2);
        /// <summary>
        /// The bitmaps are loaded once from resources and shared by all instances, so indicator
        /// updates only swap references.
        /// </summary>
        private static Bitmap _batteryImage = Resources.battery;
        private static Bitmap _plugImage = Resources.plug;
        private static Bitmap _engineRunImage = Resources.engineRun;
        private static Bitmap _engineStopImage = Resources.engineStop;
        private static Bitmap _satteliteGoodImage = Resources.satteliteGood;
        private static Bitmap _satteliteFaultImage = Resources.satteliteFault;
        private static Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Pending equipment selections for the loader thread. Only the top (most recent) entry is
        /// ever loaded, and the rest are discarded.
        /// </summary>
        private readonly Stack<long?> _stack = new Stack<long?>();
        private readonly object _syncStack = new object();

        /// <summary>
        /// Loop flag for LoadSensors. FormClosing clears it to let the thread exit.
        /// </summary>
        private bool _run = true;

        public FormDashboard(MainForm formMain, IUiAggregateService uiAggregateService, IWizardPageAggregateService wizardPageAggregateService, IReportDispatcher reportDispatcher, IReportHandlerAggregateService reportHandlerAggregateService)
        {
            _formMain = formMain;
            _uiAggregateService = uiAggregateService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            _equipmentRepository = _uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _driverRepository = _uiAggregateService.DriverUnitOfWork.DriverRepository;

            // Controls must exist before the grid setting below, since InitializeComponent creates
            // them.
            InitializeComponent();

            // Keeps the grid to the two designer columns bound to Name and TextState instead of
            // one column per sensor property.
            dataGridViewSensors.AutoGenerateColumns = false;
        }

        private void FormDashboard_Load(object sender, EventArgs e)
        {
            var digitalSensorReportId = new Guid("933460BD-EA2D-406E-9C53-6F80C15C51D9");
            // The report looked up by this fixed Guid is stored in the menu item's Tag. If no
            // report matches, Tag stays null and contextMenuStrip_Opening keeps the item disabled.
            tSMenuItemDigitalSensor.Tag = _uiAggregateService.ReportsRepository.GetReports().FirstOrDefault(info => info.Guid == digitalSensorReportId);

            var fuelEventsReportId = new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B");
            tSMenuItemFuelVolumeSensor.Tag = _uiAggregateService.ReportsRepository.GetReports().FirstOrDefault(info => info.Guid == fuelEventsReportId);

            // Empties every label and hides the indicators until an equipment is selected.
            ClearView();

            // Started here rather than in the constructor because the loader posts results with
            // BeginInvoke, which needs the form's window handle.
            _sensorsLoadThread = new Thread(LoadSensors) { IsBackground = true };
            _sensorsLoadThread.Start();

            // The bus callbacks may run on non-UI threads. Each handler below checks
            // InvokeRequired and marshals itself.
            _uiAggregateService.EventAggregator.Subscribe<EquipmentDataUpdated>(RefreshEquipment);
            _uiAggregateService.EventAggregator.Subscribe<IEventData>(RefreshSensors);
            _uiAggregateService.EventAggregator.Subscribe<DriverDataUpdated>(RefreshAssignedDriver);
        }

        private void FormDashboard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the loader loop. Join then waits for the current iteration to finish, which is
            // either the 100 ms sleep or a database load in progress.
            _run = false;
            _sensorsLoadThread.Join();
        }

        /// <summary>
        /// This method touches controls directly, so it has to be called on the UI thread.
        /// </summary>
        public void SetEquipment(long? equipmentId)
        {
            lock (_syncStack)
            {
                // Reselecting the same equipment (including null twice) does nothing, so no reload
                // is queued.
                if (_equipmentId == equipmentId)
                {
                    return;
                }

                // Clearing _sensors makes RefreshSensors ignore events for the old equipment until
                // the loader delivers the new list.
                _sensors = null;
                _equipmentId = equipmentId;
                // Pushing onto the stack queues the selection. Fast successive selections collapse
                // to the last one because the loader pops the top and clears the rest.
                _stack.Push(equipmentId);
            }

            // Labels and the driver are refreshed immediately from the repository. The sensor grid
            // fills in later when LoadSensors finishes.
            UpdateEquipment();
            UpdateAssignedDriver();
        }

        private void ClearView()
        {
            labelStateValue.Text = string.Empty;
            labelSpeedValue.Text = string.Empty;
            labelAltitudeValue.Text = string.Empty;
            labelMileageValue.Text = string.Empty;
            labelEngineHoursValue.Text = string.Empty;
            labelAddressValue.Text = string.Empty;

            labelDriver.Visible = false;
            labelDriverValue.Visible = false;
            labelDriverValue.Text = string.Empty;

            dataGridViewSensors.DataSource = null;
            dataGridViewSensors.Enabled = false;

            tableLayoutPanelPowerSupply.Visible = false;
            tableLayoutPanelEngine.Visible = false;
            tableLayoutPanelNavigationReceiver.Visible = false;
        }

        private void RefreshEquipment(EquipmentDataUpdated updated)
        {
            // Events are dropped when nothing is selected or the form is gone. The check is
            // repeated each time the method is re-posted to the UI thread.
            if (IsDisposed || !_equipmentId.HasValue)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<EquipmentDataUpdated>(RefreshEquipment), updated);
                return;
            }

            UpdateEquipment();
        }

        /// <summary>
        /// Rebuilds every status label from the equipment's stored data. It falls back to ClearView
        /// when there is no selection or the repository returns no equipment.
        /// </summary>
        private void UpdateEquipment()
        {
            if (_equipmentId.HasValue)
            {
                var equipment = _equipmentRepository.GetById(_equipmentId.Value);
                if (equipment != null)
                {
                    var data = equipment.Data;

                    JToken value;
                    equipment.Properties.TryGetValue("measurement_system", out value);
                    // A missing "measurement_system" property, or one whose value is null, counts
                    // as Metric.
                    var measurementSystem = value?.ToObject<MeasurementSystem>() ?? MeasurementSystem.Metric;

                    // Nautical equipment hides the address, mileage, engine hours and the whole
                    // bottom indicator row. Metric shows them again, so switching equipment
                    // restores them.
                    if (measurementSystem == MeasurementSystem.Nautical)
                    {
                        labelAddress.Visible = false;
                        labelAddressValue.Visible = false;
                        labelMileage.Visible = false;
                        labelMileageValue.Visible = false;
                        labelEngineHours.Visible = false;
                        labelEngineHoursValue.Visible = false;

                        tableLayoutPanelDashboard.Visible = false;
                    }
                    else
                    {
                        labelAddress.Visible = true;
                        labelAddressValue.Visible = true;
                        labelMileage.Visible = true;
                        labelMileageValue.Visible = true;
                        labelEngineHours.Visible = true;
                        labelEngineHoursValue.Visible = true;

                        tableLayoutPanelDashboard.Visible = true;
                    }

                    // Without a position, the view shows the orange "no position data" state,
                    // disables the grid and hides the indicators, then returns before any
                    // geocoding.
                    if (data?.Position == null)
                    {
                        labelStateValue.Text = "Нет данных о местоположении";
                        labelStateValue.ForeColor = Color.DarkOrange;
                        labelSpeedValue.Text = string.Empty;
                        labelAltitudeValue.Text = string.Empty;
                        labelMileageValue.Text = string.Empty;
                        labelEngineHoursValue.Text = string.Empty;
                        labelAddressValue.Text = string.Empty;

                        dataGridViewSensors.DataSource = null;
                        dataGridViewSensors.Enabled = false;

                        tableLayoutPanelPowerSupply.Visible = false;
                        tableLayoutPanelEngine.Visible = false;
                        tableLayoutPanelNavigationReceiver.Visible = false;

                        return;
                    }

                    var getAddressDelegate = new Func<IPoint, string>(GetAddress);
                    // Reverse geocoding runs on a thread-pool thread so the lookup does not block
                    // the UI. The delegate itself is passed as state so the callback can call
                    // EndInvoke on it.
                    getAddressDelegate.BeginInvoke(data.Position, GetAddressCallback, getAddressDelegate);

                    if (measurementSystem == MeasurementSystem.Nautical)
                    {
                        // Converts km/h to knots, e.g. 18.52 / 1.852 = "10.0 kn". The knots text
                        // keeps its current colour because only the metric branch sets ForeColor.
                        labelSpeedValue.Text = string.Format("{0:F1} kn", data.Speed / 1.852);
                    }
                    else
                    {
                        labelSpeedValue.Text = string.Format("{0:F0} км/ч", data.Speed);
                        labelSpeedValue.ForeColor = GetSpeedColor(data.Speed);
                    }

                    // Altitude comes from the Z coordinate of the position, rounded to whole
                    // metres.
                    labelAltitudeValue.Text = string.Format("{0:F0} м", data.Position.Z);
                    labelMileageValue.Text = string.Format("{0:F1} км", data.Mileage);
                    labelEngineHoursValue.Text = string.Format("{0:F1} ч", data.EngineHours);

                    // _sensors may still be null here if the loader has not finished. In that case
                    // LoadSensors binds the list later, because the grid is now enabled.
                    dataGridViewSensors.DataSource = _sensors;
                    dataGridViewSensors.Enabled = true;

                    tableLayoutPanelPowerSupply.Visible = true;
                    tableLayoutPanelEngine.Visible = true;

                    // Being offline takes priority. The stationary, moving and signal-lost states
                    // are only evaluated when the device is online.
                    if (data.IsOffline())
                    {
                        var duration = data.GetOfflineDuration().Value;

                        // Example: 30 minutes offline is under the two-hour limit, so the label
                        // reads "Нет связи" plus the converted duration. Three hours offline shows
                        // the AccessTime instead.
                        labelStateValue.Text = duration > _maxServerConnectionFaultTime ? string.Format("Нет связи с {0:g}", data.AccessTime.Value) : "Нет связи " + ValueSmartConverter.Convert(duration);
                        labelStateValue.ForeColor = Color.Red;
                    }
                    else
                    {
                        if (data.IsStationary())
                        {
                            var duration = data.GetStopDuration() ?? TimeSpan.Zero;

                            // Stops longer than 12 hours show the position time. Shorter stops
                            // show the stop duration, and a missing duration counts as zero.
                            labelStateValue.Text = duration > TimeSpan.FromHours(12) ? string.Format("Стоянка с {0:g}", data.PositionTime) : "Стоянка " + ValueSmartConverter.Convert(duration);
                            labelStateValue.ForeColor = Color.Blue;
                        }
                        else
                        {
                            labelStateValue.Text = "Движение";
                            labelStateValue.ForeColor = Color.Green;
                        }

                        // Loss of signal overrides the stationary or moving text set just above,
                        // and turns the label orange.
                        if (data.IsSignalLost())
                        {
                            var duration = data.GetSignalLostDuration().Value;

                            labelStateValue.Text = duration > _maxNavigationFaultTime ? string.Format("Нет навигации с {0:g}", data.LastPositionTime) : "Нет навигации " + ValueSmartConverter.Convert(duration);
                            labelStateValue.ForeColor = Color.DarkOrange;
                        }
                    }

                    // This check is separate from the state label, so the satellite indicator is
                    // also updated when the device is offline.
                    if (data.IsSignalLost())
                    {
                        var duration = data.GetSignalLostDuration();
                        var satTooltipText = string.Format("Нет навигации с {0:g}", data.LastPositionTime);
                        pictureBoxNavigationReceiver.Image = _satteliteFaultImage;
                        toolTip.SetToolTip(pictureBoxNavigationReceiver, satTooltipText);
                        toolTip.SetToolTip(labelNavigationReceiver, satTooltipText);
                        // The duration is cut to whole seconds before display, e.g. 125.7 s
                        // becomes "00:02:05".
                        labelNavigationReceiver.Text = TimeSpan.FromSeconds(Math.Truncate(duration.Value.TotalSeconds)).ToString();
                        labelNavigationReceiver.ForeColor = Color.Red;
                    }
                    else
                    {
                        pictureBoxNavigationReceiver.Image = _satteliteGoodImage;
                        toolTip.SetToolTip(pictureBoxNavigationReceiver, string.Empty);
                        toolTip.SetToolTip(labelNavigationReceiver, string.Empty);
                        // With a signal, the indicator shows the satellite count in green and
                        // clears the tooltips.
                        labelNavigationReceiver.Text = $"{data.SatCount}";
                        labelNavigationReceiver.ForeColor = Color.Green;
                    }

                    tableLayoutPanelNavigationReceiver.Visible = true;

                    return;
                }
            }

            ClearView();
        }

        private void RefreshAssignedDriver(DriverDataUpdated updated)
        {
            if (IsDisposed || !_equipmentId.HasValue)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<DriverDataUpdated>(RefreshAssignedDriver), updated);
                return;
            }

            UpdateAssignedDriver();
        }

        /// <summary>
        /// Shows the driver's name when one is assigned. Otherwise, or with no selection, it hides
        /// both driver labels and empties the name.
        /// </summary>
        private void UpdateAssignedDriver()
        {
            if (_equipmentId.HasValue)
            {
                var equipmentId = _equipmentId.Value;
                var driver = _driverRepository.GetAssignedDriver(equipmentId);
                if (driver != null)
                {
                    labelDriverValue.Text = driver.FullName;

                    labelDriver.Visible = true;
                    labelDriverValue.Visible = true;

                    return;
                }

                labelDriver.Visible = false;
                labelDriverValue.Visible = false;
                labelDriverValue.Text = string.Empty;

                return;
            }

            labelDriver.Visible = false;
            labelDriverValue.Visible = false;
            labelDriverValue.Text = string.Empty;
        }

        /// <summary>
        /// Background loop that serves the selection stack. When the stack is empty it sleeps 100
        /// ms, and it never touches controls except through BeginInvoke.
        /// </summary>
        private void LoadSensors()
        {
            while (_run)
            {
                long? equipmentId = null;
                var hit = false;
                lock (_syncStack)
                {
                    if (_stack.Count > 0)
                    {
                        // Takes only the newest selection and drops older ones, which are already
                        // stale.
                        equipmentId = _stack.Pop();
                        _stack.Clear();
                        hit = true;
                    }
                }

                if (hit)
                {
                    // A null selection clears the sensors on the UI thread. The property setters
                    // hide the power and engine indicators.
                    if (equipmentId == null)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            _sensors = null;
                            ExternalPowerSensor = null;
                            EngineSensor = null;
                        }));
                        continue;
                    }

                    // Each load gets its own unit of work, disposed at the end of the iteration,
                    // instead of reusing a context shared with the UI thread.
                    using (var unitOfWork = new SensorUnitOfWork(_uiAggregateService.DbContextFactory.GetContext(false)))
                    {
                        var sensorGroupRepository = unitOfWork.SensorGroupRepository;
                        var sensorRepository = unitOfWork.SensorRepository;
                        var calibrationPointRepository = unitOfWork.CalibrationPointRepository;

                        List<SensorBase> sensors = null;
                        try
                        {
                            var stopWatch = Stopwatch.StartNew();

                            var groups = sensorGroupRepository.Query(groupOfSensors => true).ToList();

                            sensors = sensorRepository.Query(sensor => sensor.ObjectId == equipmentId).ToList();

                            var points = calibrationPointRepository.Query(point => point.Sensor.ObjectId == equipmentId).ToList();

                            foreach (var sensor in sensors.OfType<TotalVolumeOfFuelSensor>())
                            {
                                sensorRepository.LoadCollection(sensor, s => (ICollection<object>)((TotalVolumeOfFuelSensor)s).Items);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        lock (_syncStack)
                        {
                            // If a newer selection arrived during the load, this result is thrown
                            // away. The continue disposes the unit of work and loops to pick up
                            // the new id.
                            if (_stack.Count > 0)
                            {
                                continue;
                            }
                        }

                        BeginInvoke(new Action(() =>
                        {
                            // Only sensors flagged for both object info and visibility are shown.
                            // They are sorted by analog group name, then type, then name, into a
                            // list the grid can re-sort.
                            _sensors = sensors == null
                                ? null
                                : (from s in sensors
                                   where s.ViewInObjectInfo && s.Visible
                                   orderby s.AnalogSensorGroup?.Name, s.Type, s.Name
                                   select s).ToSortableBindingList();

                            // The power and engine indicators are picked from the full unfiltered
                            // list, so they work even for sensors hidden from the grid.
                            ExternalPowerSensor = sensors?.OfType<ExternalPowerSensor>().FirstOrDefault();
                            EngineSensor = sensors?.OfType<EngineSensor>().FirstOrDefault();

                            // The grid is enabled only when the equipment has a position, so
                            // equipment without one keeps an empty grid.
                            if (dataGridViewSensors.Enabled)
                            {
                                dataGridViewSensors.DataSource = _sensors;
                            }
                        }));
                    }

                    continue;
                }

                Thread.Sleep(100);
            }
        }

        private void RefreshSensors(IEventData eventData)
        {
            // This check runs before marshaling, so events for other equipment, or arriving before
            // sensors are loaded, are dropped on the caller's thread.
            if ((eventData.EquipmentId != _equipmentId) || (_sensors == null))
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<IEventData>(RefreshSensors), eventData);
                return;
            }

            try
            {
                // Each sensor updates itself from the event data. Its PropertyChanged
                // notifications then refresh the indicators and the bound grid cells.
                ExternalPowerSensor?.Update(eventData);
                EngineSensor?.Update(eventData);

                foreach (var sensor in _sensors)
                {
                    sensor.Update(eventData);
                }
            }
            catch (Exception)
            {
            }
        }

        private void ExternalPowerSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ExternalPowerSensor != null)
            {
                if (ExternalPowerSensor.PowerSupplyVoltage.HasValue)
                {
                    // The stored voltage is in thousandths of a volt, e.g. 14500 becomes 14.5 and
                    // is shown as "14.5 В". The format left-pads the number to width 4.
                    var value = ExternalPowerSensor.PowerSupplyVoltage.Value / 1000.0;
                    labelSupplyVoltage.Text = string.Format(_numberFormatInfo, "{0,-4:F1} В", value);

                    string tooltipText;

                    // Above 10 V the equipment is treated as externally powered (plug icon,
                    // green). Otherwise it is treated as running on battery (orange). Both labels
                    // take the colour of this supply reading.
                    if (value > 10)
                    {
                        pictureBoxPowerSupply.Image = _plugImage;
                        labelSupplyVoltage.ForeColor = Color.Green;
                        labelBatteryVoltage.ForeColor = Color.Green;
                        tooltipText = "Работа от внешнего источника питания";
                    }
                    else
                    {
                        pictureBoxPowerSupply.Image = _batteryImage;
                        labelSupplyVoltage.ForeColor = Color.DarkOrange;
                        labelBatteryVoltage.ForeColor = Color.DarkOrange;
                        tooltipText = "Работа от внутреннего источника питания";
                    }

                    toolTip.SetToolTip(pictureBoxPowerSupply, tooltipText);

                    pictureBoxPowerSupply.Visible = true;
                }
                else
                {
                    // Without a supply reading the label shows "н/д" and the icon is hidden, while
                    // the labels keep their previous colour.
                    labelSupplyVoltage.Text = "н/д";
                    pictureBoxPowerSupply.Visible = false;
                }

                if (ExternalPowerSensor.BatteryVoltage.HasValue)
                {
                    var value = ExternalPowerSensor.BatteryVoltage.Value / 1000.0;
                    // Same conversion from thousandths of a volt, with the number left-padded to
                    // width 3.
                    labelBatteryVoltage.Text = string.Format(_numberFormatInfo, "{0,-3:F1} В", value);
                }
                else
                {
                    labelBatteryVoltage.Text = "н/д";
                }

                labelSupplyVoltage.Visible = true;
                labelBatteryVoltage.Visible = true;
            }
            else
            {
                labelSupplyVoltage.Visible = false;
                labelBatteryVoltage.Visible = false;
                pictureBoxPowerSupply.Visible = false;
            }
        }

        /// <summary>
        /// The engine picture shows run or stop depending on State. It is hidden when there is no
        /// sensor or no known state.
        /// </summary>
        private void EngineSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EngineSensor != null)
            {
                if (EngineSensor.State.HasValue)
                {
                    pictureBoxEngine.Image = EngineSensor.State.Value ? _engineRunImage : _engineStopImage;
                    pictureBoxEngine.Visible = true;
                }
                else
                {
                    pictureBoxEngine.Visible = false;
                }
            }
            else
            {
                pictureBoxEngine.Visible = false;
            }
        }

        private string GetAddress(IPoint point)
        {
            // Runs on a thread-pool thread through the delegate started in UpdateEquipment.
            return _uiAggregateService.Geocoder.ReverseGeocoding(point);
        }

        private void GetAddressCallback(IAsyncResult asyncResult)
        {
            try
            {
                var func = (Func<IPoint, string>)asyncResult.AsyncState;
                // EndInvoke returns the address or rethrows the geocoder's exception. An exception
                // is swallowed below, leaving the label unchanged.
                var address = func.EndInvoke(asyncResult);

                // The label is changed on the UI thread. An empty or null address is shown as
                // "---".
                BeginInvoke(
                    (Action)(() =>
                             labelAddressValue.Text = string.IsNullOrEmpty(address) ? "---" : address));
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closes the async wait handle whether or not the lookup succeeded.
                asyncResult.AsyncWaitHandle.Close();
            }
        }

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu only opens for exactly one selected row bound to a digital or analog
            // sensor. Any other row or selection cancels it.
            if (dataGridViewSensors.SelectedRows.Count == 1)
            {
                var obj = dataGridViewSensors.SelectedRows[0].DataBoundItem;
                if (obj is IDigitalSensor)
                {
                    // The digital report item depends on the report found in Load, so its Tag must
                    // be non-null.
                    tSMenuItemDigitalSensor.Enabled = tSMenuItemDigitalSensor.Tag != null;
                    tSMenuItemAnalogSensor.Enabled = false;
                    tSMenuItemFuelVolumeSensor.Enabled = false;
                }
                else if (obj is IProviderOfAnalogValues)
                {
                    tSMenuItemDigitalSensor.Enabled = false;
                    tSMenuItemAnalogSensor.Enabled = true;
                    // Fuel volume sensors are analog providers, so they get both the analog report
                    // and, if its report was found, the fuel report.
                    tSMenuItemFuelVolumeSensor.Enabled = (obj is IFuelVolumeSensor) && tSMenuItemFuelVolumeSensor.Tag != null;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void tSMenuItemAnalogSensor_Click(object sender, EventArgs e)
        {
            if (dataGridViewSensors.SelectedRows.Count != 1)
            {
                return;
            }

            var sensor = dataGridViewSensors.SelectedRows[0].DataBoundItem as IProviderOfAnalogValues;
            if (sensor == null)
            {
                return;
            }

            // The analog report wizard is modal and is given the sensor directly. It is disposed
            // when closed.
            using (var formWizard = new ReportWizardForm(_formMain, _uiAggregateService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, sensor))
            {
                formWizard.ShowDialog(this);
            }
        }

        /// <summary>
        /// Shared by the digital and fuel menu items. The report type comes from the clicked item's
        /// Tag set in Load.
        /// </summary>
        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            if (dataGridViewSensors.SelectedRows.Count != 1)
            {
                return;
            }

            var sensor = dataGridViewSensors.SelectedRows[0].DataBoundItem as ISensor;
            if (sensor == null)
            {
                return;
            }

            // A missing ReportInfo yields a null type, which is passed on to the wizard as is.
            var reportInfoType = (((ToolStripMenuItem)sender).Tag as ReportInfo)?.GetType();

            using (var wizard = new FormReportWizard(_wizardPageAggregateService, reportInfoType, new List<long> { sensor.SensorId }, ItemType.Sensor))
            {
                if (wizard.ShowDialog(this) != DialogResult.OK || wizard.ReportParameters == null)
                {
                    return;
                }

                // The counter on the main form goes up before the report runs, and the finally
                // block decrements it on every outcome.
                _formMain.NumberOfQueries++;

                try
                {
                    // Resuming on the UI thread is needed because the preview form is created and
                    // shown right after.
                    var reportData = await GetReportData(wizard.ReportParameters).ConfigureAwait(true);

                    if (reportData != null)
                    {
                        var renderer = new ReportRenderer();
                        var report = renderer.Render(reportData);

                        var formReport = new FormShipReportPreview(_formMain, _uiAggregateService, _reportDispatcher, _reportHandlerAggregateService);
                        formReport.SetReport(report);

                        // The preview opens in the main form's dock panel and is not disposed
                        // here, since it stays open on its own.
                        formReport.Show(_formMain.DockPanel);
                    }
                }
                catch (Exception exception)
                {
                    _logger.Warn(exception, "Ошибка при формировании отчета");
                    MessageBox.Show(@"Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов ""Орион Трекер"".", @"Выполнение отчета", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    _formMain.NumberOfQueries--;
                }
            }
        }

        private async Task<IReportData> GetReportData(ParametersBase parameters)
        {
            IReportData reportData;

            // Runs the dispatcher on a separate task so report generation does not block the UI
            // thread.
            reportData = await Task.Factory.StartNew(() => _reportDispatcher.Dispatch(parameters)).ConfigureAwait(true);

            return reportData;
        }

        /// <summary>
        /// Both counter links open the counter editor. It is skipped when nothing is selected or
        /// the user lacks counter-edit rights.
        /// </summary>
        private void counter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!_equipmentId.HasValue)
            {
                return;
            }

            if (!_uiAggregateService.ACL.EquipmentACL.CountersEdit)
            {
                return;
            }

            var equipment = _equipmentRepository.GetById(_equipmentId.Value);
            using (var form = new FormCounter())
            {
                form.Mileage = equipment.Data?.Mileage;
                form.EngineHours = equipment.Data?.EngineHours;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Counters are saved only when both mileage and engine hours have a value
                    // after OK.
                    if (form.Mileage != null && form.EngineHours != null)
                    {
                        _equipmentRepository.SetCounters(equipment, form.Mileage.Value, form.EngineHours.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the speed label colour: up to 5 is blue, over 5 to 60 green, over 60 to 90 orange,
        /// above 90 red. For example 75 is orange. A null speed makes every lifted comparison
        /// false, so it also comes out red.
        /// </summary>
        private static Color GetSpeedColor(float? speed)
        {
            Color color;

            if (speed <= 5)
            {
                color = Color.Blue;
            }
            else if ((speed > 5) && (speed <= 60))
            {
                color = Color.Green;
            }
            else if ((speed > 60) && (speed <= 90))
            {
                color = Color.DarkOrange;
            }
            else
            {
                color = Color.Red;
            }

            return color;
        }
    }
}
