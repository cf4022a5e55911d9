/*
 * Extends the map's pan tool so that equipment markers on the equipment layer can be clicked
 * instead of dragging the map. A left click on a marker group selects its only unit, or pops up a
 * pick list when several units overlap. A right click on a group that contains the selected unit
 * opens a marker menu. Its follow, new-map, report and track actions all work on the layer's
 * SelectedEquipment, not on the clicked marker itself. Clicks that miss every marker, and all
 * clicks while the layer is disabled, fall through to the base pan behaviour. The _clickOnMarker
 * flag links MouseDown to MouseMove and MouseUp, so a press that starts on a marker never pans.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track.Views;
using Dalrilin.Reports;
using Dalrilin.Reports.Deprecated;
using Dalrilin.Reports.UI;
using Dalrilin.UI;
using Dalrilin.UI.MainView;
using Dalrilin.UI.Track;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalrilin.GIS.Tools
{
    public class EquipmentPanTool : PanTool
    {
        #region Fields

        private static readonly Logger _logger = LogManager.GetLogger("DALRILIN");

        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly MainForm _formMain;
        private readonly FormMonitoring _formMonitoring;
        private readonly EquipmentLayer _equipmentLayer;

        /// <summary>
        /// Set only by a left MouseDown on a marker group and cleared by the next MouseUp. While it
        /// is set, drag moves are not passed to the pan tool, and MouseUp resets the cursor instead
        /// of ending a pan.
        /// </summary>
        private bool _clickOnMarker;

        /// <summary>
        /// Pick list for overlapping markers. The same strip is reused, and its items are rebuilt
        /// on every multi-marker left click.
        /// </summary>
        private readonly ContextMenuStrip _contextMenu = new ContextMenuStrip();
        /// <summary>
        /// Right-click menu for the selected unit. Its fixed items are added once in Initialize;
        /// only the Reports submenu changes each time it opens.
        /// </summary>
        private readonly ContextMenuStrip _contextMenuMarker = new ContextMenuStrip();
        private readonly ToolStripMenuItem tSMenuItemFollow = new ToolStripMenuItem();
        private readonly ToolStripMenuItem tSMenuItemShowInNewMap = new ToolStripMenuItem();
        private readonly ToolStripSeparator _toolStripSeparator2 = new ToolStripSeparator();
        private readonly ToolStripMenuItem _tSMenuItemReports = new ToolStripMenuItem();
        /// <summary>
        /// Not placed in any menu by Initialize. _contextMenuMarker_Opening adds it to the Reports
        /// submenu only when the equipment has no "reports" property.
        /// </summary>
        private readonly ToolStripMenuItem tSMenuItemReportOnTheHistoryOfDisplacement = new ToolStripMenuItem();
        private readonly ToolStripMenuItem tSMenuItemShowTrack = new ToolStripMenuItem();

        #endregion

        public EquipmentPanTool
        (
            IUiAggregateService uiAggregateService,
            IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService,
            MainForm formMain,
            FormMonitoring formMonitoring,
            EquipmentLayer equipmentLayer,
            EditableLayer editableLayer
        )
            : base(uiAggregateService, editableLayer)
        {
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;

            // _uiAggregateService comes from the base class. It is already set here because the
            // base constructor runs before this body.
            _equipmentRepository = _uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;

            _formMain = formMain;
            _formMonitoring = formMonitoring;
            _equipmentLayer = equipmentLayer;

            // Runs last, so the menu handlers it wires up can rely on every injected field being
            // assigned.
            Initialize();
        }

        #region Methods

        private void Initialize()
        {
            // Hooked to Opening rather than built once, so the Reports submenu always reflects the
            // current selection.
            _contextMenuMarker.Opening += _contextMenuMarker_Opening;

            _contextMenuMarker.Items.AddRange
            (
                new ToolStripItem[]
                {
                    tSMenuItemFollow,
                    tSMenuItemShowInNewMap,
                    _toolStripSeparator2,
                    _tSMenuItemReports,
                    tSMenuItemShowTrack
                }
            );

            tSMenuItemFollow.Image = Dalrilin.Properties.Resources.follow;
            tSMenuItemFollow.Text = "Следовать за выбранными";
            tSMenuItemFollow.Click += tSMenuItemFollow_Click;

            tSMenuItemShowInNewMap.Image = Dalrilin.Properties.Resources.map_new;
            tSMenuItemShowInNewMap.Text = "Показать в новом окне";
            tSMenuItemShowInNewMap.Click += tSMenuItemShowInNewMap_Click;

            _tSMenuItemReports.Text = "Отчеты";

            tSMenuItemReportOnTheHistoryOfDisplacement.Text = "Отчет об истории перемещений";
            tSMenuItemReportOnTheHistoryOfDisplacement.Click += reportTSMenuItem_Click;

            tSMenuItemShowTrack.Image = Dalrilin.Properties.Resources.navigation_icon;
            tSMenuItemShowTrack.Text = "Построить трек";
            tSMenuItemShowTrack.Click += tSMenuItemShowTrack_Click;
        }

        #endregion

        #region PanTool

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_equipmentLayer.Enabled)
                {
                    // Takes the first group that IsVisible reports as under the point. When groups
                    // overlap, the one earlier in the layer's order wins.
                    var markerGroup = _equipmentLayer.FirstOrDefault(u => u.IsVisible(e.Location));

                    if (markerGroup != null)
                    {
                        _clickOnMarker = true;

                        // One unit is selected directly. A larger group needs the user to choose,
                        // so it shows the pick list instead.
                        if (markerGroup.Count == 1)
                        {
                            _equipmentLayer.SelectedEquipment = markerGroup.First().EquipmentId;
                        }

                        else if (markerGroup.Count > 1)
                        {
                            // Old items are removed and disposed one at a time before the list is
                            // refilled. This keeps repeated clicks from piling up entries.
                            while (_contextMenu.Items.Count > 0)
                            {
                                var menuItem = _contextMenu.Items[0];
                                _contextMenu.Items.RemoveAt(0);
                                menuItem.Dispose();
                            }                            

                            // Lists at most 15 units. With 20 markers stacked at one spot, the
                            // last 5 cannot be picked from this menu.
                            foreach (var equipmentMaker in markerGroup.Take(15))
                            {
                                // Uses Icon when it is set and otherwise Image. Checked marks the
                                // unit that is already selected. Tag carries the id that
                                // EquipmentToolStripMenuItem_Click reads back.
                                var toolStripMenuItem = new ToolStripMenuItem
                                    (
                                        equipmentMaker.Name,
                                        equipmentMaker.Icon ?? equipmentMaker.Image,
                                        EquipmentToolStripMenuItem_Click
                                    )
                                {
                                    Checked = equipmentMaker.EquipmentId == _equipmentLayer.SelectedEquipment,
                                    Tag = equipmentMaker.EquipmentId
                                };
                                _contextMenu.Items.Add(toolStripMenuItem);
                            }

                            // The click point is in map-control coordinates, and
                            // ContextMenuStrip.Show(Point) expects screen coordinates, so it is
                            // converted first.
                            _contextMenu.Show(_map.Control.PointToScreen(e.Location));
                        }
                    }
                    else
                    {
                        base.MouseDown(e);
                    }
                }
                else
                {
                    base.MouseDown(e);
                }
            }

            else if (e.Button == MouseButtons.Right)
            {
                if (_equipmentLayer.Enabled)
                {
                    var markerGroup = _equipmentLayer.FirstOrDefault(u => u.IsVisible(e.Location));

                    if (markerGroup != null)
                    {
                        // The marker menu appears only when the group holds the selected unit,
                        // because every item acts on SelectedEquipment. Right-clicking any other
                        // group goes to the pan tool instead.
                        if (markerGroup.Any(el => el.EquipmentId == _equipmentLayer.SelectedEquipment))
                        {
                            _contextMenuMarker.Show(_map.Control.PointToScreen(e.Location));
                        }

                        else
                        {
                            base.MouseDown(e);
                        }
                    }
                    else
                    {
                        base.MouseDown(e);
                    }
                }
                else
                {
                    base.MouseDown(e);
                }
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            // With no button held, the handler only updates the cursor. Over a marker it shows a
            // hand and skips the base handler; elsewhere it restores the pan cursor and lets the
            // base run.
            if (e.Button == MouseButtons.None)
            {
                if (_equipmentLayer.Enabled && _equipmentLayer.Any(u => u.IsVisible(e.Location)))
                {
                    _map.Control.Cursor = Cursors.Hand;
                }

                else
                {
                    _map.Control.Cursor = PanTool._cursorDefault;

                    base.MouseMove(e);
                }
            }
            else
            {
                // A drag that began on a marker is swallowed, so the map does not pan under it.
                if (!_clickOnMarker) base.MouseMove(e);
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            // A MouseUp that ends a marker click is consumed here, so the base tool never sees the
            // release of a press it never saw.
            if (_clickOnMarker)
            {
                _clickOnMarker = false;

                _map.Control.Cursor = PanTool._cursorDefault;
            }
            else
            {
                base.MouseUp(e);
            }
        }

        #endregion

        private void EquipmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem toolStripMenuItem)
            {
                // The unboxing cast needs Tag to hold a long, as set from EquipmentId in
                // MouseDown.
                _equipmentLayer.SelectedEquipment = (long)toolStripMenuItem.Tag;
            }
        }

        private void _contextMenuMarker_Opening(object sender, CancelEventArgs e)
        {
            // With nothing selected, the handler returns before clearing, so the Reports submenu
            // keeps whatever it held from the last opening.
            if (!_equipmentLayer.SelectedEquipment.HasValue)
                return;

            // The equipment is fetched again on each opening, so the submenu follows its current
            // properties.
            var equipment = _equipmentRepository.GetById(_equipmentLayer.SelectedEquipment.Value);
            var reportsRepository = _uiAggregateService.ReportsRepository;

            while(_tSMenuItemReports.DropDownItems.Count > 0)
            {
                var menuItem = _tSMenuItemReports.DropDownItems[0];
                _tSMenuItemReports.DropDownItems.RemoveAt(0);
                menuItem.Dispose();
            }

            // "reports" is a JSON token read as a Guid array. Repository reports whose Guid is
            // listed are added in the repository's order, not the array's. A JSON null gives a
            // null array, and the submenu stays empty.
            if (equipment.Properties.TryGetValue("reports", out var reportsToken))
            {
                var reportGds = reportsToken.ToObject<Guid[]>();

                foreach (var reportInfo in reportsRepository.GetReports())
                {
                    if (reportGds != null && reportGds.Contains(reportInfo.Guid))
                    {
                        var toolStripMenuItem = new ToolStripMenuItem();
                        toolStripMenuItem.Text = reportInfo.Name;
                        toolStripMenuItem.Tag = reportInfo;
                        toolStripMenuItem.Click += tSMenuItemReport_Click;
                        _tSMenuItemReports.DropDownItems.Add(toolStripMenuItem);
                    }
                }
            }
            else if (reportsRepository.GetReports().Any())
            {
                _tSMenuItemReports.DropDownItems.AddRange(new ToolStripItem[] { tSMenuItemReportOnTheHistoryOfDisplacement });
                // The submenu was just cleared, so the history item sits at index 0. Each group is
                // inserted after this position.
                var index = _tSMenuItemReports.DropDownItems.IndexOf(tSMenuItemReportOnTheHistoryOfDisplacement);

                var reportGds = new List<Guid>()
                {
                    new Guid("A001509D-A94F-4A5A-ACDD-D285CF21700B"),
                    new Guid("0070B030-4581-4D73-8D46-7E5FD5E9BFB2"),
                };

                // Each call returns the position of the last item it inserted, so the next group
                // follows on. If both reports here exist, they land at 1 and 2 and the call
                // returns 2. The next group then puts its separator at 3 and its reports at 4 and
                // 5.
                index = InsertMenuItems(reportsRepository, reportGds, index);

                reportGds = new List<Guid>()
                {
                    new Guid("7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC"),
                    new Guid("6B8A7231-61F0-4B36-885E-07D746A822B4"),
                };

                // true asks for a separator before this group. It is inserted only if at least one
                // of the group's reports exists, so a missing group leaves no empty separator.
                index = InsertMenuItems(reportsRepository, reportGds, index, true);

                reportGds = new List<Guid>() 
                {
                    new Guid("88BBE907-9E5B-445B-B1D0-D290A19B7BCA"),
                    new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B"),
                };

                index = InsertMenuItems(reportsRepository, reportGds, index, true);

                reportGds = new List<Guid>()
                {
                    new Guid("933460BD-EA2D-406E-9C53-6F80C15C51D9"),
                };

                index = InsertMenuItems(reportsRepository, reportGds, index, true);
            }
        }

        /// <summary>
        /// Walks every repository report in repository order. Each report whose Guid is in
        /// reportGds goes right after index, and the pre-increment keeps the insertions next to
        /// each other. addSeparator is a local copy cleared after its first use, so each call adds
        /// at most one separator. The result is the last position used, or the unchanged index when
        /// nothing matched.
        /// </summary>
        private int InsertMenuItems(IReportsRepository reportsRepository, List<Guid> reportGds, int index, bool addSeparator = false)
        {
            foreach (var reportInfo in reportsRepository.GetReports())
            {
                if (reportGds.Contains(reportInfo.Guid))
                {
                    var toolStripMenuItem = new ToolStripMenuItem();
                    toolStripMenuItem.Text = reportInfo.Name;
                    toolStripMenuItem.Tag = reportInfo;
                    toolStripMenuItem.Click += tSMenuItemReport_Click;

                    if (addSeparator)
                    {
                        _tSMenuItemReports.DropDownItems.Insert(++index, new ToolStripSeparator());
                        addSeparator = false;
                    }

                    _tSMenuItemReports.DropDownItems.Insert(++index, toolStripMenuItem);
                }
            }

            return index;
        }

        /// <summary>
        /// Opens the report wizard for the selected unit. The report type passed in is the runtime
        /// type of the ReportInfo in the item's Tag, or null when Tag is not a ReportInfo.
        /// </summary>
        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            if (_equipmentLayer.SelectedEquipment.HasValue)
            {
                using (var formReportWizard = new FormReportWizard(
                    _wizardPageAggregateService,
                    (((ToolStripMenuItem)sender).Tag as ReportInfo)?.GetType(),
                    new List<long> { _equipmentLayer.SelectedEquipment.Value },
                    ItemType.Equipment))
                {
                    if (formReportWizard.ShowDialog() == DialogResult.OK && formReportWizard.ReportParameters != null)
                    {
                        // NumberOfQueries goes up before the await and down in finally. The count
                        // therefore returns to its old value whether the dispatch succeeds, yields
                        // null or throws.
                        _formMain.NumberOfQueries++;

                        try
                        {
                            // GetReportData runs the dispatch on a pool thread. In WinForms the
                            // await resumes on the UI thread, so the rendering and the preview
                            // form below are created there.
                            var reportData = await GetReportData(formReportWizard.ReportParameters);

                            // Null report data shows nothing and gives no message.
                            if (reportData != null)
                            {
                                var reportRenderer = new Dalrilin.Reports.ReportRenderer();
                                StiReport stiReport = reportRenderer.Render(reportData);

                                var shipReportPreview = new FormShipReportPreview(_formMain, _uiAggregateService,
                                    _reportDispatcher, _reportHandlerAggregateService);
                                shipReportPreview.SetReport(stiReport);
                                shipReportPreview.Show(_formMain.DockPanel);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any failure is logged and reported in a message box but not
                            // rethrown. An exception escaping an async void handler would go to
                            // the UI thread's context.
                            _logger.Warn(exception, "Ошибка при формировании отчета");

                            MessageBox.Show("Не удалось выполнить запрос. Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Бета Трекинг\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        finally
                        {
                            _formMain.NumberOfQueries--;
                        }
                    }
                }
            }
        }

        private void tSMenuItemFollow_Click(object sender, EventArgs e)
        {
            // Reuses the monitoring form's own follow handler, passing a null sender and empty
            // event args.
            _formMonitoring.tSMenuItemFollow_Click(null, EventArgs.Empty);
        }

        private void tSMenuItemShowInNewMap_Click(object sender, EventArgs e)
        {
            if (!_equipmentLayer.SelectedEquipment.HasValue)
                return;

            // The name dialog is pre-filled with the equipment's ToString when it exists. Only
            // when the user confirms does a new map window open, with the entered name and just
            // this unit.
            using (var form = new FormName())
            {
                var equipment = _equipmentRepository.GetById(_equipmentLayer.SelectedEquipment.Value);
                if (equipment != null)
                {
                    form.GroupName = equipment.ToString();
                }

                if (form.ShowDialog() == DialogResult.OK)
                {
                    var formLocation = new FormLocationMap(
                        _formMain,
                        _formMonitoring,
                        _uiAggregateService,
                        _wizardPageAggregateService,
                        _reportDispatcher,
                        _reportHandlerAggregateService,
                        name: form.GroupName,
                        equipmentIDs: new List<long> { _equipmentLayer.SelectedEquipment.Value });
                    formLocation.Show(_formMain.DockPanel);
                }
            }
        }

        private void reportTSMenuItem_Click(object sender, EventArgs e)
        {
            if (!_equipmentLayer.SelectedEquipment.HasValue)
                return;

            EReportType reportType;

            // Only the history-of-displacement item is mapped to a report type. Any other sender
            // throws NotImplementedException.
            if (sender == tSMenuItemReportOnTheHistoryOfDisplacement)
            {
                reportType = EReportType.ReportOnTheHistoryOfDisplacement;
            }
            else throw new NotImplementedException();

            // The wizard is shown modally and disposed when it closes.
            using (var frm = new ReportWizardForm(_formMain, _uiAggregateService, _wizardPageAggregateService,
                _reportDispatcher, _reportHandlerAggregateService, reportType, new List<long> { _equipmentLayer.SelectedEquipment.Value }))
                frm.ShowDialog();
        }

        private void tSMenuItemShowTrack_Click(object sender, EventArgs e)
        {
            if (!_equipmentLayer.SelectedEquipment.HasValue)
                return;

            using (var formPeriod = new FormPeriod(true))
            {
                formPeriod.MaxSelectionCount = 31;

                if (formPeriod.ShowDialog() != DialogResult.OK)
                    return;

                // Confirming without both ends of the period builds no track.
                if (formPeriod.From == null || formPeriod.Till == null)
                    return;

                var equipment = _equipmentRepository.GetById(_equipmentLayer.SelectedEquipment.Value);

                ITrackForm trackForm;
                // The "views" property lists view Guids. Each concrete type in ViewBase's assembly
                // whose direct base is ViewBase is created with the equipment id, and kept only if
                // its Id is listed. Deeper subclasses are skipped. Each such type needs a
                // constructor that accepts that id.
                if (equipment.Properties.TryGetValue("views", out var viewsToken))
                {
                    var viewList = new List<ViewBase>();
                    var viewGds = viewsToken.ToObject<Guid[]>().ToList();

                    foreach (var type in Assembly.GetAssembly(typeof(ViewBase)).GetTypes().Where(t => !t.IsAbstract))
                    {
                        if (type.BaseType == null || type.BaseType != typeof(ViewBase))
                            continue;

                        var view = (ViewBase)Activator.CreateInstance(type, equipment.Id);

                        if (viewGds.Contains(view.Id))
                            viewList.Add(view);
                    }

                    // Views are ordered by their position in the property's list. A list of [B, A]
                    // shows view B before view A.
                    trackForm = new FormVesselTrack
                    (
                        _formMain,
                        _uiAggregateService,
                        _reportDispatcher,
                        _reportHandlerAggregateService,
                        equipment: equipment,
                        views: viewList.OrderBy(v => viewGds.IndexOf(v.Id)).ToList()
                    );
                }
                else
                {
                    // Equipment without a "views" property gets the plain track form.
                    trackForm = new FormTrack(_formMain, _uiAggregateService, _reportDispatcher, _reportHandlerAggregateService, equipment);
                }

                // The casts cannot fail here because both bounds were checked for null above.
                trackForm.LoadIntervalAsync((DateTime)formPeriod.From, (DateTime)formPeriod.Till, null);
            }
        }

        private async Task<IReportData> GetReportData(ParametersBase parameters)
        {
            // StartNew moves the synchronous Dispatch call off the UI thread. Its exceptions
            // surface at the caller's await and are caught there.
            return await Task<IReportData>.Factory.StartNew(() => _reportDispatcher.Dispatch(parameters));
        }
    }
}
