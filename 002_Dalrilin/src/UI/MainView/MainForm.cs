/*
 * Main window of a WinForms application, built on DockPanelSuite. It hosts the monitoring,
 * geofence, dashboard and location-map documents, restores their layout from a saved XElement at
 * load, and stores the layout back on close. Connection events switch a status-bar icon, and a
 * one-shot timer returns it to idle. The NumberOfQueries counter shows progress indicators while
 * report requests run off the UI thread. Toolbar tool buttons follow whichever IMapForm document
 * is active, and the Reports menu is rebuilt each time it opens, from equipment "reports"
 * properties or from fixed report ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using WeifenLuo.WinFormsUI.Docking.Themes;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.Data.Network;
using Dalrilin.Notifications.UI;
using Dalrilin.Domain.Repository;
using System.Globalization;
using Dalrilin.GIS;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Tools;
using Dalrilin.Options;
using Dalrilin.UI.Administration;
using Dalrilin.UI.Settings;
using Dalrilin.Domain.Model;


namespace Dalrilin.UI.MainView
{
    /// <summary>
    /// Owns the four child dock forms and the connection event subscriptions. FormMain_Load and
    /// MainForm_FormClosed bracket its lifetime: the first builds the layout and the second saves
    /// it.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Injected report services are stored here and passed on unchanged to each child form and
        /// wizard this form creates.
        /// </summary>
        private readonly Dalrilin.Reports.IReportDispatcher _reportDispatcher;
        private readonly Dalrilin.Reports.IReportHandlerAggregateService _reportHandlerAggregateService;
        private readonly Dalrilin.Data.Network.Connection _connection;
        private readonly IUiAggregateService _uiService;
        private readonly Dalrilin.Reports.IWizardPageAggregateService _wizardPageAggregateService;
        /// <summary>
        /// Taken from the UI service's equipment unit of work rather than injected; the Reports
        /// menu and the site link read it.
        /// </summary>
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IReportsRepository _reportsRepository;
        private readonly Dalrilin.Notifications.INotificationService _notificationService;
        /// <summary>
        /// The child forms are created once in the constructor and reused for the form's lifetime.
        /// Showing one again from the View menu or toolbar reuses the same instance.
        /// </summary>
        private FormMonitoring _formMonitoring;
        private FormGeofences _formGeofences;
        private FormDashboard _formDashboard;
        private FormLocationMap _formMainMap;
        private FormMessages _formMessages;
        /// <summary>
        /// Stays null until the Maps menu item is first clicked; later clicks reuse it.
        /// </summary>
        private FormMapManagment _formMapManagment;
        /// <summary>
        /// Count of report requests in flight. Write it through NumberOfQueries so the status
        /// indicators follow it.
        /// </summary>
        private int _numberOfQueries;
        /// <summary>
        /// Only report failures are logged, as warnings, under this logger name.
        /// </summary>
        private static readonly NLog.Logger _logger = NLog.LogManager.GetLogger("DALRILIN");
        /// <summary>
        /// The status-bar images are held in fields so that the connection and message handlers
        /// only swap references between them.
        /// </summary>
        private readonly Bitmap _networkReceiveImage = Properties.Resources.network_receive;
        private readonly Bitmap _networkIdleImage = Properties.Resources.network_idle;
        private readonly Bitmap _networkTransmitImage = Properties.Resources.network_transmit;
        private readonly Bitmap _networkOfflineImage = Properties.Resources.network_offline;
        private readonly Bitmap _layerImage = Properties.Resources.layer;
        private readonly Bitmap _noMessagesImage = Properties.Resources.mail_disabled;
        private readonly Bitmap _newMessagesImage = Properties.Resources.mail_red;
        /// <summary>
        /// One-shot timer that puts the connection icon back to idle after activity; it is created
        /// stopped in InitializeIndicators.
        /// </summary>
        private System.Threading.Timer _timerBlink;

        /// <summary>
        /// Callers raise this before awaiting a report request and lower it in a finally block, so
        /// the indicators clear whether the request succeeds or throws.
        /// </summary>
        public int NumberOfQueries
        {
            get { return _numberOfQueries; }
            set
            {
                _numberOfQueries = value;
                // Only exactly zero hides the label, icon and marquee bar; any other value shows
                // them, so two overlapping requests keep them visible until both have finished.
                if (_numberOfQueries == 0)
                {
                    tSStatusLabelImageState.Visible = false;
                    tSProgressBar.Visible = false;
                    tSStatusLabelTrackInfo.Visible = false;
                }
                else
                {
                    tSStatusLabelTrackInfo.Visible = true;
                    tSStatusLabelTrackInfo.Text = "Запрос данных с сервера...";
                    tSProgressBar.Visible = true;
                    tSStatusLabelImageState.Visible = true;
                }
            }
        }

        /// <summary>
        /// Report previews dock themselves into this panel through Show(DockPanel) in the report
        /// handlers.
        /// </summary>
        public DockPanel DockPanel => dockPanel;

        /// <summary>
        /// InitializeComponent must run before InitializeUpdater and InitializeIndicators, because
        /// both set properties on controls that it creates. The child forms are built last and each
        /// gets this form as its owner.
        /// </summary>
        public MainForm(
            Dalrilin.Data.Network.Connection connection,
            IUiAggregateService uiService,
            Dalrilin.Reports.IWizardPageAggregateService wizardPageAggregateService,
            Dalrilin.Reports.IReportDispatcher reportDispatcher,
            Dalrilin.Reports.IReportHandlerAggregateService reportHandlerAggregateService,
            Dalrilin.Notifications.INotificationService notificationService)
        {
            _connection = connection;
            _uiService = uiService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            _notificationService = notificationService;
            // This is read once here; later changes to the unit of work's repository property are
            // not picked up.
            _equipmentRepository = _uiService.EquipmentUnitOfWork.EquipmentRepository;
            _reportsRepository = _uiService.ReportsRepository;

            InitializeComponent();
            // The theme is assigned before any content is shown into the panel.
            dockPanel.Theme = new PlainTheme();

            menuStrip.Renderer = new MenuRenderer();
            toolStrip.Renderer = new ToolstripRenderer();

            InitializeUpdater();
            InitializeIndicators();

            // The monitoring form is created first because the main map's constructor takes it as
            // an argument.
            _formMonitoring = new FormMonitoring(this, uiService, wizardPageAggregateService, reportDispatcher, reportHandlerAggregateService);
            _formMainMap = new FormLocationMap(this, _formMonitoring, uiService, wizardPageAggregateService, reportDispatcher, reportHandlerAggregateService);
            _formDashboard = new FormDashboard(this, uiService, wizardPageAggregateService, reportDispatcher, reportHandlerAggregateService);
            _formGeofences = new FormGeofences(this, uiService, wizardPageAggregateService, reportDispatcher, reportHandlerAggregateService);
            // Selection changes in the monitoring list reach the dashboard through this handler
            // only.
            _formMonitoring.SelectedEquipmentChanged += _formMonitoring_SelectedEquipmentChanged;
            _formMessages = new FormMessages(uiService.EventAggregator);
            // The sound option is copied from the application context here and written back in
            // MainForm_FormClosed.
            _formMessages.PlaySoundForEvents = DalrilinApplicationContext.Instance.PlaySoundForEvents;
        }

        /// <summary>
        /// Sets the proxy for map requests and, in custom mode, also for the updater process, then
        /// finishes the updater's setup. A proxy mode other than the two handled cases leaves
        /// MapControlManager.Proxy and the updater command line as they were.
        /// </summary>
        private void InitializeUpdater()
        {
            ProxySettings proxy = DalrilinApplicationContext.Instance.ProxySettings;
            switch (proxy.Mode)
            {
                case ProxySettings.EProxyMode.DefaultProxy:
                    Dalrilin.GIS.Controls.MapControlManager.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                    break;
                case ProxySettings.EProxyMode.CustomProxySettings:
                    // The custom proxy is built from the stored address and port. Addresses that
                    // WebProxy treats as local bypass it.
                    System.Net.WebProxy webProxy = new System.Net.WebProxy(proxy.Address, proxy.Port);
                    webProxy.BypassProxyOnLocal = true;
                    // Credentials are attached only when authentication is enabled; otherwise the
                    // proxy is used without them.
                    if (proxy.UseAuthentication)
                    {
                        webProxy.Credentials = new System.Net.NetworkCredential(proxy.User, proxy.Password);
                    }
                    Dalrilin.GIS.Controls.MapControlManager.Proxy = webProxy;
                    // The updater runs as its own process, so the same address, port, user and
                    // password are passed to it as command-line arguments.
                    toolStripAutomaticUpdater.wyUpdateCommandline = String.Format("-proxy:\"http://{0}:{1}/\" -proxyu:\"{2}\" -proxyp:\"{3}\"", proxy.Address, proxy.Port, proxy.User, proxy.Password);
                   
                    break;
            }
            // The container form is assigned before EndInit closes the updater's initialization.
            // UpdateType is set only after that call.
            toolStripAutomaticUpdater.AutomaticUpdater.ContainerForm = this;
            toolStripAutomaticUpdater.AutomaticUpdater.EndInit();

            toolStripAutomaticUpdater.UpdateType = DalrilinApplicationContext.Instance.UpdateType;
        }

        /// <summary>
        /// The single-argument Timer constructor leaves the timer stopped until Change arms it. The
        /// three connection events are unsubscribed again in MainForm_FormClosed.
        /// </summary>
        private void InitializeIndicators()
        {
            _timerBlink = new System.Threading.Timer(Blinked);

            _connection.ReceiveData += Connection_ReceiveData;
            _connection.SendData += Connection_SendData;
            _connection.ConnectedChanged += Connection_ConnectedChanged;
        }

        /// <summary>
        /// Timer callback on a pool thread. It re-posts itself to the UI thread, then shows idle
        /// only while still connected, so an offline icon set by Connection_ConnectedChanged is not
        /// overwritten.
        /// </summary>
        private void Blinked(object state)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call without blocking the timer thread. The state travels
                // back through the argument array.
                this.BeginInvoke(new TimerCallback(this.Blinked), new[] { state });
                return;
            }

            if (_connection.Connected)
            {
                tSStatusLabelConnectionStatus.Image = _networkIdleImage;
            }
        }

        /// <summary>
        /// Raised from the connection's thread, so it marshals itself to the UI thread before it
        /// chooses between the idle and offline images.
        /// </summary>
        private void Connection_ConnectedChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(Connection_ConnectedChanged), new[] { sender, e });
                return;
            }

            // A reconnect shows idle right away instead of waiting for traffic.
            tSStatusLabelConnectionStatus.Image = _connection.Connected ? _networkIdleImage : _networkOfflineImage;
        }

        /// <summary>
        /// Shows the transmit icon and restarts the blink timer. Each send or receive pushes the
        /// reset back, so the icon returns to idle 1 s after the last activity.
        /// </summary>
        private void Connection_SendData(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(Connection_SendData), new[] { sender, e });
                return;
            }

            if (_connection.Connected)
            {
                tSStatusLabelConnectionStatus.Image = _networkTransmitImage;
                // Due time 1000 ms, period -1 (Timeout.Infinite): the timer fires once. For
                // example, sends at t=0 and t=0.6 s leave idle at t=1.6 s.
                _timerBlink.Change(1000, -1);
            }
        }

        /// <summary>
        /// Same as Connection_SendData, but with the receive image; both share the blink timer.
        /// </summary>
        private void Connection_ReceiveData(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(Connection_ReceiveData), new[] { sender, e });
                return;
            }

            if (_connection.Connected)
            {
                tSStatusLabelConnectionStatus.Image = _networkReceiveImage;
                _timerBlink.Change(1000, -1);
            }
        }

        /// <summary>
        /// Enabled states are recomputed from the ACL each time the menu opens, so a changed
        /// permission takes effect at the next opening. The four fuel items all depend on the
        /// single FuelCardsView right.
        /// </summary>
        private void tSMenuItemAdministration_DropDownOpening(object sender, EventArgs e)
        {
            tSMenuItemEquipments.Enabled = _uiService.ACL.EquipmentACL.Edit;
            tSMenuItemDrivers.Enabled = _uiService.ACL.AccountACL.DriversView;
            tSMenuItemTrailers.Enabled = _uiService.ACL.AccountACL.TrailersView;
            tSMenuItemFuelCardGroups.Enabled = _uiService.ACL.AccountACL.FuelCardsView;
            tSMenuItemFuelPolicies.Enabled = _uiService.ACL.AccountACL.FuelCardsView;
            tSMenuItemFuelCards.Enabled = _uiService.ACL.AccountACL.FuelCardsView;
            tSMenuItemFuelTransactions.Enabled = _uiService.ACL.AccountACL.FuelCardsView;

        }

        /// <summary>
        /// Modal dialogs: the using block disposes each one after ShowDialog returns.
        /// </summary>
        private void tSMenuItemEquipments_Click(object sender, EventArgs e)
        {
            using (FormEquipments formEquipments = new FormEquipments(_uiService))
            {
                formEquipments.ShowDialog(this);
            }
        }

        private void tSMenuIemDrivers_Click(object sender, EventArgs e)
        {
            using (FormDrivers formDriver = new FormDrivers(_uiService))
            {
                formDriver.ShowDialog(this);
            }
        }

        private void tSMenuItemTrailers_Click(object sender, EventArgs e)
        {
            using (FormTrailers formTrailer = new FormTrailers(_uiService))
            {
                formTrailer.ShowDialog(this);
            }
        }

        private void tSMenuItemFuelCardGroups_Click(object sender, EventArgs e)
        {
            using (FuelCardGroupsForm formFuelCardGroup = new FuelCardGroupsForm(_uiService))
            {
                formFuelCardGroup.ShowDialog(this);
            }
        }

        private void tSMenuItemFuelPolicy_Click(object sender, EventArgs e)
        {
            using (FuelPoliciesForm form = new FuelPoliciesForm(_uiService))
            {
                form.ShowDialog(this);
            }
        }

        private void tSMenuItemFuelCards_Click(object sender, EventArgs e)
        {
            using (FuelCardsForm form = new FuelCardsForm(_uiService))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// The journal is modeless, so no using block can wrap it. Disposal is tied to FormClosed
        /// instead, and each click opens a new instance.
        /// </summary>
        private void tSMenuItemFuelTransactions_Click(object sender, EventArgs e)
        {
            var journal = new FuelEventsJournalForm(_uiService);
            journal.FormClosed += (s, ev) => journal.Dispose();
            journal.Show(this);
        }

        /// <summary>
        /// Rebuilds the Reports menu on every opening. If every equipment entity has a "reports"
        /// property, it lists only reports whose Guid appears in those lists, then the wizard.
        /// Otherwise, if the repository has any reports, it restores the fixed items and inserts
        /// id-selected reports at anchor points. With no reports at all, the menu stays empty.
        /// </summary>
        private void tSMenuItemReport_DropDownOpening(object sender, EventArgs e)
        {
            // Clear also removes the fixed items. They survive in fields and are added back by the
            // AddRange calls below.
            tSMenuItemReport.DropDownItems.Clear();

            // All is true for an empty sequence. With no equipment this branch runs, and the menu
            // holds only the separator and the wizard item.
            if (_equipmentRepository.GetAll().All(entity =>
                {
                    Newtonsoft.Json.Linq.JToken token;
                    return entity.Properties.TryGetValue("reports", out token);
                }))
            {
                List<Guid> reports = new List<Guid>();

                // Each entity's "reports" token is read as a Guid array. Union keeps the order of
                // first appearance and drops duplicates: [a,b] then [b,c] gives [a,b,c].
                foreach (var ids in _equipmentRepository.GetAll().Select(entity => entity.Properties["reports"].ToObject<Guid[]>()))
                {
                    reports = reports.Union(ids).ToList();
                }

                // Items follow the repository's order, not the union's order.
                foreach (var currentReport in _reportsRepository.GetReports())
                {
                    if (reports.Contains(currentReport.Guid))
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem();
                        item.Text = currentReport.Name;
                        item.Tag = currentReport;
                        // The ReportInfo in Tag is what routes these items to the new-wizard
                        // branch of tSMenuItemReport_Click.
                        item.Click += tSMenuItemReport_Click;
                        tSMenuItemReport.DropDownItems.Add(item);
                    }
                }

                // The fixed separator and wizard item are moved to the end, after the dynamic
                // items.
                tSMenuItemReport.DropDownItems.AddRange(new ToolStripItem[] { tStripSeparatorGeneric, tSMenuItemReportWizard });
            }
            else if (_reportsRepository.GetReports().Any())
            {
                // Restores the fixed items in the same order that InitializeComponent added them,
                // so the anchors looked up below exist.
                tSMenuItemReport.DropDownItems.AddRange(new ToolStripItem[]
                    {
                        tSMenuItemReportOnTheHistoryOfDisplacement,
                        tSMenuItemDriverLabourReport,
                        tStripSeparatorGeofences,
                        tSMenuItemNumberOfTrips,
                        tStripSeparatorFuel,
                        tSMenuItemSummaryFuelReport,
                        tStripSeparatorGeneric,
                        tSMenuItemReportWizard
                    });

                {
                    // Reports are inserted right after the anchor. If an anchor were absent,
                    // IndexOf would give -1 and insertion would start at the top.
                    var index = tSMenuItemReport.DropDownItems.IndexOf(tSMenuItemReportOnTheHistoryOfDisplacement);

                    {
                        var ids = new List<Guid>()
                        {
                            new Guid("A001509D-A94F-4A5A-ACDD-D285CF21700B"),
                            new Guid("0070B030-4581-4D73-8D46-7E5FD5E9BFB2")
                        };

                        InsertMenuItems(_reportsRepository, ids, index);
                    }

                    // The index is looked up again because the earlier insertions shifted
                    // positions. With two matches above, the separator moves from 2 to 4, and its
                    // reports go to 5 and 6, ahead of the trips item.
                    index = tSMenuItemReport.DropDownItems.IndexOf(tStripSeparatorGeofences);

                    {
                        var ids = new List<Guid>()
                        {
                            new Guid("7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC"),
                            new Guid("6B8A7231-61F0-4B36-885E-07D746A822B4")
                        };

                        InsertMenuItems(_reportsRepository, ids, index);
                    }

                    index = tSMenuItemReport.DropDownItems.IndexOf(tStripSeparatorFuel);

                    {
                        var ids = new List<Guid>()
                        {
                            new Guid("88BBE907-9E5B-445B-B1D0-D290A19B7BCA"),
                            new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B"),
                            new Guid("193577F8-A20B-45EC-9074-992DFD6848ED")
                        };

                        InsertMenuItems(_reportsRepository, ids, index);
                    }

                    // Both fuel groups follow the summary fuel item, each behind its own new
                    // separator. The second call starts from the index the first one returned, so
                    // it lands after the first group.
                    index = tSMenuItemReport.DropDownItems.IndexOf(tSMenuItemSummaryFuelReport);

                    {
                        var ids = new List<Guid>()
                        {
                            new Guid("29CCBD04-D406-4B23-B927-731454609D1B"),
                            new Guid("2B414B7F-D3DB-4B1E-8AA6-D3E56A388DA1")
                        };
                        
                        index = InsertMenuItems(_reportsRepository, ids, index, true);

                        ids = new List<Guid>() {new Guid("933460BD-EA2D-406E-9C53-6F80C15C51D9"),
                               new Guid("9274d089-6dc7-4ec8-bdd0-e0afafb98da6")};
                       
                        InsertMenuItems(_reportsRepository, ids, index, true);
                    }
                }
                

            }
            else
                return;
        }

        /// <summary>
        /// Inserts the repository's reports whose Guid is listed, in repository order, at index+1,
        /// index+2 and so on. It returns the position of the last item inserted, or the input index
        /// if none matched. The optional separator goes in once, just before the first match. For
        /// example, index 5 with two matches and a separator gives 6, 7 and 8, and returns 8.
        /// </summary>
        private int InsertMenuItems(IReportsRepository reportsRepository, List<Guid> reportGds, int index, bool addSeparator = false)
        {
            foreach (var currentReport in reportsRepository.GetReports())
            {
                if (reportGds.Contains(currentReport.Guid))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    item.Text = currentReport.Name;
                    item.Tag = currentReport;
                    item.Click += tSMenuItemReport_Click;

                    if (addSeparator)
                    {
                        // The flag is cleared after its first use, so a group gets at most one
                        // separator and a group with no matches gets none.
                        tSMenuItemReport.DropDownItems.Insert(++index, new ToolStripSeparator());
                        addSeparator = false;
                    }

                    tSMenuItemReport.DropDownItems.Insert(++index, item);
                }
            }

            return index;
        }

        /// <summary>
        /// Dynamic items carry a ReportInfo and open the new wizard, preset from that report; their
        /// data is fetched off the UI thread and shown in a docked preview. The fixed items carry
        /// no such tag and open the older ReportWizardForm for the matching deprecated report type.
        /// </summary>
        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            // The type comparison is exact, so a ToolStripMenuItem subclass would fall through to
            // the else branch.
            if (sender.GetType() == typeof(ToolStripMenuItem) && ((ToolStripMenuItem)sender).Tag is Dalrilin.Reports.ReportInfo)
            {
                var reportInfo = (Dalrilin.Reports.ReportInfo)((ToolStripMenuItem)sender).Tag;
                // The wizard is given the runtime type of the tagged ReportInfo, and
                // ItemType.Equipment.
                using (Dalrilin.Reports.UI.FormReportWizard reportWizard = new Dalrilin.Reports.UI.FormReportWizard(_wizardPageAggregateService, reportInfo.GetType(), null, ItemType.Equipment))
                {
                    // Nothing is requested unless the dialog returns OK and yields parameters.
                    if (reportWizard.ShowDialog(this) == DialogResult.OK && reportWizard.ReportParameters != null)
                    {
                        Dalrilin.Reports.IReportData reportData = null;
                        try
                        {
                            NumberOfQueries++;
                            // The await resumes on the UI thread, so the rendering and preview
                            // code after it can touch controls. The wizard is disposed only when
                            // the using block ends, after the preview is shown.
                            reportData = await GetReportData(reportWizard.ReportParameters);
                        }
                        catch (Exception ex)
                        {
                            // On failure, reportData stays null, so the error is logged and shown
                            // and no preview opens.
                            _logger.Warn(ex, "Ошибка при формировании отчета");
                            MessageBox.Show("Не удалось выполнить запрос. Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Навигатор\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        finally
                        {
                            NumberOfQueries--;
                        }
                        // The report is rendered, and a new preview form is docked into the panel;
                        // each run opens its own preview.
                        if (reportData != null)
                        {
                            var reportRenderer = new Dalrilin.Reports.ReportRenderer();
                            var report = reportRenderer.Render(reportData);
                            var newForm = new FormShipReportPreview(this, _uiService, _reportDispatcher, _reportHandlerAggregateService);
                            newForm.SetReport(report);
                            newForm.Show(DockPanel);
                        }
                    }
                }
            }
            else
            {
                Dalrilin.Reports.Deprecated.EReportType reportType;
                // Senders are matched by reference against the fixed menu items.
                if (sender == tSMenuItemReportOnTheHistoryOfDisplacement)
                {
                    reportType = Dalrilin.Reports.Deprecated.EReportType.ReportOnTheHistoryOfDisplacement;
                }
                else if (sender == tSMenuItemSummaryFuelReport)
                {
                    reportType = Dalrilin.Reports.Deprecated.EReportType.SummaryFuelReport;
                }
                else if (sender == tSMenuItemDriverLabourReport)
                {
                    reportType = Dalrilin.Reports.Deprecated.EReportType.DriverLabour;
                }
                else if (sender == tSMenuItemNumberOfTrips)
                {
                    reportType = Dalrilin.Reports.Deprecated.EReportType.NumberOfTrips;
                }
                else
                {
                    throw new NotImplementedException();
                }

                // The older wizard gets the report type and handles the request itself; this
                // method does nothing after it closes.
                using (ReportWizardForm reportWizardForm = new ReportWizardForm(this, _uiService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, reportType))
                {
                    reportWizardForm.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Opens the wizard without a preselected report, then follows the same request, render and
        /// preview flow as the dynamic report items.
        /// </summary>
        private async void tSMenuItemReportWizard_Click(object sender, EventArgs e)
        {
            using (Dalrilin.Reports.UI.FormReportWizard reportWizard = new Dalrilin.Reports.UI.FormReportWizard(_wizardPageAggregateService))
            {
                if (reportWizard.ShowDialog(this) == DialogResult.OK && reportWizard.ReportParameters != null)
                {
                    Dalrilin.Reports.IReportData reportData = null;
                    try
                    {
                        NumberOfQueries++;
                        reportData = await GetReportData(reportWizard.ReportParameters).ConfigureAwait(true);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "Ошибка при формировании отчета");
                        MessageBox.Show("Не удалось выполнить запрос. Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Навигатор\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        NumberOfQueries--;
                    }
                    if (reportData != null)
                    {
                        var reportRenderer = new Dalrilin.Reports.ReportRenderer();
                        var report = reportRenderer.Render(reportData);
                        var newForm = new FormShipReportPreview(this, _uiService, _reportDispatcher, _reportHandlerAggregateService);
                        newForm.SetReport(report);
                        newForm.Show(DockPanel);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the synchronous Dispatch on a separate task, which keeps the UI thread responsive.
        /// An exception thrown by Dispatch is rethrown at the caller's await.
        /// </summary>
        private async Task<Dalrilin.Reports.IReportData> GetReportData(Dalrilin.Reports.ParametersBase parameters)
        {
            return await Task<Dalrilin.Reports.IReportData>.Factory.StartNew(() => _reportDispatcher.Dispatch(parameters)).ConfigureAwait(true);
        }

        /// <summary>
        /// As with the other menus, the notifications item is enabled from the ACL each time the
        /// Settings menu opens.
        /// </summary>
        private void tSMenuItemSettings_DropDownOpening(object sender, EventArgs e)
        {
            toolStripMenuItemNotifications.Enabled = _uiService.ACL.AccountACL.NotificationsView;
        }

        /// <summary>
        /// The first click creates and shows the form, owned by this window. Later clicks only set
        /// Visible on the stored instance.
        /// </summary>
        private void tSMenuItemMaps_Click(object sender, EventArgs e)
        {
            if (_formMapManagment == null)
            {
                _formMapManagment = new FormMapManagment();
                _formMapManagment.Show(this);
            }
            else
            {
                _formMapManagment.Visible = true;
            }
        }

        private void toolStripMenuItemNotifications_Click(object sender, EventArgs e)
        {
            using (var formNotifications = new Dalrilin.Notifications.UI.FormNotifications(_notificationService, _wizardPageAggregateService))
            {
                formNotifications.ShowDialog(this);
            }
        }

        private void tSMenuItemParameters_Click(object sender, EventArgs e)
        {
            using (var setting = new Settings.FormSettings(_uiService.SettingsRepository, _uiService.EquipmentMarkerAggregateService))
            {
                setting.ShowDialog(this);
            }
        }

        /// <summary>
        /// Takes a distance in metres. Below 1000 it shows whole metres; from 1000 to 9999 it shows
        /// kilometres with one decimal; from 10000 up it shows whole kilometres. So 700 gives "700
        /// м", 1500 gives "1.5 км", 9999 rounds to "10.0 км", and 15000 gives "15 км".
        /// </summary>
        public void UpdateZoomValue(long zoom)
        {
            // The dot separator is forced regardless of the current culture.
            NumberFormatInfo numInfo = new NumberFormatInfo() { NumberDecimalSeparator = "." };

            if (zoom < 1000)
            {
                tSDropDownButtonZoom.Text = String.Format(numInfo, "{0:F0} м", zoom);
            }
            else if (zoom < 10000)
            {
                tSDropDownButtonZoom.Text = String.Format(numInfo, "{0:F1} км", zoom / 1000.0);
            }
            else
            {
                tSDropDownButtonZoom.Text = String.Format(numInfo, "{0:F0} км", zoom / 1000.0);
            }
        }

        /// <summary>
        /// X is longitude and Y is latitude, in decimal degrees. Minutes and seconds come from the
        /// fractional part: 55.7558 gives 0.7558 × 60 = 45.348', and 0.348 × 60 = 20.88", so
        /// 55°45'20.9". Each value is first rounded to the precision shown (0.001', 0.1") in whole
        /// units of it, so 56.149999° shows 56°09'00.0" and never 60 seconds or minutes; the units
        /// count the absolute value, the hemisphere letters carry the sign.
        /// </summary>
        public void UpdateMouseLocation(IPoint location)
        {
            Double latitude = location.Y;
            // Whole milli-minutes and deci-seconds are counted with integer division. For 55.7558:
            // round(55.7558×36000) = 2007209; /36000 = 55°; /600 = 3345, %60 = 45'; %600 = 209,
            // giving 20.9".
            long latMilliMin = (long)Math.Round(Math.Abs(latitude) * 60000), latDeciSec = (long)Math.Round(Math.Abs(latitude) * 36000);

            Double longitude = location.X;
            long lonMilliMin = (long)Math.Round(Math.Abs(longitude) * 60000), lonDeciSec = (long)Math.Round(Math.Abs(longitude) * 36000);


            // The first format shows signed decimal degrees without hemisphere letters, latitude
            // first.
            tSMenuItemLatLon1.Text = String.Format(new NumberFormatInfo() { NumberDecimalSeparator = "." }, "Широта: {0:F5}° Долгота: {1:F5}°", location.Y, location.X);

            // Only a positive value counts as north or east. Zero latitude takes the ю.ш. branch,
            // and zero longitude the з.д. one.
            if (latitude > 0)
            {
                if (longitude > 0) // N & E
                {
                    // The second format shows decimal degrees with hemisphere letters. Both values
                    // are positive here, so no Math.Abs is needed.
                    tSMenuItemLatLon2.Text = String.Format(new NumberFormatInfo() { NumberDecimalSeparator = "." }, "Широта: {0:F5}°с.ш. Долгота: {1:F5}°в.д.", location.Y, location.X);

                    // The third format shows degrees and decimal minutes: milli-minutes /60000
                    // gives the degrees, and the remainder /1000.0 gives minutes with three
                    // decimals.
                    tSMenuItemLatLon3.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00.000}'с.ш. Долгота: {2}°{3:00.000}'в.д.",
                        latMilliMin / 60000, latMilliMin % 60000 / 1000.0,
                        lonMilliMin / 60000, lonMilliMin % 60000 / 1000.0);

                    // The fourth format shows degrees, minutes and seconds from the deci-second
                    // count, as traced for the latitude above.
                    tSMenuItemLatLon4.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00}'{2:00.0}\"с.ш. Долгота: {3}°{4:00}'{5:00.0}\"в.д.",
                        latDeciSec / 36000, latDeciSec / 600 % 60, latDeciSec % 600 / 10.0,
                        lonDeciSec / 36000, lonDeciSec / 600 % 60, lonDeciSec % 600 / 10.0);
                }
                else // N & W
                {
                    // The west branch prints the longitude through Math.Abs, so the з.д. letters
                    // carry the sign.
                    tSMenuItemLatLon2.Text = String.Format(new NumberFormatInfo() { NumberDecimalSeparator = "." }, "Широта: {0:F5}°с.ш. Долгота: {1:F5}°з.д.", location.Y, Math.Abs(location.X));

                    tSMenuItemLatLon3.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00.000}'с.ш. Долгота: {2}°{3:00.000}'з.д.",
                        latMilliMin / 60000, latMilliMin % 60000 / 1000.0,
                        lonMilliMin / 60000, lonMilliMin % 60000 / 1000.0);

                    tSMenuItemLatLon4.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00}'{2:00.0}\"с.ш. Долгота: {3}°{4:00}'{5:00.0}\"з.д.",
                        latDeciSec / 36000, latDeciSec / 600 % 60, latDeciSec % 600 / 10.0,
                        lonDeciSec / 36000, lonDeciSec / 600 % 60, lonDeciSec % 600 / 10.0);
                }
            }
            else
            {
                if (longitude > 0) // S & E
                {
                    // In the south branches, latitude is printed through Math.Abs and ю.ш. carries
                    // its sign.
                    tSMenuItemLatLon2.Text = String.Format(new NumberFormatInfo() { NumberDecimalSeparator = "." }, "Широта: {0:F5}°ю.ш. Долгота: {1:F5}°в.д.", Math.Abs(location.Y), location.X);

                    tSMenuItemLatLon3.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00.000}'ю.ш. Долгота: {2}°{3:00.000}'в.д.",
                        latMilliMin / 60000, latMilliMin % 60000 / 1000.0,
                        lonMilliMin / 60000, lonMilliMin % 60000 / 1000.0);

                    tSMenuItemLatLon4.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00}'{2:00.0}\"ю.ш. Долгота: {3}°{4:00}'{5:00.0}\"в.д.",
                        latDeciSec / 36000, latDeciSec / 600 % 60, latDeciSec % 600 / 10.0,
                        lonDeciSec / 36000, lonDeciSec / 600 % 60, lonDeciSec % 600 / 10.0);
                }
                else // S & W
                {
                    tSMenuItemLatLon2.Text = String.Format(new NumberFormatInfo() { NumberDecimalSeparator = "." }, "Широта: {0:F5}°ю.ш. Долгота: {1:F5}°з.д.", Math.Abs(location.Y), Math.Abs(location.X));

                    tSMenuItemLatLon3.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00.000}'ю.ш. Долгота: {2}°{3:00.000}'з.д.",
                        latMilliMin / 60000, latMilliMin % 60000 / 1000.0,
                        lonMilliMin / 60000, lonMilliMin % 60000 / 1000.0);

                    tSMenuItemLatLon4.Text = String.Format(
                        new NumberFormatInfo() { NumberDecimalSeparator = "." },
                        "Широта: {0}°{1:00}'{2:00.0}\"ю.ш. Долгота: {3}°{4:00}'{5:00.0}\"з.д.",
                        latDeciSec / 36000, latDeciSec / 600 % 60, latDeciSec % 600 / 10.0,
                        lonDeciSec / 36000, lonDeciSec / 600 % 60, lonDeciSec % 600 / 10.0);
                }
            }

            // The button text copies whichever of the four formats is checked.
            // tSMenuItemLatLon_Click keeps exactly one checked, so the first match is the only
            // one.
            foreach (var mi in this.tSDropDownButtonLatLon.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (mi.Checked)
                {
                    tSDropDownButtonLatLon.Text = mi.Text;
                    break;
                }
            }

        }

        /// <summary>
        /// Adds the account name to the title, reselects the saved coordinate format, and builds
        /// the dock layout, either from saved state or a default. It then starts a thread that
        /// wires the messages window.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            Text += " - " + _connection.Session.Account.Name;

            try
            {
                // PerformClick runs tSMenuItemLatLon_Click, which checks the item, sets the button
                // text and stores the index again. An out-of-range saved index throws, and the
                // empty catch leaves the first format checked as InitializeComponent set it.
                tSDropDownButtonLatLon.DropDownItems[DalrilinApplicationContext.Instance.PositionDataFormat].PerformClick();
            }
            catch
            {
            }

            if (DalrilinApplicationContext.Instance.DockPanelState != null)
            {
                using (var stream = new MemoryStream())
                {
                    using (var writer = XmlWriter.Create(stream))
                    {
                        DalrilinApplicationContext.Instance.DockPanelState.WriteTo(writer);
                        writer.Flush();
                    }
                    // The writer is disposed first: DockPanelSuite's reader closes the stream, and the writer's
                    // Dispose would then write to a closed stream.
                    stream.Seek(0, SeekOrigin.Begin);
                    // GetContentFromPersistString turns each saved entry back into a form
                    // instance, or null for entries it cannot map.
                    dockPanel.LoadFromXml(stream, new DeserializeDockContent(this.GetContentFromPersistString), false);
                    // если карта не была найден (удалена пользователем и тд), то карту по умолчанию
                    if (!dockPanel.Documents.OfType<FormLocationMap>().Any())
                    {
                        _formMainMap.Show(dockPanel);
                    }
                }
            }

            else
            {
                // Default layout: monitoring and geofences are docked, then the dashboard splits
                // off the bottom of the monitoring pane at 0.48 of it, then the main map is shown.
                // Monitoring is activated last.
                _formMonitoring.Show(dockPanel);
                _formGeofences.Show(dockPanel);
                _formDashboard.Show(_formMonitoring.Pane, DockAlignment.Bottom, 0.48);
                _formMainMap.Show(dockPanel);

                _formMonitoring.Activate();
            }

            // The thread waits 1 s, then subscribes to the messages form. Both of its UI actions
            // reach the UI thread through Invoke or through Show on the dock panel.
            Thread thread = new Thread(() =>
            {
                Thread.Sleep(1000);

                // Opens the main map, centres it on the equipment, and selects it in the map's
                // first EquipmentLayer, if there is one.
                _formMessages.ShowEquipment += (s, ea) =>
                    {
                        _formMainMap.Show(dockPanel);
                        _formMainMap.FindEquipment(ea.EquipmentId);
                        var layer = _formMainMap.Layers.OfType<EquipmentLayer>().FirstOrDefault();
                        if (layer != null)
                        {
                            layer.SelectedEquipment = ea.EquipmentId;
                        }
                    };

                // Sets the envelope icon. When auto-display is on and messages are new, it
                // restores and activates a visible window, or shows a hidden one owned by this
                // form.
                Action action = () =>
                    {
                        toolStripButtonMessages.Image = _formMessages.NewMessages ? _newMessagesImage : _noMessagesImage;
                        if (DalrilinApplicationContext.Instance.AutomaticallyDisplayEvents && _formMessages.NewMessages)
                        {
                            if (_formMessages.Visible)
                            {
                                _formMessages.WindowState = FormWindowState.Normal;
                                _formMessages.Activate();
                            }
                            else
                            {
                                _formMessages.Show(this);
                            }
                        }
                    };

                // Invoke blocks whichever thread raised the event until the action has run on the
                // UI thread.
                _formMessages.NewMessagesChanged += (s, ea) => this.Invoke(action);

                // Covers messages that arrived before the handler was attached.
                if (_formMessages.NewMessages)
                {
                    this.Invoke(action);
                }
            });

            thread.Start();
        }

        /// <summary>
        /// Maps each saved persist string to a form. The three singletons match their exact type
        /// name. A map entry holds JSON containing the map type name, so Contains is used and the
        /// string is parsed into Options. Entries with UnitIds become new extra map forms; without
        /// them, the main map is returned. A parse failure or null options yields null.
        /// </summary>
        private IDockContent GetContentFromPersistString(string persistString)
        {
            if (persistString == typeof(FormMonitoring).ToString())
                return _formMonitoring;
            if (persistString == typeof(FormGeofences).ToString())
                return _formGeofences;
            if (persistString == typeof(FormDashboard).ToString())
                return _formDashboard;

            if (persistString.Contains(typeof(FormLocationMap).ToString()))
            {
                try
                {
                    // With TypeNameHandling.None, any type names in the JSON are not used to
                    // choose the created types.
                    var options = Newtonsoft.Json.JsonConvert.DeserializeObject<FormLocationMap.Options>(persistString, new Newtonsoft.Json.JsonSerializerSettings() { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None });
                    if (options != null)
                    {
                        if (options.UnitIds != null)
                        {
                            return new FormLocationMap(this, _formMonitoring, _uiService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, options.Name, options.UnitIds, options.LabelColor, true);
                        }
                        else
                        {
                            return _formMainMap;
                        }
                    }
                }
                catch { };
            }
            return null;
        }

        /// <summary>
        /// Clears the toolbar slot between tSLabelMap and tStripSeparatorStopIndex, which holds the
        /// previous map's own items. For a map document, it then enables the tools, fills the slot,
        /// syncs the checked tool, zoom text and layers menu. Otherwise it disables and unchecks
        /// the tools.
        /// </summary>
        private void dockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            var lastIndex = toolStrip.Items.IndexOf(tSLabelMap);
            // Removes items until the separator sits right after the label. For example, with the
            // label at 15 and the separator at 18, it removes 16 and 17, and the separator ends up
            // at 16.
            while (toolStrip.Items.IndexOf(tStripSeparatorStopIndex) > lastIndex + 1)
            {
                toolStrip.Items.RemoveAt(lastIndex + 1);
            }

            var mapForm = dockPanel.ActiveDocument as IMapForm;

            if (mapForm != null)
            {
                tSButtonPan.Enabled = true;
                tSButtonZoomToSelected.Enabled = true;
                // Geofence editing also needs the GeofencesEdit right; the other map tools need
                // only a map document.
                tSButtonManagingGeofences.Enabled = _uiService.ACL.AccountACL.GeofencesEdit;
                layersToolStripDropDownButton.Enabled = true;
                tSButtonArea.Enabled = true;
                tSButtonDistance.Enabled = true;
                tSButtonRouting.Enabled = true;
                tSButtonZoomOut.Enabled = true;
                tSDropDownButtonZoom.Enabled = true;
                tSButtonZoomIn.Enabled = true;
                tSButtonZoomToDefault.Enabled = true;
                tSLabelMap.Enabled = true;

                if (mapForm.ActiveMap is IToolStripSupport)
                {
                    foreach (var item in ((IToolStripSupport)mapForm.ActiveMap).Items)
                    {
                        // The post-increment inserts at label+1, label+2 and so on, so the map's
                        // items keep their order.
                        toolStrip.Items.Insert(lastIndex++ + 1, item);
                    }
                }


                tSButtonPan.Checked = mapForm.Tool == MapTools.Pan;
                tSButtonZoomToSelected.Checked = mapForm.Tool == MapTools.Zoom;
                tStripButtonEditGeometry.Checked = mapForm.Tool == MapTools.Select;
                tStripButtonNewCircle.Checked = mapForm.Tool == MapTools.Circle;
                tStripButtonNewPolygon.Checked = mapForm.Tool == MapTools.Polygon;
                tSButtonArea.Checked = mapForm.Tool == MapTools.Area;
                tSButtonDistance.Checked = mapForm.Tool == MapTools.Distance;
                tSButtonRouting.Checked = mapForm.Tool == MapTools.Routing;

                // The zoom text is refreshed from the new document's scale, since each map keeps
                // its own.
                UpdateZoomValue(mapForm.MapScale);

                // The layers menu is rebuilt for the active map. Each item starts checked from the
                // layer's Enabled state.
                layersToolStripDropDownButton.DropDownItems.Clear();
                foreach (ILayerBase layer in mapForm.Layers)
                {
                    var layerMenuItem = new ToolStripMenuItem(layer.LayerName, _layerImage, layerToolStrip_Click);
                    layerMenuItem.CheckOnClick = true;
                    layerMenuItem.Checked = layer.Enabled;
                    layersToolStripDropDownButton.DropDownItems.Add(layerMenuItem);
                }
            }
            else
            {
                tSButtonPan.Enabled = false;
                tSButtonZoomToSelected.Enabled = false;
                tSButtonManagingGeofences.Enabled = false;
                layersToolStripDropDownButton.Enabled = false;
                tSButtonArea.Enabled = false;
                tSButtonDistance.Enabled = false;
                tSButtonRouting.Enabled = false;
                tSButtonZoomOut.Enabled = false;
                tSDropDownButtonZoom.Enabled = false;
                tSButtonZoomIn.Enabled = false;
                tSButtonZoomToDefault.Enabled = false;
                tSLabelMap.Enabled = false;

                tSButtonPan.Checked = false;
                tSButtonZoomToSelected.Checked = false;
                tStripButtonEditGeometry.Checked = false;
                tStripButtonNewCircle.Checked = false;
                tStripButtonNewPolygon.Checked = false;
                tSButtonArea.Checked = false;
                tSButtonDistance.Checked = false;
                tSButtonRouting.Checked = false;
            }
        }

        /// <summary>
        /// The dashboard always shows the equipment selected in the monitoring list.
        /// </summary>
        private void _formMonitoring_SelectedEquipmentChanged(object sender, EventArgs e)
        {
            _formDashboard.SetEquipment(_formMonitoring.SelectedEquipment);
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked when Click fires, so the new state is copied to
        /// the layer. Layers are matched by name, and Find takes the first layer with that name.
        /// </summary>
        private void layerToolStrip_Click(object sender, EventArgs e)
        {
            var mapForm = dockPanel.ActiveDocument as IMapForm;
            if (mapForm != null)
            {
                var layerMenuItem = sender as ToolStripMenuItem;
                if (layerMenuItem != null)
                {
                    var layer = mapForm.Layers.Find(l => l.LayerName == layerMenuItem.Text);
                    if (layer != null)
                    {
                        layer.Enabled = layerMenuItem.Checked;
                    }
                }
            }
        }

        private void tSButtonZoomToDefault_Click(object sender, EventArgs e)
        {
            var mapForm = dockPanel.ActiveDocument as IMapForm;
            if (mapForm != null)
            {
                mapForm.ZoomToDefault();
            }
        }

        /// <summary>
        /// Zoom items carry their distance in metres as a Tag string, for example "1500".
        /// Convert.ToInt32 parses it into the active map's MapScale. Items without a Tag are
        /// ignored.
        /// </summary>
        private void tSMenuItemZoom_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item?.Tag != null)
            {
                var mapForm = dockPanel.ActiveDocument as IMapForm;
                if (mapForm != null)
                {
                    mapForm.MapScale = Convert.ToInt32(item.Tag);
                }
            }
        }

        /// <summary>
        /// Acts like a radio group over the coordinate formats. The clicked item's position in the
        /// dropdown is stored as PositionDataFormat, which FormMain_Load uses as an index into the
        /// same collection.
        /// </summary>
        private void tSMenuItemLatLon_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < tSDropDownButtonLatLon.DropDownItems.Count; i++)
            {
                var item = tSDropDownButtonLatLon.DropDownItems[i];

                var mi = item as ToolStripMenuItem;
                if (mi != null)
                {
                    if (Equals(mi, sender))
                    {
                        mi.Checked = true;
                        tSDropDownButtonLatLon.Text = mi.Text;
                        DalrilinApplicationContext.Instance.PositionDataFormat = i;
                    }
                    else
                    {
                        mi.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// While editing mode is on, the geometry buttons are enabled. Turning it off returns every
        /// map to Pan and, if anything changed, asks whether to save. Yes saves each changed
        /// editable layer and then the zones; No cancels the layers and rejects the unit of work.
        /// Either way the repository's change notification is raised.
        /// </summary>
        private void tStripButtonManagingGeofences_CheckedChanged(object sender, EventArgs e)
        {
            tStripButtonEditGeometry.Enabled = tSButtonManagingGeofences.Checked;
            tStripButtonNewCircle.Enabled = tSButtonManagingGeofences.Checked;
            tStripButtonNewPolygon.Enabled = tSButtonManagingGeofences.Checked;
            tStripButtonNewPolyline.Enabled = tSButtonManagingGeofences.Checked;

            if (!tSButtonManagingGeofences.Checked)
            {
                // This click runs tSButton_Click, which switches the buttons and the active map to
                // Pan. The next line also covers inactive map documents.
                tSButtonPan.PerformClick();

                dockPanel.Documents.OfType<IMapForm>().ToList().ForEach(m => m.Tool = MapTools.Pan);

                // All is true when there are no editable layers, so in that case only the unit of
                // work's HasChanges decides whether to prompt.
                if (!_uiService.GeofenceUnitOfWork.HasChanges() && dockPanel.Documents.OfType<IMapForm>().SelectMany(m => m.Layers).OfType<EditableLayer>().All(l => !l.HasChanges))
                {
                    return;
                }

                if (MessageBox.Show("Будет произведен выход из режима редактирования геозон. Сохранить изменения?",
                        "Редактирование геозон", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    dockPanel.Documents.OfType<IMapForm>().SelectMany(m => m.Layers).OfType<EditableLayer>().Where(l => l.HasChanges).ToList().ForEach(l => l.Save());
                    _uiService.GeofenceUnitOfWork.SaveZones();
                    _uiService.GeofenceUnitOfWork.GeofenceRepository.PerformChanged();
                }
                else
                {
                    dockPanel.Documents.OfType<IMapForm>().SelectMany(m => m.Layers).OfType<EditableLayer>().Where(l => l.HasChanges).ToList().ForEach(l => l.CancelEdit());
                    _uiService.GeofenceUnitOfWork.RejectChanges();
                    _uiService.GeofenceUnitOfWork.GeofenceRepository.PerformChanged();
                }
            }
        }

        /// <summary>
        /// The View menu and toolbar show the same stored instances each time, rather than creating
        /// new ones.
        /// </summary>
        private void tSMItemMap_Click(object sender, EventArgs e)
        {
            _formMainMap.Show(dockPanel);
        }

        private void tSMenuItemMonitoring_Click(object sender, EventArgs e)
        {
            _formMonitoring.Show(dockPanel);
        }

        private void tSMenuItemDashboard_Click(object sender, EventArgs e)
        {
            _formDashboard.Show(dockPanel);
        }

        /// <summary>
        /// Menu items click the toolbar buttons, so tSButton_Click stays the single place that
        /// switches tools.
        /// </summary>
        private void tSMItemPan_Click(object sender, EventArgs e)
        {
            tSButtonPan.PerformClick();
        }

        private void tSMItemZoomToSelected_Click(object sender, EventArgs e)
        {
            tSButtonZoomToSelected.PerformClick();
        }

        /// <summary>
        /// Zooming acts only on the active document, and only if it is a map.
        /// </summary>
        private void tSMItemZoomIn_Click(object sender, EventArgs e)
        {
            var mapForm = dockPanel.ActiveDocument as IMapForm;
            if (mapForm != null)
            {
                mapForm.ZoomIn();
            }
        }

        private void tSMItemZoomOut_Click(object sender, EventArgs e)
        {
            var mapForm = dockPanel.ActiveDocument as IMapForm;
            if (mapForm != null)
            {
                mapForm.ZoomOut();
            }
        }

        /// <summary>
        /// One site is opened if every equipment entity has a "profile" property, the other if not.
        /// With no equipment, All is true and the first is chosen.
        /// </summary>
        private void tSMItemVisitDalrilin_Click(object sender, EventArgs e)
        {        
            System.Diagnostics.Process.Start(_equipmentRepository.GetAll().All(entity =>
                {
                    Newtonsoft.Json.Linq.JToken token;
                    return entity.Properties.TryGetValue("profile", out token);
                }) ? "http://www.fleet-portal.example/" : "http://www.tracking-portal.example");
        }

        private void tSMItemAbout_Click(object sender, EventArgs e)
        {
            using (FormAbout formAbout = new FormAbout())
            {
                formAbout.ShowDialog(this);
            }
        }

        /// <summary>
        /// Makes the nine tool buttons mutually exclusive: only the sender stays checked. The
        /// (object) casts force reference comparison. The buttons switch even without an active
        /// map, but then no tool is set. For example, clicking Distance checks only that button and
        /// sets MapTools.Distance.
        /// </summary>
        private void tSButton_Click(object sender, EventArgs e)
        {
            ToolStripButton button = sender as ToolStripButton;

            tSButtonPan.Checked = (object)button == (object)tSButtonPan;
            tSButtonZoomToSelected.Checked = (object)button == (object)tSButtonZoomToSelected;
            tStripButtonEditGeometry.Checked = (object)button == (object)tStripButtonEditGeometry;
            tStripButtonNewCircle.Checked = (object)button == (object)tStripButtonNewCircle;
            tStripButtonNewPolygon.Checked = (object)button == (object)tStripButtonNewPolygon;
            tStripButtonNewPolyline.Checked = (object)button == (object)tStripButtonNewPolyline;
            tSButtonArea.Checked = (object)button == (object)tSButtonArea;
            tSButtonDistance.Checked = (object)button == (object)tSButtonDistance;
            tSButtonRouting.Checked = (object)button == (object)tSButtonRouting;

            var mapForm = dockPanel.ActiveDocument as IMapForm;
            if (mapForm == null)
                return;

            if ((object)button == (object)tSButtonPan)
            {
                mapForm.Tool = MapTools.Pan;
            }
            else if ((object)button == (object)tSButtonZoomToSelected)
            {
                mapForm.Tool = MapTools.Zoom;
            }
            else if ((object)button == (object)tStripButtonEditGeometry)
            {
                mapForm.Tool = MapTools.Select;
            }
            else if ((object)button == (object)tStripButtonNewCircle)
            {
                mapForm.Tool = MapTools.Circle;
            }
            else if ((object)button == (object)tStripButtonNewPolygon)
            {
                mapForm.Tool = MapTools.Polygon;
            }
            else if ((object)button == (object)tStripButtonNewPolyline)
            {
                mapForm.Tool = MapTools.Polyline;
            }
            else if ((object)button == (object)tSButtonArea)
            {
                mapForm.Tool = MapTools.Area;
            }
            else if ((object)button == (object)tSButtonDistance)
            {
                mapForm.Tool = MapTools.Distance;
            }
            else if ((object)button == (object)tSButtonRouting)
            {
                mapForm.Tool = MapTools.Routing;
            }
        }

        /// <summary>
        /// Leaves the connection's events and the blink timer, so nothing posts to the closed window, saves
        /// the sound setting and disconnects, then stores the current dock layout as the XElement that
        /// FormMain_Load restores from.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _connection.ReceiveData -= Connection_ReceiveData;
            _connection.SendData -= Connection_SendData;
            _connection.ConnectedChanged -= Connection_ConnectedChanged;
            _timerBlink.Dispose();
            DalrilinApplicationContext.Instance.PlaySoundForEvents = _formMessages.PlaySoundForEvents;
            _connection.Disconnect();

            using (var memoryStream = new MemoryStream())
            {
                // Passing true leaves the memory stream open, so it can be rewound and read into
                // an XElement below.
                this.dockPanel.SaveAsXml(memoryStream, System.Text.Encoding.UTF8, true);
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (XmlReader xmlReader = XmlReader.Create(memoryStream))
                {
                    var state = XElement.Load(xmlReader);
                    // This element is what FormMain_Load writes back out and feeds to LoadFromXml
                    // on the next start.
                    DalrilinApplicationContext.Instance.DockPanelState = state;
                }
            }

        }

        private void tSMenuItemGeofences_Click(object sender, EventArgs e)
        {
            _formGeofences.Show(dockPanel);
        }

        /// <summary>
        /// Closing this form runs MainForm_FormClosed, so the connection is released and the layout
        /// saved before the update proceeds.
        /// </summary>
        private void toolStripAutomaticUpdater_CloseAppNow(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Uses the same restore-or-show logic as the auto-display action in FormMain_Load.
        /// </summary>
        private void toolStripButtonMessages_Click(object sender, EventArgs e)
        {
            if (_formMessages.Visible)
            {
                _formMessages.WindowState = FormWindowState.Normal;
                _formMessages.Activate();
            }
            else
            {
                _formMessages.Show(this);
            }
        }

        /// <summary>
        /// Disposes the component container when there is one, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, toolbar, status strip and dock panel, and wires their handlers.
        /// tSLabelMap and tStripSeparatorStopIndex are placed next to each other to bound the
        /// per-map toolbar slot. Zoom items carry metres in Tag, the report items are added in the
        /// order DropDownOpening expects, and the updater is bound to the check-for-updates item.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.tSMtemView = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemPan = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemZoomToSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMItemZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemDefaultZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemMap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemMonitoring = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemGeofences = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDashboard = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemAdministration = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemEquipments = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDrivers = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemTrailers = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemFuelCardGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemFuelPolicies = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemFuelCards = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemFuelTransactions = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemReportOnTheHistoryOfDisplacement = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDriverLabourReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tStripSeparatorGeofences = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemNumberOfTrips = new System.Windows.Forms.ToolStripMenuItem();
            this.tStripSeparatorFuel = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemSummaryFuelReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tStripSeparatorGeneric = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemReportWizard = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemMaps = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNotifications = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemParameters = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemVisitDalrilin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemPhone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripAutomaticUpdater = new wyDay.Controls.ToolStripAutomaticUpdater();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonPan = new System.Windows.Forms.ToolStripButton();
            this.tSButtonZoomToSelected = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonManagingGeofences = new System.Windows.Forms.ToolStripButton();
            this.tStripButtonEditGeometry = new System.Windows.Forms.ToolStripButton();
            this.tStripButtonNewCircle = new System.Windows.Forms.ToolStripButton();
            this.tStripButtonNewPolygon = new System.Windows.Forms.ToolStripButton();
            this.tStripButtonNewPolyline = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.layersToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonArea = new System.Windows.Forms.ToolStripButton();
            this.tSButtonDistance = new System.Windows.Forms.ToolStripButton();
            this.tSButtonRouting = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.tSLabelMap = new System.Windows.Forms.ToolStripLabel();
            this.tStripSeparatorStopIndex = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tSDropDownButtonZoom = new System.Windows.Forms.ToolStripDropDownButton();
            this.tSMenuItemZoom10m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom15m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom20m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom30m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom50m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom70m = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemZoom100m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom150m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom200m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom300m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom500m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom700m = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemZoom1km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom1500m = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom2km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom3km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom5km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom7km = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemZoom10km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom15km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom20km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom30km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom50km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom70km = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemZoom100km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom150km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom200km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom300km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom500km = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemZoom700km = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.tSButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tSButtonZoomToDefault = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonMonitoring = new System.Windows.Forms.ToolStripButton();
            this.tSButtonGeofences = new System.Windows.Forms.ToolStripButton();
            this.tSButtonDashboard = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMessages = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tSDropDownButtonLatLon = new System.Windows.Forms.ToolStripDropDownButton();
            this.tSMenuItemLatLon1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemLatLon2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemLatLon3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemLatLon4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabelSpring = new System.Windows.Forms.ToolStripStatusLabel();
            this.tSStatusLabelTrackInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tSStatusLabelImageState = new System.Windows.Forms.ToolStripStatusLabel();
            this.tSProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tSStatusLabelConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMtemView,
            this.tSMenuItemAdministration,
            this.tSMenuItemReport,
            this.tSMenuItemSettings,
            this.tSMItemHelp,
            this.tSMenuItemPhone,
            this.toolStripAutomaticUpdater});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.menuStrip.Size = new System.Drawing.Size(1008, 24);
            this.menuStrip.TabIndex = 1;
            // 
            // tSMtemView
            // 
            this.tSMtemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMItemPan,
            this.tSMItemZoomToSelected,
            this.toolStripSeparator1,
            this.tSMItemZoomIn,
            this.tSMItemZoomOut,
            this.tSMItemDefaultZoom,
            this.toolStripSeparator12,
            this.tSMenuItemMap,
            this.toolStripSeparator5,
            this.tSMenuItemMonitoring,
            this.tSMenuItemGeofences,
            this.tSMenuItemDashboard});
            this.tSMtemView.Name = "tSMtemView";
            this.tSMtemView.Size = new System.Drawing.Size(39, 20);
            this.tSMtemView.Text = "&Вид";
            // 
            // tSMItemPan
            // 
            this.tSMItemPan.Checked = true;
            this.tSMItemPan.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tSMItemPan.Image = Properties.Resources.mActionPan;
            this.tSMItemPan.Name = "tSMItemPan";
            this.tSMItemPan.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.tSMItemPan.Size = new System.Drawing.Size(272, 22);
            this.tSMItemPan.Text = "&Переместить карту";
            this.tSMItemPan.Click += new System.EventHandler(this.tSMItemPan_Click);
            // 
            // tSMItemZoomToSelected
            // 
            this.tSMItemZoomToSelected.Image = Properties.Resources.zoom_16x16;
            this.tSMItemZoomToSelected.Name = "tSMItemZoomToSelected";
            this.tSMItemZoomToSelected.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.tSMItemZoomToSelected.Size = new System.Drawing.Size(272, 22);
            this.tSMItemZoomToSelected.Text = "&Масштабировать";
            this.tSMItemZoomToSelected.Click += new System.EventHandler(this.tSMItemZoomToSelected_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(269, 6);
            // 
            // tSMItemZoomIn
            // 
            this.tSMItemZoomIn.Image = Properties.Resources.zoom_in_16x16;
            this.tSMItemZoomIn.Name = "tSMItemZoomIn";
            this.tSMItemZoomIn.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down;
            this.tSMItemZoomIn.Size = new System.Drawing.Size(272, 22);
            this.tSMItemZoomIn.Text = "Увеличить";
            this.tSMItemZoomIn.ToolTipText = "Увеличить";
            this.tSMItemZoomIn.Click += new System.EventHandler(this.tSMItemZoomIn_Click);
            // 
            // tSMItemZoomOut
            // 
            this.tSMItemZoomOut.Image = Properties.Resources.zoom_out_16x16;
            this.tSMItemZoomOut.Name = "tSMItemZoomOut";
            this.tSMItemZoomOut.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up;
            this.tSMItemZoomOut.Size = new System.Drawing.Size(272, 22);
            this.tSMItemZoomOut.Text = "Уменьшить";
            this.tSMItemZoomOut.ToolTipText = "Уменьшить";
            this.tSMItemZoomOut.Click += new System.EventHandler(this.tSMItemZoomOut_Click);
            // 
            // tSMItemDefaultZoom
            // 
            this.tSMItemDefaultZoom.Image = Properties.Resources.home;
            this.tSMItemDefaultZoom.Name = "tSMItemDefaultZoom";
            this.tSMItemDefaultZoom.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H;
            this.tSMItemDefaultZoom.Size = new System.Drawing.Size(272, 22);
            this.tSMItemDefaultZoom.Text = "Вернуть исходный масштаб";
            this.tSMItemDefaultZoom.Click += new System.EventHandler(this.tSButtonZoomToDefault_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(269, 6);
            // 
            // tSMenuItemMap
            // 
            this.tSMenuItemMap.Image = Properties.Resources.map;
            this.tSMenuItemMap.Name = "tSMenuItemMap";
            this.tSMenuItemMap.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M;
            this.tSMenuItemMap.Size = new System.Drawing.Size(272, 22);
            this.tSMenuItemMap.Text = "&Карта";
            this.tSMenuItemMap.Click += new System.EventHandler(this.tSMItemMap_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(269, 6);
            // 
            // tSMenuItemMonitoring
            // 
            this.tSMenuItemMonitoring.Image = Properties.Resources.unordered_list_16x16;
            this.tSMenuItemMonitoring.Name = "tSMenuItemMonitoring";
            this.tSMenuItemMonitoring.Size = new System.Drawing.Size(272, 22);
            this.tSMenuItemMonitoring.Text = "Мониторинг";
            this.tSMenuItemMonitoring.Click += new System.EventHandler(this.tSMenuItemMonitoring_Click);
            // 
            // tSMenuItemGeofences
            // 
            this.tSMenuItemGeofences.Image = Properties.Resources.shape;
            this.tSMenuItemGeofences.Name = "tSMenuItemGeofences";
            this.tSMenuItemGeofences.Size = new System.Drawing.Size(272, 22);
            this.tSMenuItemGeofences.Text = "Геозоны";
            this.tSMenuItemGeofences.Click += new System.EventHandler(this.tSMenuItemGeofences_Click);
            // 
            // tSMenuItemDashboard
            // 
            this.tSMenuItemDashboard.Image = Properties.Resources.dashboard;
            this.tSMenuItemDashboard.Name = "tSMenuItemDashboard";
            this.tSMenuItemDashboard.Size = new System.Drawing.Size(272, 22);
            this.tSMenuItemDashboard.Text = "&Информация";
            this.tSMenuItemDashboard.Click += new System.EventHandler(this.tSMenuItemDashboard_Click);
            // 
            // tSMenuItemAdministration
            // 
            this.tSMenuItemAdministration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemEquipments,
            this.tSMenuItemDrivers,
            this.tSMenuItemTrailers,
            this.toolStripSeparator21,
            this.tSMenuItemFuelCardGroups,
            this.tSMenuItemFuelPolicies,
            this.tSMenuItemFuelCards,
            this.tSMenuItemFuelTransactions});
            this.tSMenuItemAdministration.Name = "tSMenuItemAdministration";
            this.tSMenuItemAdministration.Size = new System.Drawing.Size(94, 20);
            this.tSMenuItemAdministration.Text = "&Справочники";
            this.tSMenuItemAdministration.DropDownOpening += new System.EventHandler(this.tSMenuItemAdministration_DropDownOpening);
            // 
            // tSMenuItemEquipments
            // 
            this.tSMenuItemEquipments.Image = Properties.Resources.lorry;
            this.tSMenuItemEquipments.Name = "tSMenuItemEquipments";
            this.tSMenuItemEquipments.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemEquipments.Text = "Объекты";
            this.tSMenuItemEquipments.Click += new System.EventHandler(this.tSMenuItemEquipments_Click);
            // 
            // tSMenuItemDrivers
            // 
            this.tSMenuItemDrivers.Image = Properties.Resources.driver;
            this.tSMenuItemDrivers.Name = "tSMenuItemDrivers";
            this.tSMenuItemDrivers.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemDrivers.Text = "&Водители";
            this.tSMenuItemDrivers.Click += new System.EventHandler(this.tSMenuIemDrivers_Click);
            // 
            // tSMenuItemTrailers
            // 
            this.tSMenuItemTrailers.Image = Properties.Resources.trailer;
            this.tSMenuItemTrailers.Name = "tSMenuItemTrailers";
            this.tSMenuItemTrailers.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemTrailers.Text = "Прицепы";
            this.tSMenuItemTrailers.Click += new System.EventHandler(this.tSMenuItemTrailers_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(204, 6);
            // 
            // tSMenuItemFuelCardGroups
            // 
            this.tSMenuItemFuelCardGroups.Image = Properties.Resources.fuel_card_groups;
            this.tSMenuItemFuelCardGroups.Name = "tSMenuItemFuelCardGroups";
            this.tSMenuItemFuelCardGroups.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemFuelCardGroups.Text = "Группы топливных карт";
            this.tSMenuItemFuelCardGroups.Click += new System.EventHandler(this.tSMenuItemFuelCardGroups_Click);
            // 
            // tSMenuItemFuelPolicies
            // 
            this.tSMenuItemFuelPolicies.Image = Properties.Resources.fuel_policy;
            this.tSMenuItemFuelPolicies.Name = "tSMenuItemFuelPolicies";
            this.tSMenuItemFuelPolicies.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemFuelPolicies.Text = "Политики лимитов";
            this.tSMenuItemFuelPolicies.Click += new System.EventHandler(this.tSMenuItemFuelPolicy_Click);
            // 
            // tSMenuItemFuelCards
            // 
            this.tSMenuItemFuelCards.Image = Properties.Resources.identification_document;
            this.tSMenuItemFuelCards.Name = "tSMenuItemFuelCards";
            this.tSMenuItemFuelCards.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemFuelCards.Text = "Топливные карты";
            this.tSMenuItemFuelCards.Click += new System.EventHandler(this.tSMenuItemFuelCards_Click);
            // 
            // tSMenuItemFuelTransactions
            // 
            this.tSMenuItemFuelTransactions.Name = "tSMenuItemFuelTransactions";
            this.tSMenuItemFuelTransactions.Size = new System.Drawing.Size(207, 22);
            this.tSMenuItemFuelTransactions.Text = "Журнал заправок";
            this.tSMenuItemFuelTransactions.Click += new System.EventHandler(this.tSMenuItemFuelTransactions_Click);
            // 
            // tSMenuItemReport
            // 
            this.tSMenuItemReport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemReportOnTheHistoryOfDisplacement,
            this.tSMenuItemDriverLabourReport,
            this.tStripSeparatorGeofences,
            this.tSMenuItemNumberOfTrips,
            this.tStripSeparatorFuel,
            this.tSMenuItemSummaryFuelReport,
            this.tStripSeparatorGeneric,
            this.tSMenuItemReportWizard});
            this.tSMenuItemReport.Name = "tSMenuItemReport";
            this.tSMenuItemReport.Size = new System.Drawing.Size(60, 20);
            this.tSMenuItemReport.Text = "Отчёты";
            this.tSMenuItemReport.DropDownOpening += new System.EventHandler(this.tSMenuItemReport_DropDownOpening);
            // 
            // tSMenuItemReportOnTheHistoryOfDisplacement
            // 
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Name = "tSMenuItemReportOnTheHistoryOfDisplacement";
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Text = "Отчет об истории перемещений";
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tSMenuItemDriverLabourReport
            // 
            this.tSMenuItemDriverLabourReport.Name = "tSMenuItemDriverLabourReport";
            this.tSMenuItemDriverLabourReport.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemDriverLabourReport.Text = "Учет труда водителей";
            this.tSMenuItemDriverLabourReport.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tStripSeparatorGeofences
            // 
            this.tStripSeparatorGeofences.Name = "tStripSeparatorGeofences";
            this.tStripSeparatorGeofences.Size = new System.Drawing.Size(251, 6);
            // 
            // tSMenuItemNumberOfTrips
            // 
            this.tSMenuItemNumberOfTrips.Name = "tSMenuItemNumberOfTrips";
            this.tSMenuItemNumberOfTrips.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemNumberOfTrips.Tag = "";
            this.tSMenuItemNumberOfTrips.Text = "Сводка о количестве поездок";
            this.tSMenuItemNumberOfTrips.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tStripSeparatorFuel
            // 
            this.tStripSeparatorFuel.Name = "tStripSeparatorFuel";
            this.tStripSeparatorFuel.Size = new System.Drawing.Size(251, 6);
            // 
            // tSMenuItemSummaryFuelReport
            // 
            this.tSMenuItemSummaryFuelReport.Name = "tSMenuItemSummaryFuelReport";
            this.tSMenuItemSummaryFuelReport.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemSummaryFuelReport.Text = "Сводный отчёт по топливу";
            this.tSMenuItemSummaryFuelReport.Click += new System.EventHandler(this.tSMenuItemReport_Click);
            // 
            // tStripSeparatorGeneric
            // 
            this.tStripSeparatorGeneric.Name = "tStripSeparatorGeneric";
            this.tStripSeparatorGeneric.Size = new System.Drawing.Size(251, 6);
            // 
            // tSMenuItemReportWizard
            // 
            this.tSMenuItemReportWizard.Image = Properties.Resources.report1;
            this.tSMenuItemReportWizard.Name = "tSMenuItemReportWizard";
            this.tSMenuItemReportWizard.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemReportWizard.Text = "Мастер &отчетов";
            this.tSMenuItemReportWizard.Click += new System.EventHandler(this.tSMenuItemReportWizard_Click);
            // 
            // tSMenuItemSettings
            // 
            this.tSMenuItemSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemMaps,
            this.toolStripMenuItemNotifications,
            this.tSMenuItemParameters});
            this.tSMenuItemSettings.Name = "tSMenuItemSettings";
            this.tSMenuItemSettings.Size = new System.Drawing.Size(78, 20);
            this.tSMenuItemSettings.Text = "Настройка";
            this.tSMenuItemSettings.DropDownOpening += new System.EventHandler(this.tSMenuItemSettings_DropDownOpening);
            // 
            // tSMenuItemMaps
            // 
            this.tSMenuItemMaps.Name = "tSMenuItemMaps";
            this.tSMenuItemMaps.Size = new System.Drawing.Size(148, 22);
            this.tSMenuItemMaps.Text = "Карты";
            this.tSMenuItemMaps.Click += new System.EventHandler(this.tSMenuItemMaps_Click);
            // 
            // toolStripMenuItemNotifications
            // 
            this.toolStripMenuItemNotifications.Name = "toolStripMenuItemNotifications";
            this.toolStripMenuItemNotifications.Size = new System.Drawing.Size(148, 22);
            this.toolStripMenuItemNotifications.Text = "Уведомления";
            this.toolStripMenuItemNotifications.Click += new System.EventHandler(this.toolStripMenuItemNotifications_Click);
            // 
            // tSMenuItemParameters
            // 
            this.tSMenuItemParameters.Image = Properties.Resources.settings;
            this.tSMenuItemParameters.Name = "tSMenuItemParameters";
            this.tSMenuItemParameters.Size = new System.Drawing.Size(148, 22);
            this.tSMenuItemParameters.Text = "&Параметры";
            this.tSMenuItemParameters.Click += new System.EventHandler(this.tSMenuItemParameters_Click);
            // 
            // tSMItemHelp
            // 
            this.tSMItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMItemVisitDalrilin,
            this.toolStripSeparator8,
            this.tSMenuItemCheckForUpdates,
            this.toolStripSeparator7,
            this.tSMItemAbout});
            this.tSMItemHelp.Name = "tSMItemHelp";
            this.tSMItemHelp.Size = new System.Drawing.Size(65, 20);
            this.tSMItemHelp.Text = "&Справка";
            // 
            // tSMItemVisitDalrilin
            // 
            this.tSMItemVisitDalrilin.Name = "tSMItemVisitDalrilin";
            this.tSMItemVisitDalrilin.Size = new System.Drawing.Size(255, 22);
            this.tSMItemVisitDalrilin.Text = "Посетить сайт программы";
            this.tSMItemVisitDalrilin.Click += new System.EventHandler(this.tSMItemVisitDalrilin_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(252, 6);
            // 
            // tSMenuItemCheckForUpdates
            // 
            this.tSMenuItemCheckForUpdates.Name = "tSMenuItemCheckForUpdates";
            this.tSMenuItemCheckForUpdates.Size = new System.Drawing.Size(255, 22);
            this.tSMenuItemCheckForUpdates.Text = "Проверить наличие обновлений";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(252, 6);
            // 
            // tSMItemAbout
            // 
            this.tSMItemAbout.Name = "tSMItemAbout";
            this.tSMItemAbout.Size = new System.Drawing.Size(255, 22);
            this.tSMItemAbout.Text = "О программе Навигатор...";
            this.tSMItemAbout.Click += new System.EventHandler(this.tSMItemAbout_Click);
            // 
            // tSMenuItemPhone
            // 
            this.tSMenuItemPhone.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSMenuItemPhone.Image = Properties.Resources.headphone_microphone;
            this.tSMenuItemPhone.Name = "tSMenuItemPhone";
            this.tSMenuItemPhone.Size = new System.Drawing.Size(133, 20);
            this.tSMenuItemPhone.Text = "+7 (555) 010-00-00";
            this.tSMenuItemPhone.ToolTipText = "Отдел технической поддержки";
            // 
            // toolStripAutomaticUpdater
            // 
            this.toolStripAutomaticUpdater.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripAutomaticUpdater.AutoSize = false;
            this.toolStripAutomaticUpdater.BackColor = System.Drawing.Color.Transparent;
            this.toolStripAutomaticUpdater.DaysBetweenChecks = 1;
            this.toolStripAutomaticUpdater.GUID = "08e87c6a-32d5-4fe0-a3ab-ab29e41396e8";
            this.toolStripAutomaticUpdater.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripAutomaticUpdater.Name = "toolStripAutomaticUpdater";
            this.toolStripAutomaticUpdater.Size = new System.Drawing.Size(16, 16);
            this.toolStripAutomaticUpdater.ToolStripItem = this.tSMenuItemCheckForUpdates;
            this.toolStripAutomaticUpdater.Translation.AlreadyUpToDate = "Установлена самая последняя версия";
            this.toolStripAutomaticUpdater.Translation.CancelCheckingMenu = "&Отменить процесс проверки наличия обновлений";
            this.toolStripAutomaticUpdater.Translation.CancelUpdatingMenu = "&Отменить процесс обновления";
            this.toolStripAutomaticUpdater.Translation.ChangesInVersion = "Изменения в версии %version%";
            this.toolStripAutomaticUpdater.Translation.CheckForUpdatesMenu = "&Проверить наличие обновлений";
            this.toolStripAutomaticUpdater.Translation.Checking = "Проверка наличия обновлений";
            this.toolStripAutomaticUpdater.Translation.CloseButton = "Закрыть";
            this.toolStripAutomaticUpdater.Translation.Downloading = "Загрузка обновлений";
            this.toolStripAutomaticUpdater.Translation.DownloadUpdateMenu = "&Загрузка и установка обновлений";
            this.toolStripAutomaticUpdater.Translation.ErrorTitle = "Ошибка";
            this.toolStripAutomaticUpdater.Translation.Extracting = "Распаковка обновлений";
            this.toolStripAutomaticUpdater.Translation.FailedToCheck = "Невозможно проверить обновления.";
            this.toolStripAutomaticUpdater.Translation.FailedToDownload = "Невозможно загрузить обновления.";
            this.toolStripAutomaticUpdater.Translation.FailedToExtract = "Невозможно распаковать обновления.";
            this.toolStripAutomaticUpdater.Translation.HideMenu = "Скрыть";
            this.toolStripAutomaticUpdater.Translation.InstallOnNextStart = "Обновление будет установлено при следующем запуске программы.";
            this.toolStripAutomaticUpdater.Translation.InstallUpdateMenu = "&Установить обновление";
            this.toolStripAutomaticUpdater.Translation.PrematureExitMessage = "Программа обновления была завершена до окончания процесса обновления.";
            this.toolStripAutomaticUpdater.Translation.PrematureExitTitle = "Преждевременное завершение программы обновления";
            this.toolStripAutomaticUpdater.Translation.StopChecking = "Остановить проверку наличия обновлений";
            this.toolStripAutomaticUpdater.Translation.StopDownloading = "Остановить загрузку обновлений";
            this.toolStripAutomaticUpdater.Translation.StopExtracting = "Отменить процесс распаковки";
            this.toolStripAutomaticUpdater.Translation.SuccessfullyUpdated = "Успешно обновлено до версии %version%";
            this.toolStripAutomaticUpdater.Translation.TryAgainLater = "Попытаться позднее";
            this.toolStripAutomaticUpdater.Translation.TryAgainNow = "Попытаться сейчас";
            this.toolStripAutomaticUpdater.Translation.UpdateAvailable = "Обновление готово к установке.";
            this.toolStripAutomaticUpdater.Translation.UpdateFailed = "Невозможно установить обновление.";
            this.toolStripAutomaticUpdater.Translation.UpdateNowButton = "Обновить";
            this.toolStripAutomaticUpdater.Translation.ViewChangesMenu = "Просмотр изменений в версии %version%";
            this.toolStripAutomaticUpdater.Translation.ViewError = "Информация об ошибке";
            this.toolStripAutomaticUpdater.wyUpdateCommandline = null;
            this.toolStripAutomaticUpdater.CloseAppNow += new System.EventHandler(this.toolStripAutomaticUpdater_CloseAppNow);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonPan,
            this.tSButtonZoomToSelected,
            this.toolStripSeparator4,
            this.tSButtonManagingGeofences,
            this.tStripButtonEditGeometry,
            this.tStripButtonNewCircle,
            this.tStripButtonNewPolygon,
            this.tStripButtonNewPolyline,
            this.toolStripSeparator19,
            this.layersToolStripDropDownButton,
            this.toolStripSeparator2,
            this.tSButtonArea,
            this.tSButtonDistance,
            this.tSButtonRouting,
            this.toolStripSeparator20,
            this.tSLabelMap,
            this.tStripSeparatorStopIndex,
            this.tSButtonZoomIn,
            this.tSDropDownButtonZoom,
            this.tSButtonZoomOut,
            this.tSButtonZoomToDefault,
            this.toolStripSeparator3,
            this.tSButtonMap,
            this.toolStripSeparator6,
            this.tSButtonMonitoring,
            this.tSButtonGeofences,
            this.tSButtonDashboard,
            this.toolStripSeparator9,
            this.toolStripButtonMessages});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.toolStrip.Size = new System.Drawing.Size(1008, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 5;
            this.toolStrip.Text = "toolStripMain";
            // 
            // tSButtonPan
            // 
            this.tSButtonPan.Checked = true;
            this.tSButtonPan.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tSButtonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonPan.Image = Properties.Resources.mActionPan;
            this.tSButtonPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonPan.Name = "tSButtonPan";
            this.tSButtonPan.Size = new System.Drawing.Size(23, 22);
            this.tSButtonPan.Text = "toolStripButton8";
            this.tSButtonPan.ToolTipText = "Режим перемещения";
            this.tSButtonPan.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tSButtonZoomToSelected
            // 
            this.tSButtonZoomToSelected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonZoomToSelected.Image = Properties.Resources.zoom_16x16;
            this.tSButtonZoomToSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonZoomToSelected.Name = "tSButtonZoomToSelected";
            this.tSButtonZoomToSelected.Size = new System.Drawing.Size(23, 22);
            this.tSButtonZoomToSelected.Text = "toolStripButton8";
            this.tSButtonZoomToSelected.ToolTipText = "Увеличить выделение";
            this.tSButtonZoomToSelected.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonManagingGeofences
            // 
            this.tSButtonManagingGeofences.CheckOnClick = true;
            this.tSButtonManagingGeofences.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonManagingGeofences.Image = Properties.Resources.map_edit;
            this.tSButtonManagingGeofences.Name = "tSButtonManagingGeofences";
            this.tSButtonManagingGeofences.Size = new System.Drawing.Size(23, 22);
            this.tSButtonManagingGeofences.Text = "Перейти в режим редактирования геозон";
            this.tSButtonManagingGeofences.CheckedChanged += new System.EventHandler(this.tStripButtonManagingGeofences_CheckedChanged);
            // 
            // tStripButtonEditGeometry
            // 
            this.tStripButtonEditGeometry.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tStripButtonEditGeometry.Enabled = false;
            this.tStripButtonEditGeometry.Image = Properties.Resources.moveVertex;
            this.tStripButtonEditGeometry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tStripButtonEditGeometry.Name = "tStripButtonEditGeometry";
            this.tStripButtonEditGeometry.Size = new System.Drawing.Size(23, 22);
            this.tStripButtonEditGeometry.Text = "Редактирование геозон";
            this.tStripButtonEditGeometry.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tStripButtonNewCircle
            // 
            this.tStripButtonNewCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tStripButtonNewCircle.Enabled = false;
            this.tStripButtonNewCircle.Image = Properties.Resources.addCircle;
            this.tStripButtonNewCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tStripButtonNewCircle.Name = "tStripButtonNewCircle";
            this.tStripButtonNewCircle.Size = new System.Drawing.Size(23, 22);
            this.tStripButtonNewCircle.Text = "Создать геозону - круг";
            this.tStripButtonNewCircle.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tStripButtonNewPolygon
            // 
            this.tStripButtonNewPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tStripButtonNewPolygon.Enabled = false;
            this.tStripButtonNewPolygon.Image = Properties.Resources.addPolygon;
            this.tStripButtonNewPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tStripButtonNewPolygon.Name = "tStripButtonNewPolygon";
            this.tStripButtonNewPolygon.Size = new System.Drawing.Size(23, 22);
            this.tStripButtonNewPolygon.Text = "Создать полигон";
            this.tStripButtonNewPolygon.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tStripButtonNewPolyline
            // 
            this.tStripButtonNewPolyline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tStripButtonNewPolyline.Enabled = false;
            this.tStripButtonNewPolyline.Image = Properties.Resources.addPolyline;
            this.tStripButtonNewPolyline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tStripButtonNewPolyline.Name = "tStripButtonNewPolyline";
            this.tStripButtonNewPolyline.Size = new System.Drawing.Size(23, 22);
            this.tStripButtonNewPolyline.Text = "Создание линейной геозоны";
            this.tStripButtonNewPolyline.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(6, 25);
            // 
            // layersToolStripDropDownButton
            // 
            this.layersToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.layersToolStripDropDownButton.Image = Properties.Resources.layers;
            this.layersToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.layersToolStripDropDownButton.Name = "layersToolStripDropDownButton";
            this.layersToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.layersToolStripDropDownButton.Text = "Слои карты";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonArea
            // 
            this.tSButtonArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonArea.Image = Properties.Resources.mActionMeasureArea;
            this.tSButtonArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonArea.Name = "tSButtonArea";
            this.tSButtonArea.Size = new System.Drawing.Size(23, 22);
            this.tSButtonArea.Text = "Площадь";
            this.tSButtonArea.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tSButtonDistance
            // 
            this.tSButtonDistance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonDistance.Image = Properties.Resources.mActionMeasure;
            this.tSButtonDistance.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonDistance.Name = "tSButtonDistance";
            this.tSButtonDistance.Size = new System.Drawing.Size(23, 22);
            this.tSButtonDistance.Text = "Расстояние";
            this.tSButtonDistance.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // tSButtonRouting
            // 
            this.tSButtonRouting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonRouting.Image = Properties.Resources.routing_go_straight_right;
            this.tSButtonRouting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonRouting.Name = "tSButtonRouting";
            this.tSButtonRouting.Size = new System.Drawing.Size(23, 22);
            this.tSButtonRouting.Text = "Маршрут";
            this.tSButtonRouting.Click += new System.EventHandler(this.tSButton_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(6, 25);
            // 
            // tSLabelMap
            // 
            this.tSLabelMap.Name = "tSLabelMap";
            this.tSLabelMap.Size = new System.Drawing.Size(41, 22);
            this.tSLabelMap.Text = "Карта:";
            // 
            // tStripSeparatorStopIndex
            // 
            this.tStripSeparatorStopIndex.Name = "tStripSeparatorStopIndex";
            this.tStripSeparatorStopIndex.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonZoomIn
            // 
            this.tSButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonZoomIn.Image = Properties.Resources.zoom_in_16x16;
            this.tSButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonZoomIn.Name = "tSButtonZoomIn";
            this.tSButtonZoomIn.Size = new System.Drawing.Size(23, 22);
            this.tSButtonZoomIn.Text = "Увеличить масштаб карты";
            this.tSButtonZoomIn.ToolTipText = "Увеличить масштаб карты";
            this.tSButtonZoomIn.Click += new System.EventHandler(this.tSMItemZoomIn_Click);
            // 
            // tSDropDownButtonZoom
            // 
            this.tSDropDownButtonZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemZoom10m,
            this.tSMenuItemZoom15m,
            this.tSMenuItemZoom20m,
            this.tSMenuItemZoom30m,
            this.tSMenuItemZoom50m,
            this.tSMenuItemZoom70m,
            this.toolStripSeparator13,
            this.tSMenuItemZoom100m,
            this.tSMenuItemZoom150m,
            this.tSMenuItemZoom200m,
            this.tSMenuItemZoom300m,
            this.tSMenuItemZoom500m,
            this.tSMenuItemZoom700m,
            this.toolStripSeparator14,
            this.tSMenuItemZoom1km,
            this.tSMenuItemZoom1500m,
            this.tSMenuItemZoom2km,
            this.tSMenuItemZoom3km,
            this.tSMenuItemZoom5km,
            this.tSMenuItemZoom7km,
            this.toolStripSeparator16,
            this.tSMenuItemZoom10km,
            this.tSMenuItemZoom15km,
            this.tSMenuItemZoom20km,
            this.tSMenuItemZoom30km,
            this.tSMenuItemZoom50km,
            this.tSMenuItemZoom70km,
            this.toolStripSeparator17,
            this.tSMenuItemZoom100km,
            this.tSMenuItemZoom150km,
            this.tSMenuItemZoom200km,
            this.tSMenuItemZoom300km,
            this.tSMenuItemZoom500km,
            this.tSMenuItemZoom700km,
            this.toolStripSeparator18,
            this.toolStripMenuItem34});
            this.tSDropDownButtonZoom.Name = "tSDropDownButtonZoom";
            this.tSDropDownButtonZoom.Size = new System.Drawing.Size(56, 22);
            this.tSDropDownButtonZoom.Text = "100 км";
            // 
            // tSMenuItemZoom10m
            // 
            this.tSMenuItemZoom10m.Name = "tSMenuItemZoom10m";
            this.tSMenuItemZoom10m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom10m.Tag = "10";
            this.tSMenuItemZoom10m.Text = "10 м";
            this.tSMenuItemZoom10m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom15m
            // 
            this.tSMenuItemZoom15m.Name = "tSMenuItemZoom15m";
            this.tSMenuItemZoom15m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom15m.Tag = "15";
            this.tSMenuItemZoom15m.Text = "15 м";
            this.tSMenuItemZoom15m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom20m
            // 
            this.tSMenuItemZoom20m.Name = "tSMenuItemZoom20m";
            this.tSMenuItemZoom20m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom20m.Tag = "20";
            this.tSMenuItemZoom20m.Text = "20 м";
            this.tSMenuItemZoom20m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom30m
            // 
            this.tSMenuItemZoom30m.Name = "tSMenuItemZoom30m";
            this.tSMenuItemZoom30m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom30m.Tag = "30";
            this.tSMenuItemZoom30m.Text = "30 м";
            this.tSMenuItemZoom30m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom50m
            // 
            this.tSMenuItemZoom50m.Name = "tSMenuItemZoom50m";
            this.tSMenuItemZoom50m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom50m.Tag = "50";
            this.tSMenuItemZoom50m.Text = "50 м";
            this.tSMenuItemZoom50m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom70m
            // 
            this.tSMenuItemZoom70m.Name = "tSMenuItemZoom70m";
            this.tSMenuItemZoom70m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom70m.Tag = "70";
            this.tSMenuItemZoom70m.Text = "70 м";
            this.tSMenuItemZoom70m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(181, 6);
            // 
            // tSMenuItemZoom100m
            // 
            this.tSMenuItemZoom100m.Name = "tSMenuItemZoom100m";
            this.tSMenuItemZoom100m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom100m.Tag = "100";
            this.tSMenuItemZoom100m.Text = "100 м";
            this.tSMenuItemZoom100m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom150m
            // 
            this.tSMenuItemZoom150m.Name = "tSMenuItemZoom150m";
            this.tSMenuItemZoom150m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom150m.Tag = "150";
            this.tSMenuItemZoom150m.Text = "150 м";
            this.tSMenuItemZoom150m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom200m
            // 
            this.tSMenuItemZoom200m.Name = "tSMenuItemZoom200m";
            this.tSMenuItemZoom200m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom200m.Tag = "200";
            this.tSMenuItemZoom200m.Text = "200 м";
            this.tSMenuItemZoom200m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom300m
            // 
            this.tSMenuItemZoom300m.Name = "tSMenuItemZoom300m";
            this.tSMenuItemZoom300m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom300m.Tag = "300";
            this.tSMenuItemZoom300m.Text = "300 м";
            this.tSMenuItemZoom300m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom500m
            // 
            this.tSMenuItemZoom500m.Name = "tSMenuItemZoom500m";
            this.tSMenuItemZoom500m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom500m.Tag = "500";
            this.tSMenuItemZoom500m.Text = "500 м";
            this.tSMenuItemZoom500m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom700m
            // 
            this.tSMenuItemZoom700m.Name = "tSMenuItemZoom700m";
            this.tSMenuItemZoom700m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom700m.Tag = "700";
            this.tSMenuItemZoom700m.Text = "700 м";
            this.tSMenuItemZoom700m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(181, 6);
            // 
            // tSMenuItemZoom1km
            // 
            this.tSMenuItemZoom1km.Name = "tSMenuItemZoom1km";
            this.tSMenuItemZoom1km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom1km.Tag = "1000";
            this.tSMenuItemZoom1km.Text = "1 км";
            this.tSMenuItemZoom1km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom1500m
            // 
            this.tSMenuItemZoom1500m.Name = "tSMenuItemZoom1500m";
            this.tSMenuItemZoom1500m.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom1500m.Tag = "1500";
            this.tSMenuItemZoom1500m.Text = "1.5 км";
            this.tSMenuItemZoom1500m.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom2km
            // 
            this.tSMenuItemZoom2km.Name = "tSMenuItemZoom2km";
            this.tSMenuItemZoom2km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom2km.Tag = "2000";
            this.tSMenuItemZoom2km.Text = "2 км";
            this.tSMenuItemZoom2km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom3km
            // 
            this.tSMenuItemZoom3km.Name = "tSMenuItemZoom3km";
            this.tSMenuItemZoom3km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom3km.Tag = "3000";
            this.tSMenuItemZoom3km.Text = "3 км";
            this.tSMenuItemZoom3km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom5km
            // 
            this.tSMenuItemZoom5km.Name = "tSMenuItemZoom5km";
            this.tSMenuItemZoom5km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom5km.Tag = "5000";
            this.tSMenuItemZoom5km.Text = "5 км";
            this.tSMenuItemZoom5km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom7km
            // 
            this.tSMenuItemZoom7km.Name = "tSMenuItemZoom7km";
            this.tSMenuItemZoom7km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom7km.Tag = "7000";
            this.tSMenuItemZoom7km.Text = "7 км";
            this.tSMenuItemZoom7km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(181, 6);
            // 
            // tSMenuItemZoom10km
            // 
            this.tSMenuItemZoom10km.Name = "tSMenuItemZoom10km";
            this.tSMenuItemZoom10km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom10km.Tag = "10000";
            this.tSMenuItemZoom10km.Text = "10 км";
            this.tSMenuItemZoom10km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom15km
            // 
            this.tSMenuItemZoom15km.Name = "tSMenuItemZoom15km";
            this.tSMenuItemZoom15km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom15km.Tag = "15000";
            this.tSMenuItemZoom15km.Text = "15 км";
            this.tSMenuItemZoom15km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom20km
            // 
            this.tSMenuItemZoom20km.Name = "tSMenuItemZoom20km";
            this.tSMenuItemZoom20km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom20km.Tag = "20000";
            this.tSMenuItemZoom20km.Text = "20 км";
            this.tSMenuItemZoom20km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom30km
            // 
            this.tSMenuItemZoom30km.Name = "tSMenuItemZoom30km";
            this.tSMenuItemZoom30km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom30km.Tag = "30000";
            this.tSMenuItemZoom30km.Text = "30 км";
            this.tSMenuItemZoom30km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom50km
            // 
            this.tSMenuItemZoom50km.Name = "tSMenuItemZoom50km";
            this.tSMenuItemZoom50km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom50km.Tag = "50000";
            this.tSMenuItemZoom50km.Text = "50 км";
            this.tSMenuItemZoom50km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom70km
            // 
            this.tSMenuItemZoom70km.Name = "tSMenuItemZoom70km";
            this.tSMenuItemZoom70km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom70km.Tag = "70000";
            this.tSMenuItemZoom70km.Text = "70 км";
            this.tSMenuItemZoom70km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(181, 6);
            // 
            // tSMenuItemZoom100km
            // 
            this.tSMenuItemZoom100km.Name = "tSMenuItemZoom100km";
            this.tSMenuItemZoom100km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom100km.Tag = "100000";
            this.tSMenuItemZoom100km.Text = "100 км";
            this.tSMenuItemZoom100km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom150km
            // 
            this.tSMenuItemZoom150km.Name = "tSMenuItemZoom150km";
            this.tSMenuItemZoom150km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom150km.Tag = "150000";
            this.tSMenuItemZoom150km.Text = "150 км";
            this.tSMenuItemZoom150km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom200km
            // 
            this.tSMenuItemZoom200km.Name = "tSMenuItemZoom200km";
            this.tSMenuItemZoom200km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom200km.Tag = "200000";
            this.tSMenuItemZoom200km.Text = "200 км";
            this.tSMenuItemZoom200km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom300km
            // 
            this.tSMenuItemZoom300km.Name = "tSMenuItemZoom300km";
            this.tSMenuItemZoom300km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom300km.Tag = "300000";
            this.tSMenuItemZoom300km.Text = "300 км";
            this.tSMenuItemZoom300km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom500km
            // 
            this.tSMenuItemZoom500km.Name = "tSMenuItemZoom500km";
            this.tSMenuItemZoom500km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom500km.Tag = "500000";
            this.tSMenuItemZoom500km.Text = "500 км";
            this.tSMenuItemZoom500km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // tSMenuItemZoom700km
            // 
            this.tSMenuItemZoom700km.Name = "tSMenuItemZoom700km";
            this.tSMenuItemZoom700km.Size = new System.Drawing.Size(184, 22);
            this.tSMenuItemZoom700km.Tag = "700000";
            this.tSMenuItemZoom700km.Text = "700 км";
            this.tSMenuItemZoom700km.Click += new System.EventHandler(this.tSMenuItemZoom_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(184, 22);
            this.toolStripMenuItem34.Text = "Исходный масштаб";
            this.toolStripMenuItem34.Click += new System.EventHandler(this.tSButtonZoomToDefault_Click);
            // 
            // tSButtonZoomOut
            // 
            this.tSButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonZoomOut.Image = Properties.Resources.zoom_out_16x16;
            this.tSButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonZoomOut.Name = "tSButtonZoomOut";
            this.tSButtonZoomOut.Size = new System.Drawing.Size(23, 22);
            this.tSButtonZoomOut.Text = "Уменьшить масштаб карты";
            this.tSButtonZoomOut.ToolTipText = "Уменьшить масштаб карты";
            this.tSButtonZoomOut.Click += new System.EventHandler(this.tSMItemZoomOut_Click);
            // 
            // tSButtonZoomToDefault
            // 
            this.tSButtonZoomToDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonZoomToDefault.Image = Properties.Resources.home;
            this.tSButtonZoomToDefault.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonZoomToDefault.Name = "tSButtonZoomToDefault";
            this.tSButtonZoomToDefault.Size = new System.Drawing.Size(23, 22);
            this.tSButtonZoomToDefault.Text = "Вернуть исходный масштаб";
            this.tSButtonZoomToDefault.ToolTipText = "Вернуть исходный масштаб";
            this.tSButtonZoomToDefault.Click += new System.EventHandler(this.tSButtonZoomToDefault_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonMap
            // 
            this.tSButtonMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonMap.Image = Properties.Resources.map;
            this.tSButtonMap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonMap.Name = "tSButtonMap";
            this.tSButtonMap.Size = new System.Drawing.Size(23, 22);
            this.tSButtonMap.Text = "toolStripButton1";
            this.tSButtonMap.ToolTipText = "Карта";
            this.tSButtonMap.Click += new System.EventHandler(this.tSMItemMap_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonMonitoring
            // 
            this.tSButtonMonitoring.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonMonitoring.Image = Properties.Resources.unordered_list_16x16;
            this.tSButtonMonitoring.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonMonitoring.Name = "tSButtonMonitoring";
            this.tSButtonMonitoring.Size = new System.Drawing.Size(23, 22);
            this.tSButtonMonitoring.Click += new System.EventHandler(this.tSMenuItemMonitoring_Click);
            // 
            // tSButtonGeofences
            // 
            this.tSButtonGeofences.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonGeofences.Image = Properties.Resources.shape;
            this.tSButtonGeofences.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonGeofences.Name = "tSButtonGeofences";
            this.tSButtonGeofences.Size = new System.Drawing.Size(23, 22);
            this.tSButtonGeofences.ToolTipText = "Геозоны";
            this.tSButtonGeofences.Click += new System.EventHandler(this.tSMenuItemGeofences_Click);
            // 
            // tSButtonDashboard
            // 
            this.tSButtonDashboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonDashboard.Image = Properties.Resources.dashboard;
            this.tSButtonDashboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonDashboard.Name = "tSButtonDashboard";
            this.tSButtonDashboard.Size = new System.Drawing.Size(23, 22);
            this.tSButtonDashboard.ToolTipText = "Информация по объекту";
            this.tSButtonDashboard.Click += new System.EventHandler(this.tSMenuItemDashboard_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonMessages
            // 
            this.toolStripButtonMessages.Image = Properties.Resources.mail_disabled;
            this.toolStripButtonMessages.Name = "toolStripButtonMessages";
            this.toolStripButtonMessages.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonMessages.ToolTipText = "Уведомления";
            this.toolStripButtonMessages.Click += new System.EventHandler(this.toolStripButtonMessages_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.AutoSize = false;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSDropDownButtonLatLon,
            this.toolStripStatusLabelSpring,
            this.tSStatusLabelTrackInfo,
            this.tSStatusLabelImageState,
            this.tSProgressBar,
            this.tSStatusLabelConnectionStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 708);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.Size = new System.Drawing.Size(1008, 22);
            this.statusStrip.TabIndex = 6;
            // 
            // tSDropDownButtonLatLon
            // 
            this.tSDropDownButtonLatLon.AutoSize = false;
            this.tSDropDownButtonLatLon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tSDropDownButtonLatLon.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemLatLon1,
            this.tSMenuItemLatLon2,
            this.tSMenuItemLatLon3,
            this.tSMenuItemLatLon4});
            this.tSDropDownButtonLatLon.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.tSDropDownButtonLatLon.Name = "tSDropDownButtonLatLon";
            this.tSDropDownButtonLatLon.Padding = new System.Windows.Forms.Padding(3);
            this.tSDropDownButtonLatLon.Size = new System.Drawing.Size(300, 17);
            this.tSDropDownButtonLatLon.Text = "Широта:";
            this.tSDropDownButtonLatLon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tSMenuItemLatLon1
            // 
            this.tSMenuItemLatLon1.Checked = true;
            this.tSMenuItemLatLon1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tSMenuItemLatLon1.Name = "tSMenuItemLatLon1";
            this.tSMenuItemLatLon1.Size = new System.Drawing.Size(67, 22);
            this.tSMenuItemLatLon1.Click += new System.EventHandler(this.tSMenuItemLatLon_Click);
            // 
            // tSMenuItemLatLon2
            // 
            this.tSMenuItemLatLon2.Name = "tSMenuItemLatLon2";
            this.tSMenuItemLatLon2.Size = new System.Drawing.Size(67, 22);
            this.tSMenuItemLatLon2.Click += new System.EventHandler(this.tSMenuItemLatLon_Click);
            // 
            // tSMenuItemLatLon3
            // 
            this.tSMenuItemLatLon3.Name = "tSMenuItemLatLon3";
            this.tSMenuItemLatLon3.Size = new System.Drawing.Size(67, 22);
            this.tSMenuItemLatLon3.Click += new System.EventHandler(this.tSMenuItemLatLon_Click);
            // 
            // tSMenuItemLatLon4
            // 
            this.tSMenuItemLatLon4.Name = "tSMenuItemLatLon4";
            this.tSMenuItemLatLon4.Size = new System.Drawing.Size(67, 22);
            this.tSMenuItemLatLon4.Click += new System.EventHandler(this.tSMenuItemLatLon_Click);
            // 
            // toolStripStatusLabelSpring
            // 
            this.toolStripStatusLabelSpring.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.toolStripStatusLabelSpring.Name = "toolStripStatusLabelSpring";
            this.toolStripStatusLabelSpring.Padding = new System.Windows.Forms.Padding(3);
            this.toolStripStatusLabelSpring.Size = new System.Drawing.Size(664, 17);
            this.toolStripStatusLabelSpring.Spring = true;
            // 
            // tSStatusLabelTrackInfo
            // 
            this.tSStatusLabelTrackInfo.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tSStatusLabelTrackInfo.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.tSStatusLabelTrackInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tSStatusLabelTrackInfo.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.tSStatusLabelTrackInfo.Name = "tSStatusLabelTrackInfo";
            this.tSStatusLabelTrackInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tSStatusLabelTrackInfo.Size = new System.Drawing.Size(160, 17);
            this.tSStatusLabelTrackInfo.Text = "Запрос данных с сервера ";
            this.tSStatusLabelTrackInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tSStatusLabelTrackInfo.Visible = false;
            // 
            // tSStatusLabelImageState
            // 
            this.tSStatusLabelImageState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSStatusLabelImageState.Image = Properties.Resources.synchronize16;
            this.tSStatusLabelImageState.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.tSStatusLabelImageState.Name = "tSStatusLabelImageState";
            this.tSStatusLabelImageState.Size = new System.Drawing.Size(16, 17);
            this.tSStatusLabelImageState.Visible = false;
            // 
            // tSProgressBar
            // 
            this.tSProgressBar.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.tSProgressBar.MarqueeAnimationSpeed = 200;
            this.tSProgressBar.Name = "tSProgressBar";
            this.tSProgressBar.Size = new System.Drawing.Size(100, 16);
            this.tSProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.tSProgressBar.Visible = false;
            // 
            // tSStatusLabelConnectionStatus
            // 
            this.tSStatusLabelConnectionStatus.AutoSize = false;
            this.tSStatusLabelConnectionStatus.AutoToolTip = true;
            this.tSStatusLabelConnectionStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSStatusLabelConnectionStatus.Image = Properties.Resources.network_idle;
            this.tSStatusLabelConnectionStatus.Margin = new System.Windows.Forms.Padding(5, 3, 2, 2);
            this.tSStatusLabelConnectionStatus.Name = "tSStatusLabelConnectionStatus";
            this.tSStatusLabelConnectionStatus.Size = new System.Drawing.Size(16, 17);
            // 
            // dockPanel
            // 
            this.dockPanel.DefaultFloatWindowSize = new System.Drawing.Size(282, 316);
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockLeftPortion = 310D;
            this.dockPanel.Location = new System.Drawing.Point(0, 49);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(1008, 659);
            this.dockPanel.TabIndex = 0;
            this.dockPanel.ActiveDocumentChanged += new System.EventHandler(this.dockPanel_ActiveDocumentChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Навигатор";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Disposed in Dispose when it is non-null; this form leaves it null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemAdministration;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDrivers;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemEquipments;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonPan;
        private System.Windows.Forms.ToolStripButton tSButtonZoomIn;
        private System.Windows.Forms.ToolStripButton tSButtonZoomOut;
        private System.Windows.Forms.ToolStripButton tSButtonZoomToDefault;
        private System.Windows.Forms.ToolStripButton tSButtonZoomToSelected;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tSMtemView;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemMonitoring;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDashboard;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemMap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tSStatusLabelTrackInfo;
        private System.Windows.Forms.ToolStripProgressBar tSProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel tSStatusLabelImageState;
        private System.Windows.Forms.ToolStripButton tSButtonMonitoring;
        private System.Windows.Forms.ToolStripButton tSButtonDashboard;
        /// <summary>
        /// Hosts every child document; its layout is saved on close and restored at load.
        /// </summary>
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
        private System.Windows.Forms.ToolStripMenuItem tSMItemPan;
        private System.Windows.Forms.ToolStripMenuItem tSMItemZoomToSelected;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tSMItemZoomIn;
        private System.Windows.Forms.ToolStripMenuItem tSMItemZoomOut;
        private System.Windows.Forms.ToolStripMenuItem tSMItemDefaultZoom;
        private System.Windows.Forms.ToolStripStatusLabel tSStatusLabelConnectionStatus;
        private System.Windows.Forms.ToolStripButton tSButtonDistance;
        private System.Windows.Forms.ToolStripMenuItem tSMItemHelp;
        private System.Windows.Forms.ToolStripMenuItem tSMItemVisitDalrilin;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tSMItemAbout;
        private System.Windows.Forms.ToolStripButton tStripButtonEditGeometry;
        private System.Windows.Forms.ToolStripButton tStripButtonNewCircle;
        private System.Windows.Forms.ToolStripButton tStripButtonNewPolygon;
        /// <summary>
        /// The text is rewritten by UpdateZoomValue, and its items set the map scale through their
        /// Tag.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton tSDropDownButtonZoom;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom10m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom15m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom20m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom30m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom50m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom70m;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom100m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom150m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom200m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom300m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom500m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom700m;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom1km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom1500m;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom2km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom3km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom5km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom7km;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom10km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom15km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom20km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom30km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom50km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom70km;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom100km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom150km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom200km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom300km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom500km;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemZoom700km;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem34;
        /// <summary>
        /// The text mirrors the checked item of the four coordinate formats. The index of the
        /// checked item is persisted as PositionDataFormat.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton tSDropDownButtonLatLon;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemLatLon1;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemLatLon2;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemLatLon3;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemLatLon4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripButton tSButtonManagingGeofences;
        private System.Windows.Forms.ToolStripDropDownButton layersToolStripDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        /// <summary>
        /// The dropdown contents are rebuilt on every opening; these fields keep the fixed items
        /// alive between rebuilds.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReport;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReportWizard;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemSettings;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemParameters;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemMaps;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReportOnTheHistoryOfDisplacement;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDriverLabourReport;
        /// <summary>
        /// The per-map toolbar items go right after this label.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel tSLabelMap;
        /// <summary>
        /// Marks the end of the per-map toolbar slot for dockPanel_ActiveDocumentChanged.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorStopIndex;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemCheckForUpdates;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        /// <summary>
        /// Configured in InitializeUpdater; its CloseAppNow event closes this form.
        /// </summary>
        private wyDay.Controls.ToolStripAutomaticUpdater toolStripAutomaticUpdater;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemGeofences;
        private System.Windows.Forms.ToolStripButton tSButtonMap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton tSButtonGeofences;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemSummaryFuelReport;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSpring;
        private System.Windows.Forms.ToolStripButton tSButtonRouting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorGeneric;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemNumberOfTrips;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonMessages;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorGeofences;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorFuel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNotifications;
        private System.Windows.Forms.ToolStripButton tSButtonArea;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemPhone;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFuelTransactions;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFuelCards;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemTrailers;
        private System.Windows.Forms.ToolStripButton tStripButtonNewPolyline;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFuelCardGroups;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFuelPolicies;
    }
}
