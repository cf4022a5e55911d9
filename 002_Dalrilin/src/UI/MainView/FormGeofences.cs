/*
 * Shows the geofences for the active map document as a checkable tree of groups and geofences, and
 * keeps the user's set of visible geofences in user settings. UpdateView rebuilds the tree from
 * the group and geofence repositories through GetTreeModel, applies the filter text, and then
 * restores each check mark from the settings' VisibleGeofences. Check-box clicks, select-all and
 * double-click write that set back. Edits, imports, deletions and drag-drop moves change
 * repository entities and finish with Save, which raises the repository's Changed event; the
 * handler wired in FormGeofences_Load then rebuilds the tree while a map document is active.
 * DockPanel_ActiveDocumentChanged enables or disables the controls according to the active
 * document and the account's ACL flags.
 */
using System.IO;
using NLog;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Aga.Controls.Tree;
using Dalrilin.Extensions;
using Dalrilin.GIS;
using Dalrilin.GIS.Layers;
using Dalrilin.Properties;
using Dalrilin.Reports;
using Dalrilin.Reports.UI;
using Dalrilin.UI.Administration;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Converters;
using Dalrilin.UI.Mappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Dalrilin.UI.MainView
{
    public partial class FormGeofences : DockContent
    {
        /// <summary>
        /// Tree node for a geofence group. Id is the group entity's key. Name keeps the bare group
        /// name, because GetTreeModel and the delete and drop handlers append a count to Text, and
        /// they rebuild that count from Name so the suffix is not doubled.
        /// </summary>
        private class GroupNode : Node
        {
            public int Id { get; }
            public string Name { get; }

            /// <summary>
            /// Every group node starts with the closed-folder icon; treeViewGeofences_Expanded and
            /// treeViewGeofences_Collapsed swap it for the opened one and back.
            /// </summary>
            public GroupNode(int id, string text) : base(text)
            {
                Id = id;
                Name = text;
                Image = FolderImage;
            }

            /// <summary>
            /// Counts leaf geofences in this group and in every nested group by recursing into
            /// child GroupNodes; the group nodes themselves add nothing. For example, a group with
            /// 2 geofences and a subgroup holding 3 returns 5. A child that is neither a leaf nor a
            /// GroupNode is not counted.
            /// </summary>
            public int GetCountOfChildNodes()
            {
                var count = 0;
                foreach (var node in Nodes)
                {
                    if (node.IsLeaf) count++;
                    else if (node is GroupNode gn)
                    {
                        count += gn.GetCountOfChildNodes();
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Tree node for one geofence. Id is the geofence entity's key. IsLeaf returning true is
        /// what GetCountOfChildNodes counts.
        /// </summary>
        private class LeafNode : Node
        {
            public long Id { get; }

            public override bool IsLeaf => true;

            public LeafNode(long id, string text) : base(text)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Used only to log failures while a report is being built.
        /// </summary>
        private static Logger _logger = LogManager.GetLogger("DALRILIN");

        #region Images

        /// <summary>
        /// Icons are loaded once into static fields and shared by every instance of the form.
        /// </summary>
        private static readonly Image FolderImage = Resources.folder;
        private static readonly Image OpenedFolderImage = Resources.opened_folder;
        private static readonly Image PolygonImage = Resources.polygon;
        private static readonly Image PolylineImage = Resources.polyline;
        private static readonly Image CircleImage = Resources.circle;

        /// <summary>
        /// The three states of the select-all button as set by UpdateButtonImage: all checked, none
        /// checked, or mixed.
        /// </summary>
        private static readonly Image CheckedImage = Resources.ui_check_box;
        private static readonly Image MixImage = Resources.ui_check_box_mix;
        private static readonly Image UncheckedImage = Resources.ui_check_box_uncheck;

        /// <summary>
        /// ExpandImage is shown while no group is expanded, meaning the next click expands all;
        /// CollapseImage is shown otherwise.
        /// </summary>
        private static readonly Image ExpandImage = Resources.toggle_expand;
        private static readonly Image CollapseImage = Resources.toggle;

        #endregion

        private readonly MainForm _formMain;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;

        /// <summary>
        /// Taken from the aggregate service in the constructor; every rebuild, edit and save goes
        /// through these.
        /// </summary>
        private readonly IUserSettingsRepository _settingsRepository;
        private readonly IGeofenceRepository _geofenceRepository;
        private readonly IGeofenceGroupRepository _geofenceGroupRepository;

        private readonly DockPanel _dockPanel;

        /// <summary>
        /// When a filter leaves this many matching geofences or fewer, UpdateView calls
        /// EnsureVisible on each one. For example, 7 matches are revealed, while 11 are left as
        /// built.
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;

        public FormGeofences(
            MainForm mainForm,
            IUiAggregateService uiAggregateService,
            IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService)
        {
            _uiAggregateService = uiAggregateService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;

            // Both geofence repositories come from the same unit of work, whose SaveZones is what
            // Save persists.
            _geofenceRepository = uiAggregateService.GeofenceUnitOfWork.GeofenceRepository;
            _geofenceGroupRepository = uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository;
            _settingsRepository = uiAggregateService.EquipmentMarkerAggregateService.UserSettings;

            _formMain = mainForm;

            _dockPanel = mainForm.DockPanel;

            _dockPanel.ActiveDocumentChanged += DockPanel_ActiveDocumentChanged;

            InitializeComponent();

            // The renderers can only be set here because the tool strips are created in
            // InitializeComponent.
            toolStrip.Renderer = new ToolstripRenderer();
            toolStripFilter.Renderer = new ToolstripRenderer();


            // UpdateCheckState stays attached for the life of the form and keeps group and child
            // check marks consistent. The settings-writing NodeCheckBox_CheckStateChanged is
            // attached later, in UpdateView, so it always runs after this one.
            nodeCheckBox.CheckStateChanged += UpdateCheckState;
        }

        private void FormGeofences_Load(object sender, EventArgs e)
        {
            var geofenceReportId = new Guid("{7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC}");

            // Tags the report menu item with the report entry whose Guid equals the fixed id
            // above, or with null if none matches. contextMenuStrip_Opening disables the item
            // while Tag is null, and tSMenuItemReport_Click reads the report type from the Tag.
            tSMenuItemReport.Tag = _uiAggregateService.ReportsRepository.GetReports().FirstOrDefault(info => info.Guid == geofenceReportId);

            // Save raises this event through PerformChanged, so every change made here rebuilds
            // the tree while a map is active. With a filter active, clicking the remove-filter
            // button empties the text; the TextChanged handler then rebuilds the tree with an
            // empty query.
            _geofenceRepository.Changed += (s, ev) =>
            {
                if (_dockPanel.ActiveDocument is IMapForm mapForm)
                {
                    // Если у нас выставлен фильтр по геозонам, то при изменения в списке геозон, мы должны полностью его очистить!
                    if (tSButtonRemoveFilter.Enabled)
                    {
                        tSButtonRemoveFilter.PerformClick();
                    }
                    else UpdateView();
                }
            };
        }

        /// <summary>
        /// For a map document and an account with GeofencesView, rebuilds the tree with the current
        /// filter text and enables the panel. In any other case, shows an empty model and disables
        /// the tool strips and the context menu.
        /// </summary>
        private void DockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // The handler is attached to the shared dock panel, so a disposed instance can still
            // receive the event; it returns at once so it does not touch freed controls.
            if (IsDisposed) return;
            if (_dockPanel.ActiveDocument is IMapForm && _uiAggregateService.ACL.AccountACL.GeofencesView)
            {
                UpdateView(tSTextBoxFilter.Text?.Comparable());
                toolStrip.Enabled = true;
                contextMenuStrip.Enabled = true;
                toolStripFilter.Enabled = true;
                // GeofencesEdit also gates creating groups, importing, drag moves, properties and
                // deletion. Export, select-all and reports stay available to view-only accounts.
                if (_uiAggregateService.ACL.AccountACL.GeofencesEdit)
                {
                    tSButtonNewGroup.Enabled = true;
                    tSButtonImport.Enabled = true;                    
                    treeViewGeofences.AllowDrop = true;
                    tSMenuItemProperties.Enabled = true;
                    tSMenuItemDelete.Enabled = true;
                }
                else
                {
                    tSButtonNewGroup.Enabled = false;
                    tSButtonImport.Enabled = false;
                    treeViewGeofences.AllowDrop = false;
                    tSMenuItemProperties.Enabled = false;
                    tSMenuItemDelete.Enabled = false;
                }
            }
            else
            {
                // Clears the tree so nothing from the previous map stays shown while a non-map
                // document is active.
                treeViewGeofences.Model = new TreeModel();
                toolStrip.Enabled = false;
                contextMenuStrip.Enabled = false;
                toolStripFilter.Enabled = false;
            }
        }

        /// <summary>
        /// Detaches the settings-writing handler while it replaces the model and restores check
        /// states from settings, so restoring them does not write back into settings; the handler
        /// is reattached at the end. Then it updates the expand/collapse button and the select-all
        /// image to match the new tree.
        /// </summary>
        private void UpdateView(string query = null)
        {
            nodeCheckBox.CheckStateChanged -= NodeCheckBox_CheckStateChanged;
            treeViewGeofences.BeginUpdate();
            // BeginUpdate and EndUpdate wrap the model swap so the control redraws once.
            treeViewGeofences.Model = GetTreeModel(geofence => Filter(query, geofence));
            treeViewGeofences.EndUpdate();

            // These are the TreeNodeAdv wrappers whose Tag is a geofence leaf; they are used for
            // revealing matches, restoring checks and the select-all image.
            var leafNodes = treeViewGeofences.AllNodes.Where(n => n.Tag is LeafNode).ToList();

            if (!string.IsNullOrWhiteSpace(query))
            {
                // With a filter active, the RemoveEmptyGroups extension drops groups left without
                // matches.
                treeViewGeofences.RemoveEmptyGroups();

                if (leafNodes.Count <= MinNumberOfFoundNodes)
                    leafNodes.ForEach(n => treeViewGeofences.EnsureVisible(n));
            }

            // The button's Tag holds what the next click does: true means expand all. It is true
            // only when no node with children is expanded.
            if (!treeViewGeofences.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
            {
                tSButtonExpandCollapse.Image = ExpandImage;
                tSButtonExpandCollapse.Tag = true;
            }
            else
            {
                tSButtonExpandCollapse.Image = CollapseImage;
                tSButtonExpandCollapse.Tag = false;
            }

            // VisibleGeofences is the persisted set of geofence ids marked visible. It is only
            // read here, so nothing is saved.
            var settings = _settingsRepository.Get();
            var visibleGeofences = settings.VisibleGeofences;
            foreach (var leafNode in leafNodes.Select(n => (LeafNode) n.Tag))
            {
                leafNode.CheckState = visibleGeofences.Contains(leafNode.Id) ? CheckState.Checked : CheckState.Unchecked;
                // Passes each restored leaf state up to its group nodes through UpdateParents, so
                // group boxes show checked, unchecked or mixed.
                leafNode.Parent?.UpdateParents();
            }

            UpdateButtonImage(leafNodes.Select(n => n.Tag as LeafNode).ToList());

            nodeCheckBox.CheckStateChanged += NodeCheckBox_CheckStateChanged;
        }

        /// <summary>
        /// Builds the group skeleton first: root groups sorted by name, each filled in depth-first
        /// by AddChildNodes and registered in groupNodes by Id. Geofences that pass the filter are
        /// then attached under their group or at the root. Finally each group's text gets its
        /// geofence count, for example a group named Depots becomes "Depots (5)".
        /// </summary>
        private TreeModel GetTreeModel(Func<Geofence, bool> filter)
        {
            var treeModel = new TreeModel();

            var groupNodes = new Dictionary<int, GroupNode>();
            var nodes = _geofenceGroupRepository.GetAll()
                .Where(g => !g.ParentId.HasValue)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name));
            foreach (var gn in nodes)
            {
                treeModel.Nodes.Add(gn);
                groupNodes.Add(gn.Id, gn);
                AddChildNodes(_geofenceGroupRepository, gn, groupNodes);
            }

            // Geofences are grouped by ParentId only so they can be sorted by name within each
            // parent. A null ParentId forms its own group, and those geofences go to the root.
            var leafs = _geofenceRepository.GetAll().Where(filter).GroupBy(geofence => geofence.ParentId);
            foreach (var group in leafs)
            {
                var ln = group.OrderBy(g => g.Name);
                foreach (var node in ln)
                {
                    // Replaces CR LF, a lone CR or a lone LF with a space, so a name such as
                    // "North\r\nGate" shows on one row as "North Gate".
                    var text = Regex.Replace(node.Name, @"\r\n?|\n", " ");
                    Image image = null;

                    // A geofence type not listed here gets no icon.
                    switch (node.Type)
                    {
                        case GeofenceType.Polygon:
                            image = PolygonImage;
                            break;
                        case GeofenceType.Circle:
                            image = CircleImage;
                            break;
                        case GeofenceType.Line:
                            image = PolylineImage;
                            break;
                    }

                    var leafNode = new LeafNode(node.Id, text) {Image = image};
                    if (!node.ParentId.HasValue)
                    {
                        treeModel.Nodes.Add(leafNode);
                    }
                    else if (groupNodes.ContainsKey(node.ParentId.Value))
                    {
                        // A geofence whose ParentId names no loaded group is left out of the tree
                        // entirely.
                        groupNodes[node.ParentId.Value].Nodes.Add(leafNode);
                    }
                }
            }

            // Counts are taken from the tree as built, so with a filter the number shows matching
            // geofences rather than all geofences in the group.
            foreach (var groupNode in groupNodes.Values)
            {
                groupNode.Text = $"{groupNode.Text} ({groupNode.GetCountOfChildNodes()})";
            }

            return treeModel;
        }

        /// <summary>
        /// Adds the groups whose ParentId is parentNode.Id, sorted by name, and recurses into each.
        /// The repository is queried again at every level. A group that cannot be reached from a
        /// root group never appears, and Dictionary.Add throws if the same group Id is reached
        /// twice.
        /// </summary>
        private void AddChildNodes(IGeofenceGroupRepository geofenceGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
        {
            var nodes = geofenceGroupRepository.GetAll()
                .Where(g => g.ParentId == parentNode.Id)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name));
            foreach (var gn in nodes)
            {
                parentNode.Nodes.Add(gn);
                groupNodes.Add(gn.Id, gn);
                AddChildNodes(geofenceGroupRepository, gn, groupNodes);
            }
        }

        private bool Filter(string query, Geofence geofence)
        {
            // Wraps the normalized name in a one-item array for the query's Filter extension. A
            // null name is passed as a null entry.
            var items = new[] {geofence.Name?.Comparable()};
            return query.Filter(items);
        }

        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            // The Tag is set to a bool by UpdateView and by the expand/collapse handlers. Until
            // then it is the empty string from the designer, so a click does nothing.
            if (tSButtonExpandCollapse.Tag is bool expand)
            {
                if (expand)
                {
                    treeViewGeofences.ExpandAll();
                }
                else treeViewGeofences.CollapseAll();
            }
        }

        private void treeViewGeofences_Expanded(object sender, Aga.Controls.Tree.TreeViewAdvEventArgs e)
        {
            // Any node with children switches to the opened-folder icon. Since at least one group
            // is now open, the button switches to collapse all.
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = OpenedFolderImage;

                tSButtonExpandCollapse.Image = CollapseImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        private void treeViewGeofences_Collapsed(object sender, Aga.Controls.Tree.TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderImage;

                // After a collapse the whole tree is rescanned; the button returns to expand all
                // only when no group is still expanded.
                if (!treeViewGeofences.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        private void treeViewGeofences_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Space toggles a selected group's expansion; with a geofence or no node selected,
                // this switch does nothing.
                case Keys.Space when treeViewGeofences.SelectedNode?.Tag is GroupNode:
                    if (treeViewGeofences.SelectedNode.IsExpanded)
                    {
                        treeViewGeofences.SelectedNode.Collapse();
                    }
                    else treeViewGeofences.SelectedNode.Expand();

                    break;
                case Keys.Delete:
                    // Reuses the delete menu item, so the key follows its Enabled state.
                    // PerformClick does not run the handler while the item is disabled, so
                    // view-only accounts cannot delete.
                    tSMenuItemDelete.PerformClick();
                    break;
            }
        }

        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The remove-filter button is enabled only when the normalized query has
            // non-whitespace text. The tree is rebuilt only while a map document is active.
            var query = tSTextBoxFilter?.Text?.Comparable();
            tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);

            if (_dockPanel.ActiveDocument is IMapForm)
            {
                UpdateView(query);
            }
        }

        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Emptying the text raises TextChanged when the text was not already empty, and
                // that handler rebuilds the tree. If setting the text throws, the catch rebuilds
                // the tree directly instead.
                tSTextBoxFilter.Text = string.Empty;
            }
            catch (Exception)
            {
                if (_dockPanel.ActiveDocument is IMapForm)
                {
                    UpdateView();
                }
            }

            tSButtonRemoveFilter.Enabled = false;
        }

        private void toolStripFilter_SizeChanged(object sender, EventArgs e)
        {
            // Stretches the text box to fill the strip beside the button. For example, with a
            // 334-pixel strip, a 23-pixel button and 2 pixels each of padding and margins, the
            // width is 334 − 2 − 2 − 23 − 2 = 305.
            tSTextBoxFilter.Width = toolStripFilter.Width
                                         - toolStripFilter.Padding.Horizontal
                                         - tSTextBoxFilter.Margin.Horizontal
                                         - tSButtonRemoveFilter.Width
                                         - tSButtonRemoveFilter.Margin.Horizontal;
        }

        private void tSButtonNewGroup_Click(object sender, EventArgs e)
        {
            // Existing groups are passed to the editor. After OK the new group is added and saved,
            // and Save's Changed event rebuilds the tree to show it.
            var objectGroups = _geofenceGroupRepository.GetAll().Cast<ObjectGroup>().ToArray();
            using (var form = new ObjectGroupEditForm(objectGroups))
            {
                var result = form.ShowDialog(this);
                if (result != DialogResult.OK)  return;

                var entity = form.Result.ToNewObjectGroup<GeofenceGroup>();
                _geofenceGroupRepository.Add(entity);

                Save();
            }
        }

        private void tSButtonExport_Click(object sender, EventArgs e)
        {
            // Passes no id list, unlike the export of the selection.
            ExportGeofences();
        }

        private void tSButtonImport_Click(object sender, EventArgs e)
        {
            var result = openFileDialog.ShowDialog(this);
            if (result != DialogResult.OK) return;

            try
            {
                var kmlReader = new KmlReader(_geofenceGroupRepository, _geofenceRepository);
                // The argument 50 is passed to KmlReader as it stands. Save runs only when reading
                // completes; on any exception the error text is shown and nothing is saved here.
                kmlReader.Read(openFileDialog.FileName, 50);

                Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ошибка при импорте:{Environment.NewLine}{ex}", "Импорт геозон",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu opens only when every selected node has the same node type. A mixed or
            // empty selection gives a count other than 1 and cancels the opening.
            var groupedSelectedNodes = treeViewGeofences.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();
            if (groupedSelectedNodes.Count == 1)
            {
                // Reports and export need at least one geofence id under the selection, and
                // selecting a group yields its geofences. Reports also need a report entry in the
                // Tag.
                tSMenuItemReport.Enabled = tSMenuItemReport.Tag != null && GetSelectedIds().Any();
                tSMenuItemExportSelected.Enabled = GetSelectedIds().Any();
                var first = groupedSelectedNodes.First();
                if (first.Key == typeof(GroupNode))
                {
                    if (first.Count() == 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства группы геозон";
                        tSMenuItemProperties.Visible = true;
                    }
                    else if (first.Count() > 1)
                    {
                        tSMenuItemProperties.Visible = false;
                    }

                    // True when all selected groups share one parent. For example, two sibling
                    // groups give one distinct parent; groups from two different parents give two,
                    // and delete is disabled.
                    var hasSameParent = first.Select(n => n.Parent).GroupBy(n => n).Count() == 1;

                    tSMenuItemDelete.Enabled = _uiAggregateService.ACL.AccountACL.GeofencesEdit & hasSameParent;

                }
                else if (first.Key == typeof(LeafNode))
                {
                    // For geofences, Properties is always shown; only its caption changes between
                    // one and several geofences.
                    tSMenuItemProperties.Visible = true;
                    if (first.Count() == 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства геозоны";
                    }
                    else if (first.Count() > 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства геозон";
                    }

                    tSMenuItemDelete.Enabled = _uiAggregateService.ACL.AccountACL.GeofencesEdit;
                }
                else e.Cancel = true;
            }
            else e.Cancel = true;
        }

        /// <summary>
        /// Opens the report wizard for the selected geofence ids, with the report type taken from
        /// the menu item's Tag. NumberOfQueries on the main form is raised before the background
        /// run and lowered in finally, so it drops even on failure. A non-null result is rendered
        /// and shown in a preview docked on the main form.
        /// </summary>
        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            Type reportInfoType;
            FormReportWizard formReportWizard;
            if (!(((ToolStripMenuItem) sender).Tag is ReportInfo reportInfo))
                reportInfoType = null;
            else
                reportInfoType = reportInfo.GetType();
            using (formReportWizard = new FormReportWizard(_wizardPageAggregateService, reportInfoType,
                GetSelectedIds(), ItemType.Geofence))
            {
                if (formReportWizard.ShowDialog(this) != DialogResult.OK)
                    return;
                // A wizard closed with OK but without parameters ends the click quietly.
                if (formReportWizard.ReportParameters == null)
                    return;
                _formMain.NumberOfQueries++;
                try
                {
                    var reportData = await GetReportData(formReportWizard.ReportParameters);
                    if (reportData != null)
                    {
                        var reportRenderer = new ReportRenderer();
                        var report = reportRenderer.Render(reportData);
                        var preview = new FormShipReportPreview(_formMain, _uiAggregateService, _reportDispatcher,
                            _reportHandlerAggregateService);
                        preview.SetReport(report);
                        preview.Show(_formMain.DockPanel);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "Ошибка при формировании отчета");
                    MessageBox.Show(
                        "Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Телематика Плюс\".",
                        "Выполнение отчета", 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                }
                finally
                {
                    _formMain.NumberOfQueries--;
                }
            }
        }

        private async Task<IReportData> GetReportData(ParametersBase parameters)
        {
            // Dispatch runs on a thread-pool task. ConfigureAwait(true) returns the continuation
            // to the UI thread, which tSMenuItemReport_Click needs because it creates and shows
            // forms.
            return await Task.Factory.StartNew(() => _reportDispatcher.Dispatch(parameters)).ConfigureAwait(true);
        }

        private IList<long> GetSelectedIds()
        {
            // Walks each selected node and all of its descendants and keeps only geofence ids, so
            // selecting a group selects every geofence nested in it.
            return treeViewGeofences.SelectedNodes.SelectRecursive(n => n.Children)
                .Select(n => n.Tag).OfType<LeafNode>().Select(n => n.Id).ToList();
        }

        private void treeViewGeofences_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking a geofence checks it and adds it to the visible set. If the geofence
            // still exists and the active map has a GeofenceLayer, it also enables that layer and
            // zooms to the geofence's bounding envelope.
            if (treeViewGeofences.SelectedNode?.Tag is LeafNode leafNode)
            {
                leafNode.CheckState = CheckState.Checked;
                leafNode.Parent?.UpdateParents();

                var settings = _settingsRepository.Get();
                var visibleGeofences = settings.VisibleGeofences;
                visibleGeofences.Add(leafNode.Id);

                var leafs = treeViewGeofences.AllNodes.Where(n => n.Tag is LeafNode)
                    .Select(n => n.Tag as LeafNode).ToList();

                // Recomputes the select-all image over every leaf in the tree, not just the
                // clicked one.
                UpdateButtonImage(leafs);

                var geofence = _geofenceRepository.GetById(leafNode.Id);
                if (geofence != null)
                {
                    var mapForm = _dockPanel.ActiveDocument as IMapForm;
                    var layerBase = mapForm?.Layers.FirstOrDefault(l => l is GeofenceLayer);
                    if (layerBase != null)
                    {
                        layerBase.Enabled = true;
                        mapForm?.ZoomToEnvelope(geofence.Polygon.EnvelopeInternal);
                    }
                }

                // Settings are saved even when the geofence is no longer in the repository.
                _settingsRepository.Set(settings);
            }
        }

        /// <summary>
        /// Edits several geofences at once or a single one. For several, name and description are
        /// locked; color, width and group are pre-filled only when all geofences share the value,
        /// and on OK only non-null values are applied. A field left blank therefore keeps each
        /// geofence's own value. For a single geofence every field is loaded and written back as
        /// returned.
        /// </summary>
        private void EditGeofences(IList<long> identifiers)
        {

            var geofences = _geofenceRepository.GetAll().Where(geofence => identifiers.Contains(geofence.Id)).ToList();
            var groups = _geofenceGroupRepository.GetAll().ToList();

            using (var form = new FormGeofenceProperties(_settingsRepository, groups))
            {
                if (geofences.Count > 1)
                {
                    form.ZoneNameEnabled = false;
                    form.ZoneDescriptionEnable = false;

                    // Pre-fills color only if all colors match. For example, two red geofences and
                    // one blue form two groups, so the color starts empty.
                    if (geofences.GroupBy(z => z.Color).Count() == 1)
                    {
                        form.ZoneColor = geofences.FirstOrDefault()?.Color;
                    }

                    var isCircularGeofences = geofences.All(z => z.Type == GeofenceType.Circle);
                    var isLinearGeofences = geofences.All(z => z.Type == GeofenceType.Line);

                    // The width field appears only when every geofence is a circle or every one is
                    // a line; its label then reads radius or width. A mixed selection hides it.
                    if (isCircularGeofences || isLinearGeofences)
                    {
                        form.WideName = isCircularGeofences ? "Радиус, м:" : "Ширина, м:";
                        form.WideVisible = true;

                        if (geofences.GroupBy(z => z.Wide).Count() == 1)
                        {
                            form.Wide = geofences.FirstOrDefault()?.Wide;
                        }
                    }
                    else form.WideVisible = false;

                    // The group can be changed only when all geofences share one parent; otherwise
                    // their groups are left as they are.
                    if (geofences.GroupBy(z => z.ParentId).Count() == 1)
                    {
                        form.GroupId = geofences.FirstOrDefault()?.ParentId;
                        form.GroupEnable = true;
                    }
                    else form.GroupEnable = false;

                    var result = form.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        geofences.ForEach(
                            geofence =>
                            {
                                if (form.ZoneColor != null)
                                    geofence.Color = form.ZoneColor;
                                if (form.Wide != null)
                                    geofence.Wide = form.Wide;
                                if (form.GroupEnable)
                                    geofence.ParentId = form.GroupId;
                                _geofenceRepository.Edit(geofence);
                            }
                        );

                        Save();
                    }
                }
                else
                {
                    // When none of the ids matches a stored geofence, no dialog is shown.
                    var geofence = geofences.FirstOrDefault();
                    if (geofence != null)
                    {
                        form.ZoneName = geofence.Name;
                        form.ZoneDescription = geofence.Description;

                        form.ZoneColor = geofence.Color;

                        if (geofence.Type == GeofenceType.Circle || geofence.Type == GeofenceType.Line)
                        {
                            form.WideName = geofence.Type == GeofenceType.Circle ? "Радиус, м:" : "Ширина, м:";
                            form.Wide = geofence.Wide;
                            form.WideVisible = true;
                        }
                        else form.WideVisible = false;

                        form.GroupId = geofence.ParentId;

                        form.SetArea(geofence.Area);
                        form.SetPerimeter(geofence.Perimeter);

                        var result = form.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            geofence.Name = form.ZoneName;
                            geofence.Description = form.ZoneDescription;

                            geofence.Color = form.ZoneColor;
                            geofence.Wide = form.Wide;

                            geofence.ParentId = form.GroupId;

                            _geofenceRepository.Edit(geofence);

                            Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The common end of every change: it persists the unit of work and then raises Changed,
        /// which the handler from FormGeofences_Load turns into a tree rebuild.
        /// </summary>
        private void Save()
        {
            _uiAggregateService.GeofenceUnitOfWork.SaveZones();
            _geofenceRepository.PerformChanged();
        }

        private void ExportGeofences(IList<long> zoneIDs = null)
        {
            // The default file name is "geofences_" followed by the current
            // year-month-day_hour-minute.
            saveFileDialog.FileName = $"geofences_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            var dialogResult = saveFileDialog.ShowDialog(this);
            if (dialogResult != DialogResult.OK) return;

            try
            {
                var kmlWriter = new KmlWriter(_geofenceRepository, zoneIDs);
                // File.Create replaces any existing file at that path. Write errors are caught
                // below and shown in a message box.
                using (var fileStream = File.Create(saveFileDialog.FileName))
                {
                    kmlWriter.Write(fileStream);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Ошибка при экспорте:" + Environment.NewLine + e, "Экспорт геозон",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tSMenuItemExportSelected_Click(object sender, EventArgs e)
        {
            ExportGeofences(GetSelectedIds());
        }

        private void tStripMenuItemProperties_Click(object sender, EventArgs e)
        {
            // The same one-type rule as the context menu. Mixed selections and multiple groups
            // return without doing anything.
            var groupedSelectedNodes = treeViewGeofences.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();

            // Если выделено несколько разных типов (Группы и объекты) выходим.
            if (groupedSelectedNodes.Count != 1) return;
            var first = groupedSelectedNodes.First();
            if (first.Key == typeof(GroupNode))
            {
                // Если выделено несколько групп, выходим.
                if (first.Count() != 1) return;

                // Loads the group entity, edits a copy of its values in the dialog, and on OK
                // applies them back with ApplyTo before saving.
                var geofenceGroup = _geofenceGroupRepository.GetById(((GroupNode) first.First().Tag).Id);
                using (var form = new ObjectGroupEditForm(geofenceGroup.ToValues()))
                {
                    var result = form.ShowDialog(this);
                    if (result != DialogResult.OK) return;

                    form.Result.ApplyTo(geofenceGroup);

                    _geofenceGroupRepository.Edit(geofenceGroup);

                    Save();

                }
            }
            else if (first.Key == typeof(LeafNode))
            {
                // For geofences, the ids come from GetSelectedIds, so the selected geofences are
                // edited together.
                var selectedIdentifier = GetSelectedIds();
                if (!selectedIdentifier.Any()) return;

                EditGeofences(selectedIdentifier);
            }
        }

        /// <summary>
        /// Deletes the selected groups or geofences after confirmation, and only when all selected
        /// nodes are of one type. Groups are deleted only when they share a parent. Each removed
        /// group's children move up to that parent in the tree. GrammaticalNumber picks one of the
        /// three supplied word forms from the count.
        /// </summary>
        private void tSMenuItemDelete_Click(object sender, EventArgs e)
        {
            var groupedSelectedNodes = treeViewGeofences.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();

            // Если выделено несколько разных типов (Группы и объекты) выходим.
            if (groupedSelectedNodes.Count != 1) return;

            var first = groupedSelectedNodes.First();
            var nodeCount = first.Count();
            if (first.Key == typeof(GroupNode))
            {
                var hasSameParent = first.Select(n => n.Parent).GroupBy(n => n).Count() == 1;
                if (hasSameParent &&
                    MessageBox.Show(
                        $"Вы действительно хотите удалить {nodeCount} {nodeCount.GrammaticalNumber("группу", "группы", "групп")} геозон?",
                        "Удалить группы геозон",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                    DialogResult.OK)
                {
                    foreach (var node in first.Select(n => n.Tag).OfType<GroupNode>())
                    {
                        var parentNode = node.Parent;
                        parentNode.Nodes.Remove(node);

                        // Iterates a copy because setting Parent moves the child out of
                        // node.Nodes, which would change the collection during the loop.
                        foreach (var child in node.Nodes.ToArray())
                        {
                            child.Parent = parentNode;
                        }

                        // Only the group entity is deleted here. The moved children get a new
                        // parent in the tree only, not in their entities.
                        var entity = _geofenceGroupRepository.GetById(node.Id);
                        if (entity != null)
                        {
                            _geofenceGroupRepository.Delete(entity);
                        }
                    }

                    Save();
                }
            }
            else if (first.Key == typeof(LeafNode) &&
                     MessageBox.Show(
                         $"Вы действительно хотите удалить {nodeCount} {nodeCount.GrammaticalNumber("геозону", "геозоны", "геозон")}?",
                         "Удалить геозоны", MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                         MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                foreach (var node in first.Select(n => n.Tag).OfType<LeafNode>())
                {
                    var parentNode = node.Parent;
                    parentNode.Nodes.Remove(node);

                    var entity = _geofenceRepository.GetById(node.Id);
                    if (entity != null)
                    {
                        _geofenceRepository.Delete(entity);
                    }
                }

                // Recounts every group from Name so the suffix is replaced rather than appended
                // again.
                foreach (var groupNode in treeViewGeofences.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
                {
                    groupNode.Text = $"{groupNode.Name} ({groupNode.GetCountOfChildNodes()})";
                }

                Save();
            }
        }

        /// <summary>
        /// Starts a drag only with the left button, and only when all dragged nodes have one type
        /// and one parent. The TreeNodeAdv array is the drag data that treeViewGeofences_DragDrop
        /// reads back.
        /// </summary>
        private void treeViewGeofences_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var groupedSelectedNodes = ((TreeNodeAdv[]) e.Item).GroupBy(n => n.Tag.GetType()).ToList();
                if (groupedSelectedNodes.Count == 1)
                {
                    if (groupedSelectedNodes.First().GroupBy(n => n.Parent).Count() == 1)
                    {
                        DoDragDrop(e.Item, DragDropEffects.Move);
                    }
                }
            }
        }

        private void treeViewGeofences_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the source offers. The drop handler still asks for
            // confirmation first and then returns when the data is not a TreeNodeAdv array.
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Handles three drop targets. Dropping inside a group moves nodes under it. Dropping on a
        /// geofence makes nodes its siblings and gives them the target geofence's ParentId.
        /// Dropping on empty space moves nodes to the root and clears ParentId. Dropping before or
        /// after a group moves nothing, but counts are still rebuilt and Save still runs.
        /// </summary>
        private void treeViewGeofences_DragDrop(object sender, DragEventArgs e)
        {
            var result = MessageBox.Show("Подтвердите перемещение", "Перемещение геозон", MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question);
            if (result != DialogResult.OK) return;

            var selectedNodes = (TreeNodeAdv[]) e.Data.GetData(typeof(TreeNodeAdv[]));
            if (selectedNodes == null) return;

            var model = (TreeModel) treeViewGeofences.Model;
            var draggedTo = treeViewGeofences.DropPosition.Node;
            if (draggedTo != null)
            {
                if (draggedTo.Tag is GroupNode targetNode)
                {
                    if (treeViewGeofences.DropPosition.Position == NodePosition.Inside)
                    {
                        // Drag groups
                        foreach (var groupNode in selectedNodes.Select(n => new
                        {
                            Node = n,
                            GroupNode = n.Tag as GroupNode
                        }).Where(n => n.GroupNode != null))
                        {
                            // Skips a group when the drop target is the group itself or lies inside
                            // it, since moving a group under itself or its descendant would make a cycle.
                            if (groupNode.Node != draggedTo && !CheckParentChildRelationship(groupNode.Node, draggedTo))
                            {
                                // Setting Parent moves the node in the model. The target group is
                                // expanded so the moved items stay in view.
                                groupNode.GroupNode.Parent = targetNode;
                                treeViewGeofences.DropPosition.Node.IsExpanded = true;
                                var groupEntity = _geofenceGroupRepository.GetById(groupNode.GroupNode.Id);
                                if (groupEntity != null)
                                {
                                    groupEntity.ParentId = targetNode.Id;
                                    _geofenceGroupRepository.Edit(groupEntity);
                                }
                            }
                        }

                        // Drag leaf nodes
                        foreach (var leafNode in selectedNodes.Select(n => n.Tag).OfType<LeafNode>())
                        {
                            // Geofences need no cycle check because they cannot contain groups.
                            leafNode.Parent = targetNode;
                            treeViewGeofences.DropPosition.Node.IsExpanded = true;
                            var geofenceEntity = _geofenceRepository.GetById(leafNode.Id);
                            if (geofenceEntity != null)
                            {
                                geofenceEntity.ParentId = targetNode.Id;
                                _geofenceRepository.Edit(geofenceEntity);
                            }
                        }
                    }
                }
                else if (draggedTo.Tag is LeafNode targetLeafNode)
                {
                    // Despite its name, sourceParent is the target geofence's group id. It is null
                    // when that geofence is at the root or no longer exists.
                    var leafNodeEntity = _geofenceRepository.GetById(targetLeafNode.Id);
                    var sourceParent = leafNodeEntity?.ParentId;

                    foreach (var groupNode in selectedNodes.Select(n => new
                    {
                        Node = n,
                        GroupNode = n.Tag as GroupNode
                    }).Where(n => n.GroupNode != null))
                    {
                        // Only the descendant check is needed here, since the target is a geofence
                        // and cannot be the dragged group itself.
                        if (!CheckParentChildRelationship(groupNode.Node, draggedTo))
                        {
                            // Removes the node from its old parent, then adds it beside the target
                            // geofence, or to the model root when the target has no parent.
                            var groupNodeParent = groupNode.GroupNode.Parent;
                            groupNodeParent.Nodes.Remove(groupNode.GroupNode);
                            (targetLeafNode.Parent?.Nodes ?? model.Nodes).Add(groupNode.GroupNode);
                            var groupEntity = _geofenceGroupRepository.GetById(groupNode.GroupNode.Id);
                            if (groupEntity != null)
                            {
                                groupEntity.ParentId = sourceParent;
                                _geofenceGroupRepository.Edit(groupEntity);
                            }
                        }
                    }

                    foreach (var leafNode in selectedNodes.Select(n => n.Tag).OfType<LeafNode>())
                    {
                        var leafNodeParent = leafNode.Parent;
                        leafNodeParent.Nodes.Remove(leafNode);
                        (targetLeafNode.Parent?.Nodes ?? model.Nodes).Add(leafNode);
                        var geofenceEntity = _geofenceRepository.GetById(leafNode.Id);
                        if (geofenceEntity != null)
                        {
                            geofenceEntity.ParentId = sourceParent;
                            _geofenceRepository.Edit(geofenceEntity);
                        }
                    }
                }
            }
            else
            {
                // Groups and geofences dropped on empty space become root items with a null
                // ParentId.
                foreach (var groupNode in selectedNodes.Select(n => n.Tag).OfType<GroupNode>())
                {
                    var groupParent = groupNode.Parent;
                    groupParent.Nodes.Remove(groupNode);
                    model.Nodes.Add(groupNode);
                    var entity = _geofenceGroupRepository.GetById(groupNode.Id);
                    if (entity != null)
                    {
                        entity.ParentId = null;
                        _geofenceGroupRepository.Edit(entity);
                    }
                }

                foreach (var leafNode in selectedNodes.Select(n => n.Tag).OfType<LeafNode>())
                {
                    var leafNodeParent = leafNode.Parent;
                    leafNodeParent.Nodes.Remove(leafNode);
                    model.Nodes.Add(leafNode);
                    var entity = _geofenceRepository.GetById(leafNode.Id);
                    if (entity != null)
                    {
                        entity.ParentId = null;
                        _geofenceRepository.Edit(entity);
                    }
                }

            }

            // Recounts all groups from Name after the move, so both the old and the new parent
            // show correct totals.
            foreach (var groupNode in treeViewGeofences.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
            {
                groupNode.Text = $"{groupNode.Name} ({groupNode.GetCountOfChildNodes()})";
            }

            Save();
        }

        /// <summary>
        /// Searches depth-first for childNode among all descendants of parentNode. For example,
        /// with A containing B and B containing C, (A, C) gives true and (C, A) gives false.
        /// </summary>
        private bool CheckParentChildRelationship(TreeNodeAdv parentNode, TreeNodeAdv childNode)
        {
            foreach (var child in parentNode.Children)
            {
                if (child == childNode)
                    return true;
                else if (child.Children != null && child.Children.Count > 0)
                {
                    if (CheckParentChildRelationship(child, childNode))
                        return true;
                }
            }

            return false;
        }

        private void tSButtonSelectAll_Click(object sender, EventArgs e)
        {
            var settings = _settingsRepository.Get();
            var visibleGeofences = settings.VisibleGeofences;

            var leafNodes = treeViewGeofences.AllNodes.Where(n => n.Tag is LeafNode).Select(n => n.Tag as LeafNode).ToList();

            // Toggles against the current state: when every listed geofence is checked, all are
            // unchecked; otherwise, including the mixed case, all are checked. Only geofences in
            // the current, possibly filtered, tree are affected.
            var state = leafNodes.All(n => n.IsChecked) ? CheckState.Unchecked : CheckState.Checked;
            foreach (var leafNode in leafNodes)
            {
                leafNode.CheckState = state;
                leafNode.Parent?.UpdateParents();
                
                // Keeps the settings set in step with each geofence's new state before saving once
                // at the end.
                if (leafNode.IsChecked)
                {
                    visibleGeofences.Add(leafNode.Id);
                }
                else visibleGeofences.Remove(leafNode.Id);
            }

            UpdateButtonImage(leafNodes);

            _settingsRepository.Set(settings);
        }

        /// <summary>
        /// After a click, pushes a group's new state down to its children with UpdateChildren and
        /// passes the clicked node's state up through UpdateParents. Because this runs before
        /// NodeCheckBox_CheckStateChanged, the settings handler sees the already-updated subtree.
        /// </summary>
        private void UpdateCheckState(object sender, TreePathEventArgs e)
        {
            var node = e.Path.LastNode as Node;
            var groupNode = e.Path.LastNode as GroupNode;

            if (groupNode != null && groupNode.Nodes.Count != 0)
            {
                groupNode.UpdateChildren();
            }

            if (node != null) node.Parent?.UpdateParents();
        }

        /// <summary>
        /// Writes the clicked checkbox into VisibleGeofences. A geofence adds or removes its own
        /// id. A group adds or removes every geofence id beneath it, following the group's
        /// IsChecked. The select-all image is then refreshed and the settings saved.
        /// </summary>
        private void NodeCheckBox_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            var settings = _settingsRepository.Get();
            var visibleGeofences = settings.VisibleGeofences;

            if (e.Path.LastNode is LeafNode leafNode)
            {
                if (leafNode.IsChecked)
                {
                    visibleGeofences.Add(leafNode.Id);
                }
                else visibleGeofences.Remove(leafNode.Id);
            }
            else if (e.Path.LastNode is Node node)
            {
                // Wrapping the node in an array makes SelectRecursive cover the node itself and
                // all its descendants before the geofence ids are picked out.
                var geofenceIds = new[] {node}.SelectRecursive(n => n.Nodes)
                    .OfType<LeafNode>().Select(n => n.Id).ToList();

                if (node.IsChecked)
                {
                    geofenceIds.ForEach(id => visibleGeofences.Add(id));
                }
                else geofenceIds.ForEach(id => visibleGeofences.Remove(id));
            }

            var leafs = treeViewGeofences.AllNodes.Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode).ToList();

            UpdateButtonImage(leafs);

            _settingsRepository.Set(settings);
        }

        private void UpdateButtonImage(List<LeafNode> leafNodes)
        {
            // With no geofences in the tree, the button is disabled and shows the unchecked image.
            if (!leafNodes.Any())
            {
                tSButtonSelectAll.Image = UncheckedImage;
                tSButtonSelectAll.Enabled = false;
                return;
            }

            // For example, 3 geofences with all checked show the checked image, none checked show
            // unchecked, and 2 of 3 checked show the mixed image.
            if (leafNodes.All(n => n.IsChecked))
            {
                tSButtonSelectAll.Image = CheckedImage;
            }
            else if (leafNodes.All(n => !n.IsChecked))
            {
                tSButtonSelectAll.Image = UncheckedImage;
            }
            else
            {
                tSButtonSelectAll.Image = MixImage;
            }

            tSButtonSelectAll.Enabled = true;
        }
    }
}
