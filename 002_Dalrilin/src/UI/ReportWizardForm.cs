/*
 * Collects the parameters of one deprecated report, builds it and opens its preview. Load adds the
 * pages for the report type and keeps each page and settings control in a field. On Finish,
 * CreateReport reads those fields for the same type, so the two switches must agree, since a field
 * Load left null is dereferenced there. The finish handler builds the report object on the UI
 * thread, runs GetReport on a worker task and docks the result in a FormShipReportPreview of the
 * main form. WizardPageDrivers and WizardPageSettings are pages of this form alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Controls;
using Dalrilin.Reports;
using Dalrilin.Reports.Deprecated;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.Sensors;
using Dalrilin.UI.Controls;
using Dalrilin.UI.MainView;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Report;

namespace Dalrilin.UI
{
    /// <summary>
    /// The wizard of the deprecated reports (EReportType): collects the parameters on its pages,
    /// builds the report on Finish and shows it in a preview document of the main form.
    /// </summary>
    public class ReportWizardForm : Form
    {
        #region Fields

        private static readonly NLog.Logger _logger = NLog.LogManager.GetLogger("DALRILIN");

        private readonly MainForm _formMain;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;

        /// <summary>
        /// Chooses both the pages added in Load and the report class built in CreateReport.
        /// </summary>
        private readonly EReportType _reportType;
        /// <summary>
        /// Set only by the analog-sensor constructor and read only for that report type.
        /// </summary>
        private readonly IProviderOfAnalogValues _sensor;
        /// <summary>
        /// Ids of objects to preselect; when this is null or empty, nothing is checked and the
        /// objects page is shown first.
        /// </summary>
        private readonly List<long> _ids;

        /// <summary>
        /// Every page given to AddPage, in the order the wizard shows them.
        /// </summary>
        private readonly List<WizardPageControlBase> _pageControls = new List<WizardPageControlBase>();

        /// <summary>
        /// Each page field stays null unless Load's case for the report type creates it;
        /// CreateReport reads only the ones its own case needs.
        /// </summary>
        private WizardPageEquipments _pageEquipments;
        private WizardPageDrivers _pageDrivers;
        private WizardPagePeriod _pagePeriod;
        private WizardPageRides _pageRides;
        private WizardPageShifts _pageShifts;
        private WizardPageFilter _pageFilter;
        private WizardPageSettings _pageSettings;

        /// <summary>
        /// These controls live on the settings page and, like the page fields, exist only for the
        /// report types that add them.
        /// </summary>
        private ComboBox _comboBoxIntervalDataGrouping;
        private NumericUpDown _numericMinDurationOfParking;
        private CheckBox _checkBoxMap;
        private CheckBox _checkBoxLowerLimit;
        private NumericUpDown _numericLowerLimit;
        private CheckBox _checkBoxUpperLimit;
        private NumericUpDown _numericUpperLimit;
        private CheckBox _checkBoxShowParkings;
        private CheckedListBox _listGroupsOfSensors;
        private CheckBox _checkBoxStopTime;
        private NumericUpDown _numericStopTime;

        #endregion

        #region Constructors

        /// <summary>
        /// ids may be null; given ids are checked on the objects page and the wizard opens past it.
        /// </summary>
        public ReportWizardForm(MainForm formMain, IUiAggregateService uiAggregateService, IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher, IReportHandlerAggregateService reportHandlerAggregateService, EReportType reportType, List<long> ids = null)
        {
            _formMain = formMain;
            _uiAggregateService = uiAggregateService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            _reportType = reportType;
            _ids = ids;

            // Pages are not built here but in Load, once the form is about to be shown.
            InitializeComponent();
        }

        /// <summary>
        /// The report on the extreme values of one analog sensor.
        /// </summary>
        public ReportWizardForm(MainForm formMain, IUiAggregateService uiAggregateService, IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher, IReportHandlerAggregateService reportHandlerAggregateService, IProviderOfAnalogValues sensor)
            : this(formMain, uiAggregateService, wizardPageAggregateService, reportDispatcher, reportHandlerAggregateService, EReportType.AnalogSensor)
        {
            // Assigned after the chained constructor returns. Load, which puts the sensor name in
            // the title, runs only when the form is shown, so it sees this value.
            _sensor = sensor;
        }

        #endregion

        #region Event handlers

        private void ReportWizardForm_Load(object sender, EventArgs e)
        {
            // In each case, the order of the Add calls is the order of the pages in the wizard.
            switch (_reportType)
            {
                case EReportType.ReportOnTheHistoryOfDisplacement:
                    Text = "Отчет об истории перемещений";
                    AddEquipmentsPage();
                    AddPeriodPage();
                    _pageSettings = AddSettingsPage();
                    // Items are IntervalDataGrouping values shown by their Name. AddComboBox
                    // selects the first, 5 minutes, and CreateReport casts SelectedItem back to
                    // read its Interval.
                    _comboBoxIntervalDataGrouping = _pageSettings.AddComboBox("Интервал группировки данных", new[]
                    {
                        new IntervalDataGrouping { Name = "5 минут", Interval = TimeSpan.FromMinutes(5) },
                        new IntervalDataGrouping { Name = "15 минут", Interval = TimeSpan.FromMinutes(15) },
                        new IntervalDataGrouping { Name = "30 минут", Interval = TimeSpan.FromMinutes(30) },
                        new IntervalDataGrouping { Name = "1 час", Interval = TimeSpan.FromHours(1) },
                        new IntervalDataGrouping { Name = "2 часа", Interval = TimeSpan.FromHours(2) },
                        new IntervalDataGrouping { Name = "4 часа", Interval = TimeSpan.FromHours(4) }
                    });
                    // Default 5 minutes with no decimals, so the range is 0 to 1000000.
                    _numericMinDurationOfParking = _pageSettings.AddNumber("Мин. продолжительность стоянки, мин", 5, 0);
                    _checkBoxMap = _pageSettings.AddCheckBox("Карта перемещений", true);
                    break;

                case EReportType.AnalogSensor:
                    Text = $"Отчёт об экстремальных значениях аналогового датчика - {_sensor?.Name}";
                    AddPeriodPage();
                    _pageSettings = AddSettingsPage();
                    _checkBoxLowerLimit = _pageSettings.AddCheckBox("Нижний предел", true);
                    // Two decimal places make AddNumber's range -1000000 to 1000000, so negative
                    // limits can be entered.
                    _numericLowerLimit = _pageSettings.AddNumber("Значение нижнего предела", 0, 2);
                    _checkBoxUpperLimit = _pageSettings.AddCheckBox("Верхний предел", true);
                    _numericUpperLimit = _pageSettings.AddNumber("Значение верхнего предела", 100, 2);
                    // Both boxes start checked, so both numbers start enabled; the handlers keep
                    // each number in step with its box.
                    _checkBoxLowerLimit.CheckedChanged += (s, a) => _numericLowerLimit.Enabled = _checkBoxLowerLimit.Checked;
                    _checkBoxUpperLimit.CheckedChanged += (s, a) => _numericUpperLimit.Enabled = _checkBoxUpperLimit.Checked;
                    break;

                case EReportType.DriverLabour:
                    Text = "Учет труда водителей";
                    // This case adds no objects page, so _pageEquipments stays null and the skip
                    // below never applies.
                    _pageDrivers = new WizardPageDrivers(_wizardPageAggregateService);
                    AddPage(_pageDrivers);
                    AddPeriodPage();
                    break;

                case EReportType.SummaryFuelReport:
                    Text = "Сводный отчёт по топливу";
                    AddEquipmentsPage();
                    AddPeriodPage();
                    _pageSettings = AddSettingsPage();
                    _checkBoxShowParkings = _pageSettings.AddCheckBox("Показывать стоянки", true);
                    _numericMinDurationOfParking = _pageSettings.AddNumber("Мин. продолжительность стоянки, мин", 5, 0);
                    // Reads the sensor groups from the database on the UI thread while the form
                    // loads.
                    _listGroupsOfSensors = _pageSettings.AddCheckedList("Группы цифровых датчиков", GetDigitalSensorGroups());
                    break;

                case EReportType.NumberOfTrips:
                    Text = "Сводка о количестве поездок";
                    AddEquipmentsPage();
                    _pageRides = new WizardPageRides(_wizardPageAggregateService);
                    AddPage(_pageRides);
                    _pageShifts = new WizardPageShifts(_wizardPageAggregateService);
                    AddPage(_pageShifts);
                    // The filter page shows duration and mileage bounds but not the name mask;
                    // CreateReport reads its four bounds.
                    _pageFilter = new WizardPageFilter(_wizardPageAggregateService) { NameMaskVisible = false, DurationVisible = true, MileageVisible = true };
                    AddPage(_pageFilter);
                    AddPeriodPage();
                    _pageSettings = AddSettingsPage();
                    _checkBoxStopTime = _pageSettings.AddCheckBox("Учитывать стоянку в геозоне назначения", false);
                    _numericStopTime = _pageSettings.AddNumber("Мин. время стоянки в геозоне назначения, мин", 5, 0);
                    // Starts disabled to match the unchecked box; CreateReport ignores the number
                    // while the box stays unchecked.
                    _numericStopTime.Enabled = false;
                    _checkBoxStopTime.CheckedChanged += (s, a) => _numericStopTime.Enabled = _checkBoxStopTime.Checked;
                    break;

                default:
                    throw new NotImplementedException();
            }

            // Preselected objects are checked already, so the objects page is skipped.
            if (_pageEquipments != null && _ids?.Count > 0)
            {
                // Every case that adds the objects page adds it first, so one NavigateNext lands
                // on the second page.
                reportWizard.NavigateNext();
            }
        }

        /// <summary>
        /// The report is built on a worker thread while the dialog stays open; the preview is shown
        /// in the main form and the dialog closes when the report is ready.
        /// </summary>
        private async void reportWizard_FinishButtonClick(object sender, CancelEventArgs e)
        {
            // Only the movement history report has the map check box; for the others ?. yields
            // null and no map control is made.
            var mapControl = _checkBoxMap?.Checked == true ? CreateMapControl() : null;
            // CreateReport reads the controls here, on the UI thread; the worker task gets only
            // the built report and the connection string.
            ReportBase report = CreateReport(mapControl);
            report.Name = Text;

            var connectionString = _reportHandlerAggregateService.ConnectionStringProvider.ConnectionString;

            StiReport stiReport = null;
            reportWizard.Enabled = false;
            UseWaitCursor = true;
            // The main form's counter rises before the query and falls in finally, so a failed
            // build still brings it back.
            _formMain.NumberOfQueries++;
            try
            {
                // GetReport runs on a thread-pool thread. ConfigureAwait(true) resumes on the UI
                // thread, where finally, the message box and the preview touch the controls.
                stiReport = await Task<StiReport>.Factory.StartNew(() => report.GetReport(connectionString)).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Ошибка при формировании отчета");
                MessageBox.Show("Не удалось выполнить запрос. Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Навигатор\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                _formMain.NumberOfQueries--;
                UseWaitCursor = false;
                reportWizard.Enabled = true;
                // The map control is disposed only after GetReport has finished with it, whether
                // the build succeeded or failed.
                mapControl?.Control.Dispose();
            }

            // After a failure the dialog stays open with the values entered, so Finish can be
            // pressed again.
            if (stiReport == null)
            {
                return;
            }

            var reportPreview = new FormShipReportPreview(_formMain, _uiAggregateService, _reportDispatcher, _reportHandlerAggregateService);
            reportPreview.SetReport(stiReport);
            // The preview is docked into the main form's DockPanel rather than owned by this
            // dialog. Setting DialogResult below closes the dialog when it was shown with
            // ShowDialog.
            reportPreview.Show(_formMain.DockPanel);

            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Builds the report object for _reportType from the fields Load created for the same type.
        /// </summary>
        private ReportBase CreateReport(IMapControl mapControl)
        {
            // The period page always fills From and Till.
            var from = _pagePeriod.From.Value;
            // From and Till are nullable; .Value throws InvalidOperationException if either is
            // null.
            var till = _pagePeriod.Till.Value;

            switch (_reportType)
            {
                case EReportType.ReportOnTheHistoryOfDisplacement:
                    // This report takes int ids, so the page's long ids are narrowed; the fuel and
                    // trips reports take the long list as it is.
                    return new ReportOnTheHistoryOfDisplacement(_reportHandlerAggregateService,
                        _pageEquipments.EquipmentIDs.Select(id => (int)id).ToList(), from, till,
                        ((IntervalDataGrouping)_comboBoxIntervalDataGrouping.SelectedItem).Interval,
                        TimeSpan.FromMinutes((double)_numericMinDurationOfParking.Value),
                        mapControl);

                case EReportType.AnalogSensor:
                    // One sensor in a list; an unchecked limit is passed as null whatever its
                    // number shows.
                    return new ReportOnAnalogSensor(_reportHandlerAggregateService, new List<int> { _sensor.SensorId }, from, till,
                        _checkBoxLowerLimit.Checked ? _numericLowerLimit.Value : (decimal?)null,
                        _checkBoxUpperLimit.Checked ? _numericUpperLimit.Value : (decimal?)null);

                case EReportType.DriverLabour:
                    return new LabourOfADriverReport(_reportHandlerAggregateService, _pageDrivers.DriverIDs.Select(id => (int)id).ToList(), from, till);

                case EReportType.SummaryFuelReport:
                    // CheckedItems are cast to SensorGroup, so the fixed engine group counts like
                    // the stored ones when checked.
                    return new SummaryFuelReport(_reportHandlerAggregateService, new ConsolidatedFuelParameters
                    {
                        IdsOfVehicles = _pageEquipments.EquipmentIDs.ToList(),
                        IdsOfGroupsSensors = _listGroupsOfSensors.CheckedItems.Cast<SensorGroup>().Select(g => g.GroupId).ToList(),
                        ShowParkings = _checkBoxShowParkings.Checked,
                        MinimumParkingDuration = TimeSpan.FromMinutes((double)_numericMinDurationOfParking.Value),
                        BeginTime = from,
                        EndTime = till
                    });

                case EReportType.NumberOfTrips:
                    // A shift goes into the list only when both its start and end are set, and
                    // then it is the single shift numbered 1. Otherwise the report gets an empty
                    // list.
                    var shifts = new List<Shift>();
                    if (_pageShifts.StartShift.HasValue && _pageShifts.EndShift.HasValue)
                    {
                        shifts.Add(new Shift(1, _pageShifts.StartShift.Value, _pageShifts.EndShift.Value, _pageShifts.ShiftName));
                    }
                    // The stop time is null unless its box is checked; checked with 5, it becomes
                    // a 5-minute TimeSpan.
                    return new NumberOfTrips(_reportHandlerAggregateService, new NumberOfTripsParameters
                    {
                        UnitIDs = _pageEquipments.EquipmentIDs.ToList(),
                        From = from,
                        Till = till,
                        DeparturePointIDs = _pageRides.StartingPoints.ToList(),
                        ArrivalPointIDs = _pageRides.TerminalPoints.ToList(),
                        DisableCircleRides = _pageRides.DisableCircleRides,
                        StopTimeInTheDestinationGeofence = _checkBoxStopTime.Checked ? TimeSpan.FromMinutes((double)_numericStopTime.Value) : (TimeSpan?)null,
                        Shifts = shifts,
                        MinDuration = _pageFilter.MinDuration,
                        MaxDuration = _pageFilter.MaxDuration,
                        MinMileage = _pageFilter.MinMileage,
                        MaxMileage = _pageFilter.MaxMileage
                    });

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The track snapshots are drawn on a map control of their own: the report resizes it and
        /// adds its layers, which must not touch the maps the user sees. Its handle is created here,
        /// on the UI thread, because the report invokes it from the worker threads.
        /// </summary>
        private IMapControl CreateMapControl()
        {
            // Only the first control the manager creates is used. With none, null goes to the
            // report, which then has no map control.
            var mapControl = MapControlManager.CreateMapControls().FirstOrDefault();
            if (mapControl == null)
            {
                return null;
            }

            mapControl.Proxy = MapControlManager.Proxy;
            _ = mapControl.Control.Handle;
            return mapControl;
        }

        /// <summary>
        /// The engine group is a fixed group that is not stored with the others.
        /// </summary>
        private object[] GetDigitalSensorGroups()
        {
            // The engine group comes first, then the stored digital groups. ToList runs the query
            // before OrderBy, so they are sorted by name in memory.
            var groups = new List<SensorGroup> { DigitalSensorGroup.Engine };
            // The context is disposed once the list is read, before the groups reach the list box.
            using (var context = _wizardPageAggregateService.DbContextFactory.GetContext(false))
            {
                groups.AddRange(context.GroupsOfSensors.OfType<DigitalSensorGroup>().ToList().OrderBy(g => g.Name));
            }

            return groups.Cast<object>().ToArray();
        }

        private void AddEquipmentsPage()
        {
            _pageEquipments = new WizardPageEquipments(_wizardPageAggregateService) { InteriorPage = true, PageTitle = "Выберите объекты" };
            // Preselected ids are added before the page joins the wizard; a null _ids leaves the
            // page with none.
            _ids?.ForEach(id => _pageEquipments.EquipmentIDs.Add(id));
            AddPage(_pageEquipments);
        }

        private void AddPeriodPage()
        {
            // Each case calls this once, and CreateReport reads From and Till from the page kept
            // here.
            _pagePeriod = new WizardPagePeriod(_wizardPageAggregateService);
            AddPage(_pagePeriod);
        }

        private WizardPageSettings AddSettingsPage()
        {
            var page = new WizardPageSettings(_wizardPageAggregateService);
            AddPage(page);
            return page;
        }

        /// <summary>
        /// Records the page, wraps its control in a WizardPageM and appends it to the wizard's
        /// pages, with layout suspended during the add.
        /// </summary>
        private void AddPage(WizardPageControlBase pageControl)
        {
            _pageControls.Add(pageControl);

            pageControl.Dock = DockStyle.Fill;
            WizardPageM page = new WizardPageM(pageControl);

            reportWizard.SuspendLayout();
            reportWizard.WizardPages.Add(page);
            reportWizard.ResumeLayout();
        }

        /// <summary>
        /// Finish is always visible and is the form's accept button, so Enter runs the finish
        /// handler from any page. The Load handler attached at the end builds the pages.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportWizard = new Stimulsoft.Controls.Win.DotNetBar.Wizard();
            this.SuspendLayout();
            // 
            // reportWizard
            // 
            this.reportWizard.BackButtonText = "< Назад";
            this.reportWizard.BackColor = System.Drawing.SystemColors.Control;
            this.reportWizard.CancelButtonText = "Отмена";
            this.reportWizard.Cursor = System.Windows.Forms.Cursors.Default;
            this.reportWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportWizard.FinishButtonAlwaysVisible = true;
            this.reportWizard.FinishButtonTabIndex = 3;
            this.reportWizard.FinishButtonText = "Выполнить";
            this.reportWizard.FooterStyle.BackColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BackColorGradientAngle = 90;
            this.reportWizard.FooterStyle.BorderBottomWidth = 1;
            this.reportWizard.FooterStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BorderLeftWidth = 1;
            this.reportWizard.FooterStyle.BorderRightWidth = 1;
            this.reportWizard.FooterStyle.BorderTop = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
            this.reportWizard.FooterStyle.BorderTopColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BorderTopWidth = 1;
            this.reportWizard.FooterStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.reportWizard.FooterStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
            this.reportWizard.FooterStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedText;
            this.reportWizard.ForeColor = System.Drawing.SystemColors.ControlText;
            this.reportWizard.FormAcceptButton = Stimulsoft.Controls.Win.DotNetBar.eWizardFormAcceptButton.Finish;
            this.reportWizard.HeaderCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.reportWizard.HeaderDescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.reportWizard.HeaderDescriptionIndent = 16;
            this.reportWizard.HeaderDescriptionVisible = false;
            this.reportWizard.HeaderHeight = 35;
            this.reportWizard.HeaderImageVisible = false;
            this.reportWizard.HeaderStyle.BackColor = System.Drawing.SystemColors.ControlLight;
            this.reportWizard.HeaderStyle.BackColorGradientAngle = 90;
            this.reportWizard.HeaderStyle.BorderBottom = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
            this.reportWizard.HeaderStyle.BorderBottomWidth = 1;
            this.reportWizard.HeaderStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.reportWizard.HeaderStyle.BorderLeftWidth = 1;
            this.reportWizard.HeaderStyle.BorderRightWidth = 1;
            this.reportWizard.HeaderStyle.BorderTopWidth = 1;
            this.reportWizard.HeaderStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.reportWizard.HeaderStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
            this.reportWizard.HeaderStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedText;
            this.reportWizard.HelpButtonText = "Справка";
            this.reportWizard.Location = new System.Drawing.Point(0, 0);
            this.reportWizard.Name = "reportWizard";
            this.reportWizard.NextButtonText = "Далее >";
            this.reportWizard.Size = new System.Drawing.Size(584, 461);
            this.reportWizard.TabIndex = 1;
            this.reportWizard.FinishButtonClick += new System.ComponentModel.CancelEventHandler(this.reportWizard_FinishButtonClick);
            // 
            // ReportWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.reportWizard);
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "ReportWizardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Создать отчет";
            this.Load += new System.EventHandler(this.ReportWizardForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        #region Pages

        /// <summary>
        /// The drivers of the account; Next is enabled while at least one is checked.
        /// </summary>
        private class WizardPageDrivers : WizardPageControlBase
        {
            /// <summary>
            /// CheckOnClick toggles a driver with one click; with IntegralHeight off, the list
            /// fills the page exactly.
            /// </summary>
            private readonly CheckedListBox _listDrivers = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

            public override string PageTitle => "Выберите водителей";

            public override bool InteriorPage => true;

            /// <summary>
            /// Evaluated lazily over the current checked items; CreateReport materializes it with
            /// ToList on Finish.
            /// </summary>
            public IEnumerable<long> DriverIDs => _listDrivers.CheckedItems.Cast<Driver>().Select(d => d.Id);

            public WizardPageDrivers(IWizardPageAggregateService aggregateService) : base(aggregateService)
            {
                Controls.Add(_listDrivers);

                // Next starts disabled because nothing is checked yet, and Finish stays disabled
                // on this page.
                NextButtonEnabled = eWizardButtonState.False;
                FinishButtonEnabled = eWizardButtonState.False;
                HelpButtonEnabled = eWizardButtonState.False;
                HelpButtonVisible = eWizardButtonState.False;

                // ItemCheck comes before the change, so the new state is counted in.
                _listDrivers.ItemCheck += (sender, e) =>
                {
                    // With two drivers checked and one being unchecked, Count is still 2, plus 0
                    // for the new state, minus 1 for the current one, which gives 1, so Next stays
                    // enabled.
                    var count = _listDrivers.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : 0) - (e.CurrentValue == CheckState.Checked ? 1 : 0);
                    NextButtonEnabled = count > 0 ? eWizardButtonState.True : eWizardButtonState.False;
                };
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);

                _listDrivers.DisplayMember = nameof(Driver.FullName);
                // Drivers are loaded when the page loads, not when it is built, and are sorted by
                // FullName. DisplayMember is set first so the items show their names.
                _listDrivers.Items.AddRange(_aggregateService.DriverRepository.GetAll().OrderBy(d => d.FullName).Cast<object>().ToArray());
            }
        }

        /// <summary>
        /// The report's own settings, one labelled control a row in the order of addition.
        /// </summary>
        private class WizardPageSettings : WizardPageControlBase
        {
            /// <summary>
            /// Two columns, label and control; RowCount grows with each added row and gives the
            /// next free row index.
            /// </summary>
            private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };

            public override string PageTitle => "Параметры";

            public override bool InteriorPage => true;

            public WizardPageSettings(IWizardPageAggregateService aggregateService) : base(aggregateService)
            {
                _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
                _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
                Controls.Add(_table);

                // Auto leaves Next to the wizard; Finish is enabled, so the report can run from
                // this page.
                NextButtonEnabled = eWizardButtonState.Auto;
                FinishButtonEnabled = eWizardButtonState.True;
                HelpButtonEnabled = eWizardButtonState.False;
                HelpButtonVisible = eWizardButtonState.False;
            }

            public ComboBox AddComboBox(string text, object[] items)
            {
                // Items need a Name property for display, as IntervalDataGrouping has.
                var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Dock = DockStyle.Fill };
                comboBox.Items.AddRange(items);
                // Selecting index 0 throws ArgumentOutOfRangeException on an empty item list, so
                // items must not be empty.
                comboBox.SelectedIndex = 0;
                AddRow(text, comboBox);
                return comboBox;
            }

            public NumericUpDown AddNumber(string text, decimal value, int decimalPlaces)
            {
                // Initializers run in order, so Minimum and Maximum are set before Value, which
                // must lie inside them. With no decimals the range is 0 to 1000000; with any
                // decimals it is -1000000 to 1000000.
                var numeric = new NumericUpDown { DecimalPlaces = decimalPlaces, Minimum = decimalPlaces > 0 ? -1000000 : 0, Maximum = 1000000, Value = value, Dock = DockStyle.Fill };
                AddRow(text, numeric);
                return numeric;
            }

            public CheckBox AddCheckBox(string text, bool value)
            {
                var checkBox = new CheckBox { AutoSize = true, Text = text, Checked = value, UseVisualStyleBackColor = true };
                // Post-increment puts the box in the row at the current RowCount, and RowCount
                // then moves on; the box spans both columns with no label.
                _table.Controls.Add(checkBox, 0, _table.RowCount++);
                _table.SetColumnSpan(checkBox, 2);
                return checkBox;
            }

            public CheckedListBox AddCheckedList(string text, object[] items)
            {
                var listBox = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, Height = 150, Dock = DockStyle.Fill };
                listBox.Items.AddRange(items);
                // The label and the list take one row each, and the list spans both columns.
                _table.Controls.Add(new Label { AutoSize = true, Text = text }, 0, _table.RowCount++);
                _table.Controls.Add(listBox, 0, _table.RowCount++);
                _table.SetColumnSpan(listBox, 2);
                return listBox;
            }

            private void AddRow(string text, Control control)
            {
                // The label goes in column 0 and the control in column 1 of the same row; only the
                // second Add increments RowCount.
                _table.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = text }, 0, _table.RowCount);
                _table.Controls.Add(control, 1, _table.RowCount++);
            }
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Stimulsoft.Controls.Win.DotNetBar.Wizard reportWizard;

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
            // Control.Dispose also disposes the child controls, so the wizard and its pages are
            // released here.
            base.Dispose(disposing);
        }
    }
}
