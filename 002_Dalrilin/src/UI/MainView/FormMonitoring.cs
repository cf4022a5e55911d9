/*
 * A dockable panel lists equipment as a tree of groups and items, limited to the equipment of the
 * active location-map document and to a text filter, and runs actions on the selected items. When
 * the active dock document becomes a FormLocationMap, the tree is rebuilt from the equipment and
 * group repositories. Selection is then restored from that map's watchlist or its single selected
 * item, and toolbar buttons are enabled by selection count and access rights. User selection
 * changes flow back: follow mode is reset, SelectedEquipmentChanged is raised and the map's
 * SelectedEquipment is set. Toolbar buttons and the context menu open dialogs for properties,
 * tracks, new maps, reports, driver linking and refueling, and property edits are persisted
 * through the equipment unit of work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.EventBus.Events;
using Dalrilin.Extensions;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track.Views;
using Dalrilin.Properties;
using Dalrilin.Reports;
using Dalrilin.Reports.Deprecated;
using Dalrilin.Reports.UI;
using Dalrilin.UI.Administration;
using Dalrilin.UI.Mappers;
using Dalrilin.UI.Mappers.FuelEvents;
using Dalrilin.UI.Track;
using Aga.Controls.Tree;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report;
using WeifenLuo.WinFormsUI.Docking;
using NLog;

namespace Dalrilin.UI.MainView
{
	/// <summary>
	/// Docks only left, right or floating and is hidden rather than closed (HideOnClose), so the
	/// same instance and its event subscriptions live on when the user closes the panel.
	/// </summary>
	public class FormMonitoring : DockContent
	{
		#region Privates

        /// <summary>
        /// Owner form; supplies the DockPanel and the NumberOfQueries counter, and is passed to
        /// every child form opened from here.
        /// </summary>
        private readonly MainForm _formMain;
		private readonly IUiAggregateService _uiService;
        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;
        private readonly IEquipmentRepository _equipmentRepository;
	    private readonly IEquipmentGroupRepository _equipmentGroupRepository;
	    private readonly IDriverRepository _driverRepository;
        /// <summary>
        /// The dock panel whose ActiveDocument decides everything: the tree is filled and the
        /// controls are enabled only while that document is a FormLocationMap.
        /// </summary>
        private readonly DockPanel _dockPanel;

        /// <summary>
        /// Equipment ids of the last activated map; null means no restriction in GetTreeModel. It
        /// is read only by UpdateView, and every path to UpdateView checks that a map is active,
        /// which is when this was last assigned.
        /// </summary>
        private List<long> _equipmentIDs;
        /// <summary>
        /// Threshold for revealing filter hits: with a non-empty query, 10 matching leaves are all
        /// scrolled into view, while 11 leave the tree as built.
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private Aga.Controls.Tree.TreeViewAdv treeViewEquipments;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonFollow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tSButtonProperties;
        private System.Windows.Forms.ToolStripButton tSButtonShowTrack;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemFollow;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDeprecatedReports;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemShowTrack;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemShowInNewMap;
        private System.Windows.Forms.ToolStripButton tSButtonShowInNewMap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIconState;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxLabel;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReportOnTheHistoryOfDisplacement;
        private System.Windows.Forms.ToolStrip toolStripFilter;
        private Controls.CueToolStripTextBox tSTextBoxFilter;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveFilter;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemNumberOfTrips;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReports;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemRegisterRefueling;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemLinkDriver;

        /// <summary>
        /// Tree node for an equipment group, keyed by the int group id. It starts with the
        /// closed-folder image, which the Expanded and Collapsed handlers swap, and GetTreeModel
        /// later appends a leaf count to its text.
        /// </summary>
        private class GroupNode : Node
	    {
	        public int Id { get; }

            public GroupNode(int id, string text) : base(text)
	        {
	            Id = id;
                Image = FolderClosedImage;
	        }
	    }

	    /// <summary>
	    /// Tree node for one equipment item, keyed by its long id. IsLeaf is forced to true so the
	    /// tree draws no expander, and its image is the equipment state icon.
	    /// </summary>
	    private class LeafNode : Node
	    {
	        public long Id { get; }

	        public LeafNode(long id, string text) : base(text)
	        {
	            Id = id;
	        }

	        public override bool IsLeaf { get { return true; } }
	    }

		#endregion
			
		#region Properties

        public long? SelectedEquipment
	    {
	        // Counts leaves reached from the whole selection, so a group holding three items
	        // yields null just as three separately selected items do.
	        get
	        {
	            var ids = GetSelectedIds();
	            return ids.Count == 1 ? (long?)ids.First() : null;
	        }
            // The handler is detached while nodes are selected one by one and then called once by
            // hand. This way follow mode is reset, buttons are updated, the event is raised and
            // the map is told only once. A null value clears every selection.
            set
            {
                treeViewEquipments.SelectionChanged -= treeViewEquipments_SelectionChanged;
                SelectEquipmentNodes(value.HasValue ? new[] { value.Value } : null);
                treeViewEquipments.SelectionChanged += treeViewEquipments_SelectionChanged;
                treeViewEquipments_SelectionChanged(treeViewEquipments, EventArgs.Empty);
            }
        }

	    #endregion
			
		#region Constructors

        public FormMonitoring(
            MainForm formMain,
            IUiAggregateService uiService,
            IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService)
		{
			// The dock panel comes from the main form, so this panel must be built after the main
			// form's DockPanel exists.
			_formMain = formMain;
			_dockPanel = _formMain.DockPanel;
			// Each switch between documents rebuilds or empties the tree through
			// DockPanel_ActiveDocumentChanged.
			_dockPanel.ActiveDocumentChanged += DockPanel_ActiveDocumentChanged;

			_uiService = uiService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;

		    // Repositories are taken once from the shared units of work; Save commits through the
		    // same EquipmentUnitOfWork, so edits made through these instances are the ones
		    // persisted.
		    _equipmentRepository = _uiService.EquipmentUnitOfWork.EquipmentRepository;
            _equipmentGroupRepository = _uiService.EquipmentUnitOfWork.EquipmentGroupRepository;
            _driverRepository = _uiService.DriverUnitOfWork.DriverRepository;
			
			InitializeComponent();

            // The renderers can only be assigned after InitializeComponent has created both tool
            // strips.
            toolStrip.Renderer = new ToolstripRenderer();
		    toolStripFilter.Renderer = new ToolstripRenderer();

		}

        #endregion
		
		#region EventHandlers

        /// <summary>
        /// Raised by OnSelectedEquipmentChanged after a selection change and after every
        /// active-document change; listeners read SelectedEquipment for the current single id.
        /// </summary>
        public event EventHandler SelectedEquipmentChanged;

		/// <summary>
		/// Two refresh paths are wired here. EquipmentDataUpdated only repaints state icons, while
		/// a repository Changed rebuilds the whole tree with the current filter text, and only when
		/// a map is active because otherwise the tree is deliberately empty.
		/// </summary>
		private void FormMonitoring_Load(object sender, EventArgs e)
		{
			_uiService.EventAggregator.Subscribe<EquipmentDataUpdated>(Refresh);
            _equipmentRepository.Changed += (s, ev) =>
            {
                if (_dockPanel.ActiveDocument is FormLocationMap)
                    UpdateView(tSTextBoxFilter.Text?.Comparable());
            };
		}

        /// <summary>
        /// May be called off the UI thread by the event aggregator, so it re-posts itself with
        /// BeginInvoke. The IsDisposed check comes first so nothing is marshalled to a disposed
        /// control. Only images of existing leaves change, and equipment no longer found keeps its
        /// old icon.
        /// </summary>
        private void Refresh(EquipmentDataUpdated obj)
		{
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<EquipmentDataUpdated>(Refresh), obj);
                return;
            }
            // BeginUpdate/EndUpdate batch the icon changes into a single repaint.
            treeViewEquipments.BeginUpdate();
            
            foreach (var node in treeViewEquipments.AllNodes.Select(n => n.Tag).OfType<LeafNode>())
            {
                var equipment = _equipmentRepository.GetById(node.Id);
                if (equipment != null)
                    node.Image = equipment.GetStateIcon();
            }
                
            treeViewEquipments.EndUpdate();
		}

        private void DockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;

            // Any other document, or none, falls to the else branch and empties the panel.
            var document = _dockPanel.ActiveDocument as FormLocationMap;
            if (document != null)
            {
                // Detached during programmatic selection; otherwise each node selected by
                // SelectEquipmentNodes would run the selection handler, which unchecks Follow and
                // resets the map's watchlist that is being restored here.
                treeViewEquipments.SelectionChanged -= treeViewEquipments_SelectionChanged;
                _equipmentIDs = document.EquipmentIDs;
                UpdateView(tSTextBoxFilter.Text?.Comparable());
                var selectedItemsCount = 0;
                // A non-empty watchlist wins over the single selected item, and the Follow button
                // is checked to show that the map is following those items.
                if (document.Watchlist.Any())
                {
                    selectedItemsCount = document.Watchlist.Count;
                    SelectEquipmentNodes(document.Watchlist.ToArray());
                    tSButtonFollow.Checked = true;
                }
                else
                {
                    if (document.SelectedEquipment.HasValue)
                    {
                        selectedItemsCount = 1;
                        SelectEquipmentNodes(new[] { document.SelectedEquipment.Value });
                    }
                    tSButtonFollow.Checked = false;
                }
                // Same enabling rule as the selection handler: everything needs at least one
                // selected item, and Properties also needs the Edit right.
                if (selectedItemsCount == 0)
                {
                    tSButtonFollow.Enabled = false;
                    tSButtonShowInNewMap.Enabled = false;
                    tSButtonProperties.Enabled = false;
                    tSButtonShowTrack.Enabled = false;
                }
                else
                {
                    tSButtonFollow.Enabled = true;
                    tSButtonShowInNewMap.Enabled = true;
                    tSButtonProperties.Enabled = _uiService.ACL.EquipmentACL.Edit;
                    tSButtonShowTrack.Enabled = true;
                }
                toolStrip.Enabled = true;
                contextMenuStrip.Enabled = true;
                toolStripFilter.Enabled = true;
                treeViewEquipments.SelectionChanged += treeViewEquipments_SelectionChanged;
            }
            else
            {
                // An empty model replaces the tree so no stale items remain actionable while no
                // map is active.
                treeViewEquipments.Model = new TreeModel();
                toolStrip.Enabled = false;
                contextMenuStrip.Enabled = false;
                toolStripFilter.Enabled = false;
            }

            // Raised in both branches, so listeners also learn when the panel empties.
            OnSelectedEquipmentChanged();
        }

        /// <summary>
        /// Rebuilds the whole model rather than patching it. Callers pass the filter text already
        /// run through Comparable so that it matches the normalized fields in Filter.
        /// </summary>
        private void UpdateView(string query = null)
		{
			treeViewEquipments.BeginUpdate();
			var model = GetTreeModel(equipment => Filter(query, equipment));
			treeViewEquipments.Model = model;
			treeViewEquipments.EndUpdate();

		    // Runs after EndUpdate, on the model just attached.
		    treeViewEquipments.RemoveEmptyGroups();

            // Reveals matches only for a real query; a blank filter leaves groups collapsed as
            // built.
            if (!string.IsNullOrWhiteSpace(query))
            {
                var filteredLeaves = treeViewEquipments.AllNodes.Where(n => n.Tag is LeafNode).ToList();
                if (filteredLeaves.Count <= MinNumberOfFoundNodes)
                    filteredLeaves.ForEach(n => treeViewEquipments.EnsureVisible(n));
            }

            // Resets the expand/collapse button from the new tree. Tag true means the next click
            // expands all, and this is chosen when no node with children is expanded. An empty
            // tree also gives true, because All over no nodes is true.
            if (treeViewEquipments.AllNodes.Where(n => n.Children.Any()).All(n => !n.IsExpanded))
		    {
		        tSButtonExpandCollapse.Image = ExpandButtonImage;
		        tSButtonExpandCollapse.Tag = true;
            }
		    else
		    {
		        tSButtonExpandCollapse.Image = CollapseButtonImage;
                tSButtonExpandCollapse.Tag = false;
            }
		}

		/// <summary>
		/// Получить TreeModel с учетом группы и объектов
		/// </summary>
		/// <param name="filter">условие отбора объектов</param>
		/// <returns>Дерево</returns>
        private TreeModel GetTreeModel(Func<Equipment, bool> filter)
        {
            // Builds every group first, then attaches equipment, so an item can always find its
            // group node at any depth through the dictionary.
            var model = new TreeModel();

            // Group id to node. Dictionary.Add throws if two groups share an id.
            var groupNodes = new Dictionary<int, GroupNode>();

            // Only groups without ParentId start a branch; AddChildNodes descends from each one,
            // sorted by name at every level.
            foreach (var row in _equipmentGroupRepository.GetAll().Where(g => !g.ParentId.HasValue).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                model.Nodes.Add(row);
                groupNodes.Add(row.Id, row);
                AddChildNodes(_equipmentGroupRepository, row, groupNodes);
            }

            // Locked equipment is never shown. The map's id list applies before the text filter,
            // and the results are grouped by owning group id.
            var query = _equipmentRepository.GetAll().Where(equipment => !equipment.Locked.HasValue && (_equipmentIDs == null || _equipmentIDs.Contains(equipment.Id))).Where(filter).GroupBy(equipment => equipment.ParentId);

            foreach (var pair in query)
            {
                // Sorting by Label happens within each owning group. Because root groups were
                // added first, root-level equipment always appears after all root groups.
                var equipmentOrderedList = pair.OrderBy(g => g.Label);
                foreach (var equipment in equipmentOrderedList)
                {
                    var node = new LeafNode(equipment.Id, equipment.ToString())
                    {
                        Image = equipment.GetStateIcon()
                    };
                    var groupId = equipment.ParentId;
                    if (groupId == null)
                    {
                        model.Nodes.Add(node);
                    }
                    else if (groupNodes.ContainsKey(groupId.Value))
                    {
                        groupNodes[groupId.Value].Nodes.Add(node);
                    }
                }
            }

            // Runs after all leaves are attached, so the count reflects filtered content: a group
            // "Fleet" for which CountLeaves returns 4 becomes "Fleet (4)".
            foreach (var groupNode in groupNodes.Values)
            {
                groupNode.Text = $"{groupNode.Text} ({groupNode.CountLeaves()})";
            }

            return model;
        }

        /// <summary>
        /// Depth-first recursion; each level queries GetAll again and keeps groups whose ParentId
        /// equals the parent's id. A group pointing at a missing parent is never reached.
        /// </summary>
        private void AddChildNodes(IEquipmentGroupRepository equipmentGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var row in equipmentGroupRepository.GetAll().Where(g => g.ParentId == parentNode.Id).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(row);
                groupNodes.Add(row.Id, row);
                AddChildNodes(equipmentGroupRepository, row, groupNodes);
            }
        }

        /// <summary>
        /// An item matches through its normalized Name, Label or Registration; a null field is
        /// passed on as a null entry to the query's Filter extension.
        /// </summary>
        private bool Filter(string query, Equipment equipment)
        {
            var comparables = new[]
                {
                    equipment.Name?.Comparable(),
                    equipment.Label?.Comparable(),
                    equipment.Registration?.Comparable(),
                };
            return query.Filter(comparables);
        }

        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
		{
		    // The designer sets Tag to an empty string, so clicks do nothing until UpdateView or
		    // an expand/collapse handler has stored a bool.
		    if (tSButtonExpandCollapse.Tag is bool)
            {				
                var collapse = (bool)tSButtonExpandCollapse.Tag;
			    if (collapse)
			    {
			        treeViewEquipments.ExpandAll();
			    }
			    else
			    {
			        treeViewEquipments.CollapseAll();
			    }
            }
		}

		private void treeViewEquipments_Expanded(object sender, TreeViewAdvEventArgs e)
		{
			// Tags are Node objects from the model; a null tag is ignored.
			var node = e.Node.Tag as Node;

			if (node == null) return;

			// Only nodes with children get the open-folder image. Any expansion means not
			// everything is collapsed, so the button switches to collapse-all.
			if (node.Nodes.Any())
			{
				node.Image = FolderOpenImage;
				tSButtonExpandCollapse.Image = CollapseButtonImage;
				tSButtonExpandCollapse.Tag = false;
			}
		}

		private void treeViewEquipments_Collapsed(object sender, TreeViewAdvEventArgs e)
		{
			var node = e.Node.Tag as Node;

			if (node == null) return;

			// After a collapse the whole tree is rechecked; the button flips back to expand-all
			// only when the last expanded parent closes.
			if (node.Nodes.Any())
			{
				node.Image = FolderClosedImage;

				if (treeViewEquipments.AllNodes.Where(n => n.Children.Any()).All(n => !n.IsExpanded))
				{
				    tSButtonExpandCollapse.Image = ExpandButtonImage;
				    tSButtonExpandCollapse.Tag = true;
                }
			}
		}

	    private void treeViewEquipments_KeyDown(object sender, KeyEventArgs e)
	    {
	        switch(e.KeyCode)
	        {
                // Space toggles the expansion of the focused group node; on a leaf it does
                // nothing.
                case Keys.Space:
                    {
                        var groupNode = treeViewEquipments.SelectedNode?.Tag as GroupNode;
                        if (groupNode != null)
                        {       
                            if(treeViewEquipments.SelectedNode.IsExpanded) treeViewEquipments.SelectedNode.Collapse();
                            else treeViewEquipments.SelectedNode.Expand();
                        }
                        break;
                    }
	        }
	    }

	    private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // Normalized the same way as the fields compared in Filter.
            var query = tSTextBoxFilter.Text?.Comparable();

            tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);

            // When no map is active, the text is kept and applied at the next map activation
            // through DockPanel_ActiveDocumentChanged.
            if (_dockPanel.ActiveDocument is FormLocationMap)
                UpdateView(query);
        }

        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            // Setting Text raises TextChanged, which rebuilds the tree unfiltered when a map is
            // active.
            tSTextBoxFilter.Text = string.Empty;
            tSButtonRemoveFilter.Enabled = false;
        }

        private void toolStripFilter_SizeChanged(object sender, EventArgs e)
        {
            // The filter box takes the strip width minus padding, its own margin and the remove
            // button with its margin. For example a 334-wide strip with padding 2, text-box margin
            // 2 and a 23-wide button with margin 0 gives 334 - 2 - 2 - 23 - 0 = 307.
            tSTextBoxFilter.Width = toolStripFilter.Width - toolStripFilter.Padding.Horizontal - tSTextBoxFilter.Margin.Horizontal
                - tSButtonRemoveFilter.Width - tSButtonRemoveFilter.Margin.Horizontal;
        }

        private void tSButtonFollow_Click(object sender, EventArgs e)
        {
            var document = _dockPanel.ActiveDocument as FormLocationMap;
            if (document == null) return;

            // CheckOnClick toggles Checked before Click is raised, so Checked is already the new
            // state: on starts following the current selection, off clears the map's watchlist.
            if (tSButtonFollow.Checked)
            {
                document.SetWatchlist(GetSelectedIds());
            }
            else
            {
                document.ResetWatchlist();
            }
        }

	    private void tSButtonShowInNewMap_Click(object sender, EventArgs e)
	    {
	        // Proposes a name for the new map document and opens it with the selected ids, which
	        // include leaves under selected groups.
	        using (var formName = new FormName())
	        {
	            var selectedIds = GetSelectedIds();

                // A single selected group proposes its group name. When exactly one item is
                // involved, the equipment name below overrides it, so a group holding one item
                // proposes that item's name.
                if (treeViewEquipments.SelectedNodes.Count == 1)
	            {
	                var groupNode = treeViewEquipments.SelectedNode.Tag as GroupNode;
	                if (groupNode != null)
	                {
	                    formName.GroupName = _equipmentGroupRepository.GetById(groupNode.Id)?.Name;
	                }
                }
                if (selectedIds.Count == 1) // одна машина
                {
                    var equipment = _equipmentRepository.GetById(selectedIds[0]);
                    if (equipment != null)
                        formName.GroupName = equipment.ToString();
                }
	            if (formName.ShowDialog(this) == DialogResult.OK)
	            {
	                // This panel is handed to the new map, and the map is shown as a document in
	                // the same dock panel.
	                var formLocationMap = new FormLocationMap(_formMain, this, _uiService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, formName.GroupName, selectedIds);
	                formLocationMap.Show(_dockPanel);
	            }
	        }
        }

        private void tSButtonProperties_Click(object sender, EventArgs e)
		{
			// Selection is split by node type; a mix of groups and items gives two groupings and
			// does nothing.
			var groupedTreeNodes = treeViewEquipments.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();
			if (groupedTreeNodes.Count != 1) return;

			var grouping = groupedTreeNodes.First();
			if (grouping.Key == typeof(GroupNode))
			{
				// Only a single group can be edited; several groups selected do nothing.
				if (grouping.Count() == 1)
				{
				    var group = _equipmentGroupRepository.GetById(((GroupNode) grouping.First().Tag).Id);
					using (var equipmentFormGroup = new ObjectGroupEditForm(group.ToValues()))
					{
					    if (equipmentFormGroup.ShowDialog(this) != DialogResult.OK) return;
					    // ApplyTo copies the dialog values into the loaded group entity, and Edit
					    // plus Save persist it.
					    equipmentFormGroup.Result.ApplyTo(group);
                        _equipmentGroupRepository.Edit(group);
                        Save();
					}

				}
			} 
            else if (grouping.Key == typeof(LeafNode))
			{
                // Items go to EditEquipments, which uses the bulk dialog for more than one id.
                var selectedEquipmentIDs = GetSelectedIds();
				if (!selectedEquipmentIDs.Any()) return;
				EditEquipments(selectedEquipmentIDs);
			}
		}

		private void tSButtonShowTrack_Click(object sender, EventArgs e)
		{
		    // Asks for a period first and stops if either bound is missing. One item opens a
		    // single track form, several open a combined tracks form, and a selection with no
		    // items does nothing.
		    using (var formPeriod = new FormPeriod(true))
		    {
		        // Selection limit passed to the period dialog.
		        formPeriod.MaxSelectionCount = 31;
		        if (formPeriod.ShowDialog() != DialogResult.OK) return;
		        if (formPeriod.From == null || formPeriod.Till == null) return;

                var selectedIds = GetSelectedIds();
		        if (selectedIds.Count == 1)
		        {
		            var equipment = _equipmentRepository.GetById(selectedIds[0]);
		            ITrackForm trackForm;
		            JToken views;
		            // A "views" property holds an ordered list of view GUIDs; equipment without it
		            // gets the plain FormTrack.
		            if (equipment.Properties.TryGetValue("views", out views))
		            {
		                var views1 = new List<ViewBase>();
		                var viewGds = views.ToObject<Guid[]>().ToList();
		                // Every non-abstract type in ViewBase's assembly is checked. Direct
		                // subclasses are built with the equipment id as the constructor argument
		                // and kept if their Id is listed.
		                foreach (var viewType in Assembly.GetAssembly(typeof(ViewBase)).GetTypes().Where(t => !t.IsAbstract))
		                {
		                    // Only direct subclasses of ViewBase qualify; deeper subclasses are
		                    // skipped.
		                    if (viewType.BaseType == null || viewType.BaseType != typeof(ViewBase)) continue;
		                    var view = (ViewBase) Activator.CreateInstance(viewType, equipment.Id);
		                    if (viewGds.Contains(view.Id))
		                        views1.Add(view);
		                }
                        // Restores the order of the property list: with GUIDs listed as [B, A],
                        // the B view comes first.
                        views1 = views1.OrderBy(v => viewGds.IndexOf(v.Id)).ToList();
		                trackForm = new FormVesselTrack(_formMain, _uiService, _reportDispatcher, _reportHandlerAggregateService, equipment, views1);
		            }
		            else
		            {
		                trackForm = new FormTrack(_formMain, _uiService, _reportDispatcher, _reportHandlerAggregateService, equipment);
		            }
		            trackForm.LoadIntervalAsync(formPeriod.From.Value, formPeriod.Till.Value);
		        }
		        else if (selectedIds.Count > 1)
		        {
		            // The combined form gets a title only when exactly one group node was
		            // selected.
		            string groupName = null;
		            if (treeViewEquipments.SelectedNodes.Count == 1)
		            {
		                var groupNode = treeViewEquipments.SelectedNode.Tag as GroupNode;
		                if (groupNode != null)
		                    groupName = _equipmentGroupRepository.GetById(groupNode.Id)?.Name;
		            }
                    var formTracks = new FormTracks(_formMain, _uiService, groupName, selectedIds.ToArray());
		            formTracks.LoadIntervalAsync(formPeriod.From.Value, formPeriod.Till.Value);
		        }
            }
		}

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Builds the menu for the current leaf selection. The menu is cancelled when no items
            // are selected, which includes a selected group that has no items.
            var id = GetSelectedIds();
            if (id.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            tSMenuItemProperties.Enabled = _uiService.ACL.EquipmentACL.Edit;
            tSMenuItemLinkDriver.Enabled = _uiService.ACL.EquipmentACL.EventsRegister;
            tSMenuItemRegisterRefueling.Enabled = _uiService.ACL.EquipmentACL.EventsRegister;

            // Both report submenus are rebuilt from scratch on every opening. Clearing the legacy
            // submenu also detaches the two designer report items, so each branch adds back the
            // one it needs.
            tSMenuItemReports.DropDownItems.Clear();
            tSMenuItemDeprecatedReports.DropDownItems.Clear();
            var reportsRepository = _uiService.ReportsRepository;

            // Single item: all entries are shown. A "reports" property selects the newer reports
            // submenu, filled with listed reports in repository order; otherwise the legacy
            // submenu is built.
            if (id.Count == 1)
            {   
                foreach (var item in contextMenuStrip.Items.Cast<ToolStripItem>())
                {
                    item.Visible = true;
                }

		        var equipment = _equipmentRepository.GetById(id[0]);
		        JToken reportsJToken;
                if (equipment.Properties.TryGetValue("reports", out reportsJToken))
		        {
		            tSMenuItemReports.Visible = true;
		            tSMenuItemDeprecatedReports.Visible = false;

		            var reportGds = reportsJToken.ToObject<Guid[]>();
                    foreach (var report in reportsRepository.GetReports())
                    {
                        if (reportGds.Contains(report.Guid))
                        {
                            var item = new ToolStripMenuItem();
                            item.Text = report.Name;
                            item.Tag = report;
                            item.Click += tSMenuItemReport_Click;
                            tSMenuItemReports.DropDownItems.Add(item);
                        }
                    }
                }
                else
                {
                    tSMenuItemReports.Visible = false;
                    // The legacy submenu appears only if the repository has any reports.
                    tSMenuItemDeprecatedReports.Visible = reportsRepository.GetReports().Any();

                    // The history item sits at index 0, and each GUID pair is then inserted after
                    // the previous one. If all reports exist: pair one fills 1–2 (index 2), pair
                    // two adds a separator at 3 and items at 4–5, and so on.
                    tSMenuItemDeprecatedReports.DropDownItems.AddRange(new[] { tSMenuItemReportOnTheHistoryOfDisplacement });
                    var index = tSMenuItemDeprecatedReports.DropDownItems.IndexOf(tSMenuItemReportOnTheHistoryOfDisplacement);

                    // Each list names the report GUIDs of one submenu section.
                    var reportGds = new List<Guid> { new Guid("A001509D-A94F-4A5A-ACDD-D285CF21700B"), new Guid("0070B030-4581-4D73-8D46-7E5FD5E9BFB2") };
                    index = InsertMenuItems(reportsRepository, reportGds, index);

                    reportGds = new List<Guid> { new Guid("7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC"), new Guid("6B8A7231-61F0-4B36-885E-07D746A822B4") };
                    index = InsertMenuItems(reportsRepository, reportGds, index, true);

                    reportGds = new List<Guid> { new Guid("88BBE907-9E5B-445B-B1D0-D290A19B7BCA"), new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B") };
                    index = InsertMenuItems(reportsRepository, reportGds, index, true);

                    reportGds = new List<Guid> { new Guid("933460BD-EA2D-406E-9C53-6F80C15C51D9"), new Guid("9274d089-6dc7-4ec8-bdd0-e0afafb98da6") };
                    InsertMenuItems(reportsRepository, reportGds, index, true);
                }                
            }
            else
            {
                // Several items: driver linking and refueling are hidden because their handlers
                // act only on exactly one item. Those entries were made visible again by the
                // single-item branch.
                foreach (var item in contextMenuStrip.Items.Cast<ToolStripItem>())
                {
                    item.Visible = item != tSMenuItemRegisterRefueling && item != tSMenuItemLinkDriver;
                }

                // The newer submenu is used only when every selected item exists and carries a
                // "reports" property.
                if (id.All(i =>
                {
                    var equipment = _equipmentRepository.GetById(i);
                    JToken reportsJToken;
                    return equipment != null && equipment.Properties.TryGetValue("reports", out reportsJToken);
                }))
                {
                    tSMenuItemReports.Visible = true;
                    tSMenuItemDeprecatedReports.Visible = false; 

                    List<Guid> reportGds = null;
		            // Keeps only reports common to all items. The first list seeds the set, so
		            // [A,B,C], [B,C,D] and [C,B] leave [B,C]. Menu order still follows the
		            // repository.
		            foreach (var reportIdentifiers in id.Select(i => _equipmentRepository.GetById(i)).Select(equipment => equipment.Properties["reports"].ToObject<Guid[]>()))
		            {
		                reportGds = (reportGds ?? new List<Guid>(reportIdentifiers)).Intersect(reportIdentifiers).ToList();
		            }

                    foreach (var report in reportsRepository.GetReports())
                    {
                        // The != true test treats a null list as no match.
                        if (reportGds?.Contains(report.Guid) != true) continue;
                        var item = new ToolStripMenuItem();
                        item.Text = report.Name;
                        item.Tag = report;
                        item.Click += tSMenuItemReport_Click;
                        tSMenuItemReports.DropDownItems.Add(item);
                    }
		        }
                else
                {
                    tSMenuItemReports.Visible = false;
                    tSMenuItemDeprecatedReports.Visible = reportsRepository.GetReports().Any();

                    // Here only the trip-count item is present. Inserting with index -1 puts the
                    // first pair at 0 and 1 ahead of it: [R1, R2, Trips]. The second pair adds a
                    // separator and two items before Trips, and later pairs go after Trips, whose
                    // position is looked up again.
                    tSMenuItemDeprecatedReports.DropDownItems.AddRange(new[] { tSMenuItemNumberOfTrips });

                    var reportGds = new List<Guid> { new Guid("A001509D-A94F-4A5A-ACDD-D285CF21700B"), new Guid("0070B030-4581-4D73-8D46-7E5FD5E9BFB2") };
                    var index = InsertMenuItems(reportsRepository, reportGds, -1);

                    reportGds = new List<Guid> { new Guid("7FC384B7-C9FF-45E5-8939-CED8BAF7DBEC"), new Guid("6B8A7231-61F0-4B36-885E-07D746A822B4") };
                    InsertMenuItems(reportsRepository, reportGds, index, true);

                    index = tSMenuItemDeprecatedReports.DropDownItems.IndexOf(tSMenuItemNumberOfTrips);

                    reportGds = new List<Guid> { new Guid("88BBE907-9E5B-445B-B1D0-D290A19B7BCA"), new Guid("710E7262-AA0C-4AF2-B7D5-87EE4323884B") };
                    index = InsertMenuItems(reportsRepository, reportGds, index, true);

                    reportGds = new List<Guid> { new Guid("933460BD-EA2D-406E-9C53-6F80C15C51D9"), new Guid("9274d089-6dc7-4ec8-bdd0-e0afafb98da6") };
                    InsertMenuItems(reportsRepository, reportGds, index, true);
                }
            }
        }

        /// <summary>
        /// Inserts matching reports at successive positions after index, in repository order rather
        /// than list order. The separator is added once, just before the first match, so a pair
        /// with no existing reports leaves no stray separator. Returns the last position used, or
        /// index unchanged if nothing matched.
        /// </summary>
        private int InsertMenuItems(IReportsRepository reportsRepository, List<Guid> reportGds, int index, bool addSeparator = false)
        {
            foreach (var report in reportsRepository.GetReports())
            {
                if (!reportGds.Contains(report.Guid)) continue;
                var item = new ToolStripMenuItem();
                item.Text = report.Name;
                item.Tag = report;
                item.Click += tSMenuItemReport_Click;
                if (addSeparator)
                {
                    tSMenuItemDeprecatedReports.DropDownItems.Insert(++index, new ToolStripSeparator());
                    addSeparator = false;
                }
                tSMenuItemDeprecatedReports.DropDownItems.Insert(++index, item);
            }
            return index;
        }

        public void tSMenuItemFollow_Click(object sender, EventArgs e)
        {
            var document = _dockPanel.ActiveDocument as FormLocationMap;
            if (document == null) return;

            // Setting Checked in code does not raise Click, so the button only reflects the
            // watchlist set here.
            document.SetWatchlist(GetSelectedIds());
            tSButtonFollow.Checked = true;
        }

        /// <summary>
        /// Exceptions from this async void handler are caught so they are logged and shown instead
        /// of escaping to the message loop.
        /// </summary>
        private async void tSMenuItemRegisterRefueling_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedIds = GetSelectedIds();
                if (selectedIds.Count != 1) return;                
                var equipment = _equipmentRepository.GetById(selectedIds.First());
                using (var form = new FuelEventEditForm(_uiService, equipment))
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;
                    // Awaited inside the using block, so the dialog is disposed only after the
                    // fuel event built from its Result has been created.
                    await TaskRunner.Run(() => _uiService.FuelEventsRepository.Create(form.Result.ToNewFuelEvent()));
                }                
            }
            catch (Exception exception)
            {
                // The menu item's text labels both the log entry and the error dialog.
                var sender_ = (sender as ToolStripItem)?.Text;
                _logger.Error(exception, sender_);
                this.ShowError(sender_, exception);
            }            
        }

        private async void tSMenuItemLinkDriver_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedIds = GetSelectedIds();
                if (selectedIds.Count != 1) return;
                using (var form = new FormAssignDriver(_uiService))
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;
                    // Both selectedIds and the dialog's DriverId are read by the background task
                    // while the dialog is still alive.
                    await Task.Factory.StartNew(() => _driverRepository.Link(selectedIds[0], form.DriverId));
                    // The loaded equipment keeps its driver too, so a later properties save does not unlink it.
                    var equipment = _equipmentRepository.GetById(selectedIds[0]);
                    equipment.DriverId = form.DriverId;
                    _equipmentRepository.Edit(equipment);
                }
            }
            catch (Exception exception)
            {
                var sender_ = (sender as ToolStripItem)?.Text;
                _logger.Error(exception, sender_);
                this.ShowError(sender_, exception);
            }
        }

       /// <summary>
       /// Handles only the two designer report items, mapped to their report types; any other
       /// sender throws NotImplementedException. Ids include items under selected groups.
       /// </summary>
       private void reportTSMenuItem_Click(object sender, EventArgs e)
        {        
            EReportType reportType;

            if (sender == tSMenuItemReportOnTheHistoryOfDisplacement)
            {
                reportType = EReportType.ReportOnTheHistoryOfDisplacement;
            }
            else if (sender == tSMenuItemNumberOfTrips)
            {
                reportType = EReportType.NumberOfTrips;
            }
            else
                throw new NotImplementedException();

            var ids = GetSelectedIds();

            using (var wizardForm = new ReportWizardForm(_formMain, _uiService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, reportType, ids))
            {
                wizardForm.ShowDialog(this);
            }
        }

        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu item's Tag is the ReportInfo placed there when the menu was built; its
                // runtime type is what the wizard receives.
                var type = (sender as ToolStripMenuItem)?.Tag as ReportInfo;
                using (var wizardForm = new FormReportWizard(_wizardPageAggregateService, type?.GetType(), GetSelectedIds(), ItemType.Equipment))
                {
                    // Returns before the counter is raised, so a cancelled wizard leaves
                    // NumberOfQueries untouched.
                    if (wizardForm.ShowDialog(this) != DialogResult.OK || wizardForm.ReportParameters == null) return;
                    // Raised before the report runs and lowered in finally, so the counter stays
                    // balanced even when generation fails.
                    _formMain.NumberOfQueries++;
                    try
                    {
                        // ConfigureAwait(true) resumes on the UI thread, which is required because
                        // the preview form is created and shown next.
                        var report = await GetReportData(wizardForm.ReportParameters).ConfigureAwait(true);
                        if (report != null)
                        {
                            var renderer = new ReportRenderer();
                            var stiReport = renderer.Render(report);
                            var reportPreview = new FormShipReportPreview(_formMain, _uiService, _reportDispatcher, _reportHandlerAggregateService);
                            reportPreview.SetReport(stiReport);
                            reportPreview.Show(_formMain.DockPanel);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Failures while generating or rendering only warn and suggest a retry.
                        // The outer catch handles failures of the wizard itself.
                        _logger.Warn(exception, "Ошибка при формировании отчета");
                        MessageBox.Show("Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Пример Софт\".", "Выполнение отчета", MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        _formMain.NumberOfQueries--;
                    }
                }
            }
            catch (Exception exception)
            {
                var sender_ = (sender as ToolStripItem)?.Text;
                _logger.Error(exception, sender_);
                this.ShowError(sender_, exception);
            }
        }

        private async Task<IReportData> GetReportData(ParametersBase parameters)
        {
            // Dispatch is handed to Task.Factory.StartNew so the dialog thread is not blocked, and
            // it resumes on the caller's context.
            return await Task<IReportData>.Factory.StartNew(()=>_reportDispatcher.Dispatch(parameters)).ConfigureAwait(true);
        }

        private void treeViewEquipments_SelectionChanged(object sender, EventArgs e)
	    {
	        // Runs for user selections and once by hand after programmatic ones.
	        var document = _dockPanel.ActiveDocument as FormLocationMap;

            // Any change of selection ends follow mode and clears the map's watchlist, since the
            // followed set no longer matches the selection.
            if(tSButtonFollow.Checked)
            { 
                tSButtonFollow.Checked = false;
                document?.ResetWatchlist();
            }
            var selectedItemsCount = GetSelectedIds().Count;
            if (selectedItemsCount == 0)
            {
                tSButtonFollow.Enabled = false;
                tSButtonShowInNewMap.Enabled = false;
                tSButtonProperties.Enabled = false;
                tSButtonShowTrack.Enabled = false;
            }
            else
            {
                tSButtonFollow.Enabled = true;
                tSButtonShowInNewMap.Enabled = true;
                tSButtonProperties.Enabled = _uiService.ACL.EquipmentACL.Edit;
                tSButtonShowTrack.Enabled = true;
            }
            OnSelectedEquipmentChanged();

	        if (document != null)
	        {
	            // The map receives the single selected id, or null when zero or several items are
	            // selected.
	            document.SelectedEquipment = SelectedEquipment;
	        }
	    }

        private void SelectEquipmentNodes(long[] equipmentIDs)
        {
            // Every node is visited: matching leaves are selected and scrolled into view, and all
            // other nodes, groups included, are deselected. A null array clears the selection.
            foreach (var node in treeViewEquipments.AllNodes)
            {
                var leaf = node.Tag as LeafNode;
                if (leaf != null && equipmentIDs != null && equipmentIDs.Contains(leaf.Id))
                {
                    treeViewEquipments.EnsureVisible(node);
                    node.IsSelected = true;
                }
                else
                {
                    node.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Получить идентификаторы выделенных объектов в дереве
        /// </summary>
        private List<long> GetSelectedIds()
        {
            // Children of each selected node are passed to SelectRecursive and only LeafNode tags
            // are kept, so a group contributes ids only through that expansion.
            return treeViewEquipments.SelectedNodes.SelectRecursive(n => n.Children).Select(n => n.Tag).OfType<LeafNode>().Select(n => n.Id).ToList();
        }

        private void treeViewEquipments_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // Uses the tree's selected node rather than the clicked one; a group node is ignored,
            // and an item is located on the active map.
            var leaf = treeViewEquipments.SelectedNode?.Tag as LeafNode;
            if (leaf != null)
            {
                var formLocationMap = _dockPanel.ActiveDocument as FormLocationMap;
                formLocationMap?.FindEquipment(leaf.Id);
            }
        }

        private void EditEquipments(IList<long> identifiers)
	    {
            // All equipment is loaded because the icon list is ranked over the whole fleet, not
            // just the selection.
            var allEquipments = _equipmentRepository.GetAll().ToList();
			var equipments = allEquipments.Where(equipment => identifiers.Contains(equipment.Id)).ToList();

			var equipmentGroups = _equipmentGroupRepository.GetAll().ToList();
			// Icon URLs ordered by how often they are used: URLs a, b, a, c, a, b give [a, b, c].
			var imageUrls = allEquipments.Where(equipment => equipment.Properties.ContainsKey("icon")).Select(equipment => equipment.Properties["icon"].ToObject<EquipmentIcon>().Url).GroupBy(url => url).OrderByDescending(grouping => grouping.Count()).Select(grouping => grouping.Key).ToArray();

	        // A separate sensor unit of work with its own context is handed to the form and
	        // disposed together with it.
	        using (var unitOfWork = new SensorUnitOfWork(_uiService.DbContextFactory.GetContext(false)))
	        using (var form = new FormEquipmentProperties(_uiService, equipmentGroups, imageUrls, unitOfWork))
	        {
			    // Several items: only the icon tab remains, and only the icon or its colour is
			    // applied to each item.
			    if(equipments.Count > 1)
			    {
					form.HideGeneralTab();
					form.HideProfileTab();
                    form.HideSensorsTab();
					// Cleared so that a non-null icon after the dialog means the user picked one.
					// A picked icon wins over a colour change.
					form.EquipmentIcon = null;

			        if (form.ShowDialog(this) != DialogResult.OK) return;

			        if (form.EquipmentIcon != null)
			        {
						equipments.ForEach(equipment =>
						{
                            equipment.Properties["icon"] = JToken.FromObject(form.EquipmentIcon);
						    _equipmentRepository.Edit(equipment);
                        });
						Save();
			        }
			        else if (form.EquipmentIconColor != null)
			        {
			            equipments.ForEach(equipment =>
			            {
			                JToken iconJson;
			                // Colour changes skip items without a stored icon or whose icon
			                // deserializes to null. The colour is stored as an ARGB int.
			                if (!equipment.Properties.TryGetValue("icon", out iconJson)) return;
			                var icon = iconJson.ToObject<EquipmentIcon>();
			                if (icon == null) return;
			                icon.Color = form.EquipmentIconColor.Value.ToArgb();
			                equipment.Properties["icon"] = JToken.FromObject(icon);
			                _equipmentRepository.Edit(equipment);
			            });
			            Save();
			        }
			    }
			    else
			    {
					var equipment = equipments.FirstOrDefault();
					// Null when the id is no longer in the repository; nothing is then shown.
					if (equipment != null)
					{
					    form.EquipmentId = equipment.Id;
					    // Uniqueness checks exclude this item's own id, so keeping its current UID
					    // or phone passes.
					    form.IsUniqueUID = uid => _uiService.UniquenessCheckService.IsUniqueUID(uid, equipment.Id);
					    form.IsUniquePhone = phone => _uiService.UniquenessCheckService.IsUniquePhone(phone, ItemType.Equipment, equipment.Id);
					    form.EquipmentName = equipment.Name;
                        form.EquipmentLabel = equipment.Label;
						form.EquipmentUID = equipment.UID;
						form.EquipmentPhone = equipment.Phone;
						form.GroupId = equipment.ParentId;
						form.EquipmentDescription = equipment.Description;

                        form.EquipmentRegistration = equipment.Registration;
						form.EquipmentVIN = equipment.VIN;
						form.EquipmentBrand = equipment.Brand;
						form.EquipmentModel = equipment.Model;
						form.EquipmentManufactureYear = equipment.ManufactureYear;
						form.EquipmentColor = equipment.Color;
						form.EquipmentFuelEconomy = equipment.FuelEconomy;
						form.DriverId = equipment.DriverId;

					    JToken iconJson;
					    form.EquipmentIcon = equipment.Properties.TryGetValue("icon", out iconJson) ? iconJson.ToObject<EquipmentIcon>() : null;

					    if (form.ShowDialog(this) != DialogResult.OK) return;

					    equipment.Name = form.EquipmentName;
						equipment.Label = form.EquipmentLabel;
						equipment.UID = form.EquipmentUID;
						equipment.Phone = form.EquipmentPhone;
						equipment.ParentId = form.GroupId;
						equipment.Description = form.EquipmentDescription;

                        equipment.Registration = form.EquipmentRegistration;
						equipment.VIN = form.EquipmentVIN;
						equipment.Brand = form.EquipmentBrand;
						equipment.Model = form.EquipmentModel;
						equipment.ManufactureYear = form.EquipmentManufactureYear;
						equipment.Color = form.EquipmentColor;
						// An empty fuel economy on the form becomes the type's default value.
						equipment.FuelEconomy = form.EquipmentFuelEconomy.GetValueOrDefault();
						equipment.DriverId = form.DriverId;

					    // The icon is only overwritten when the form returns one; an existing icon
					    // is never removed here.
					    if (form.EquipmentIcon != null)
					    {
                            equipment.Properties["icon"] = JToken.FromObject(form.EquipmentIcon);
					    }					

						_equipmentRepository.Edit(equipment);
						Save();
					}
			    }
			}
		}

		/// <summary>
		/// Commits the equipment unit of work and then calls PerformChanged on the repository.
		/// </summary>
		private void Save()
		{
            _uiService.EquipmentUnitOfWork.SaveEquipments();
		    _equipmentRepository.PerformChanged();
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the context menu.
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// Designer code creates the controls and wires every handler. The Properties, Show in new
		/// map and Show track menu items reuse the toolbar button handlers, so menu and toolbar
		/// behave the same.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", 
            Justification = "Дизайнер WinForms генерирует такой код. Следует избежать редактирования кода в этом методе.")]
		private void InitializeComponent()
		{
		    components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof (FormMonitoring));
			toolStripContainer = new ToolStripContainer();
            this.toolStripFilter = new System.Windows.Forms.ToolStrip();
            this.tSTextBoxFilter = new Controls.CueToolStripTextBox();
            this.tSButtonRemoveFilter = new System.Windows.Forms.ToolStripButton();
			this.treeViewEquipments = new TreeViewAdv();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemFollow = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemShowInNewMap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemLinkDriver = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemRegisterRefueling = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemReports = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDeprecatedReports = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemReportOnTheHistoryOfDisplacement = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemNumberOfTrips = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemShowTrack = new System.Windows.Forms.ToolStripMenuItem();
			this.nodeIconState = new Aga.Controls.Tree.NodeControls.NodeIcon();
			this.nodeTextBoxLabel = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonFollow = new System.Windows.Forms.ToolStripButton();
            this.tSButtonShowInNewMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonProperties = new System.Windows.Forms.ToolStripButton();
            this.tSButtonShowTrack = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStripFilter.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.toolStripFilter);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.treeViewEquipments);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(334, 411);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new System.Drawing.Size(334, 461);
            this.toolStripContainer.TabIndex = 2;
            this.toolStripContainer.Text = "toolStripContainer2";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFilter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSTextBoxFilter,
            this.tSButtonRemoveFilter});
            this.toolStripFilter.Location = new System.Drawing.Point(0, 0);
            this.toolStripFilter.Name = "toolStripFilter";
            this.toolStripFilter.Size = new System.Drawing.Size(334, 25);
            this.toolStripFilter.Stretch = true;
            this.toolStripFilter.TabIndex = 1;
            this.toolStripFilter.SizeChanged += new System.EventHandler(this.toolStripFilter_SizeChanged);
            // 
            // tSTextBoxFilter
            // 
            this.tSTextBoxFilter.AutoSize = false;
            this.tSTextBoxFilter.CueBanner = "Поиск";
            this.tSTextBoxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tSTextBoxFilter.Name = "tSTextBoxFilter";
            this.tSTextBoxFilter.Size = new System.Drawing.Size(200, 25);
            this.tSTextBoxFilter.TextChanged += new System.EventHandler(this.tSTextBoxFilter_TextChanged);
            // 
            // tSButtonRemoveFilter
            // 
            this.tSButtonRemoveFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSButtonRemoveFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonRemoveFilter.Enabled = false;
            this.tSButtonRemoveFilter.Image = global::Dalrilin.Properties.Resources.filter_delete;
            this.tSButtonRemoveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
            this.tSButtonRemoveFilter.Size = new System.Drawing.Size(23, 22);
            this.tSButtonRemoveFilter.Text = "Отключить отбор";
            this.tSButtonRemoveFilter.Click += new System.EventHandler(this.tSButtonRemoveFilter_Click);
            // 
            // treeViewEquipments
            // 
            this.treeViewEquipments.AutoRowHeight = true;
            this.treeViewEquipments.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewEquipments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewEquipments.ContextMenuStrip = this.contextMenuStrip;
            this.treeViewEquipments.DefaultToolTipProvider = null;
            this.treeViewEquipments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewEquipments.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewEquipments.FullRowSelect = true;
            this.treeViewEquipments.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
            this.treeViewEquipments.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewEquipments.Location = new System.Drawing.Point(0, 0);
            this.treeViewEquipments.Model = null;
            this.treeViewEquipments.Name = "treeViewEquipments";
            this.treeViewEquipments.NodeControls.Add(this.nodeIconState);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxLabel);
            this.treeViewEquipments.SelectedNode = null;
            this.treeViewEquipments.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeViewEquipments.ShowNodeToolTips = true;
            this.treeViewEquipments.Size = new System.Drawing.Size(334, 411);
            this.treeViewEquipments.TabIndex = 0;
            this.treeViewEquipments.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewEquipments_NodeMouseDoubleClick);
            this.treeViewEquipments.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Collapsed);
            this.treeViewEquipments.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Expanded);
            this.treeViewEquipments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewEquipments_KeyDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemFollow,
            this.tSMenuItemShowInNewMap,
            this.toolStripSeparator2,
            this.tSMenuItemProperties,
            this.tSMenuItemLinkDriver,
            this.tSMenuItemRegisterRefueling,
            this.toolStripSeparator4,
            this.tSMenuItemReports,
            this.tSMenuItemDeprecatedReports,
            this.tSMenuItemShowTrack});
            this.contextMenuStrip.Name = "cMStripCarsTree";
            this.contextMenuStrip.Size = new System.Drawing.Size(223, 214);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tSMenuItemFollow
            // 
            this.tSMenuItemFollow.Image = global::Dalrilin.Properties.Resources.follow;
            this.tSMenuItemFollow.Name = "tSMenuItemFollow";
            this.tSMenuItemFollow.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemFollow.Text = "Следовать за выбранными";
            this.tSMenuItemFollow.Click += new System.EventHandler(this.tSMenuItemFollow_Click);
            // 
            // tSMenuItemShowInNewMap
            // 
            this.tSMenuItemShowInNewMap.Image = global::Dalrilin.Properties.Resources.map_new;
            this.tSMenuItemShowInNewMap.Name = "tSMenuItemShowInNewMap";
            this.tSMenuItemShowInNewMap.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemShowInNewMap.Text = "Показать в новом окне";
            this.tSMenuItemShowInNewMap.Click += new System.EventHandler(this.tSButtonShowInNewMap_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(219, 6);
            // 
            // tSMenuItemProperties
            // 
            this.tSMenuItemProperties.Image = global::Dalrilin.Properties.Resources.gear;
            this.tSMenuItemProperties.Name = "tSMenuItemProperties";
            this.tSMenuItemProperties.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemProperties.Text = "Свойства";
            this.tSMenuItemProperties.Click += new System.EventHandler(this.tSButtonProperties_Click);
            // 
            // tSMenuItemLinkDriver
            // 
            this.tSMenuItemLinkDriver.Name = "tSMenuItemLinkDriver";
            this.tSMenuItemLinkDriver.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemLinkDriver.Text = "Назначить водителя";
            this.tSMenuItemLinkDriver.Click += new System.EventHandler(this.tSMenuItemLinkDriver_Click);
            // 
            // tSMenuItemRegisterRefueling
            // 
            this.tSMenuItemRegisterRefueling.Name = "tSMenuItemRegisterRefueling";
            this.tSMenuItemRegisterRefueling.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemRegisterRefueling.Text = "Регистрация заправки";
            this.tSMenuItemRegisterRefueling.Click += new System.EventHandler(this.tSMenuItemRegisterRefueling_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(219, 6);
            // 
            // tSMenuItemReports
            // 
            this.tSMenuItemReports.Name = "tSMenuItemReports";
            this.tSMenuItemReports.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemReports.Text = "Отчеты";
            // 
            // tSMenuItemDeprecatedReports
            // 
            this.tSMenuItemDeprecatedReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemReportOnTheHistoryOfDisplacement,
            this.tSMenuItemNumberOfTrips});
            this.tSMenuItemDeprecatedReports.Name = "tSMenuItemDeprecatedReports";
            this.tSMenuItemDeprecatedReports.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemDeprecatedReports.Text = "Отчеты";
            // 
            // tSMenuItemReportOnTheHistoryOfDisplacement
            // 
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Name = "tSMenuItemReportOnTheHistoryOfDisplacement";
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Text = "Отчет об истории перемещений";
            this.tSMenuItemReportOnTheHistoryOfDisplacement.Click += new System.EventHandler(this.reportTSMenuItem_Click);
            // 
            // tSMenuItemNumberOfTrips
            // 
            this.tSMenuItemNumberOfTrips.Name = "tSMenuItemNumberOfTrips";
            this.tSMenuItemNumberOfTrips.Size = new System.Drawing.Size(254, 22);
            this.tSMenuItemNumberOfTrips.Tag = "";
            this.tSMenuItemNumberOfTrips.Text = "Сводка о количестве поездок";
            this.tSMenuItemNumberOfTrips.Click += new System.EventHandler(this.reportTSMenuItem_Click);
            // 
            // tSMenuItemShowTrack
            // 
            this.tSMenuItemShowTrack.Image = global::Dalrilin.Properties.Resources.navigation_icon;
            this.tSMenuItemShowTrack.Name = "tSMenuItemShowTrack";
            this.tSMenuItemShowTrack.Size = new System.Drawing.Size(222, 22);
            this.tSMenuItemShowTrack.Text = "Показать трек";
            this.tSMenuItemShowTrack.Click += new System.EventHandler(this.tSButtonShowTrack_Click);
            // 
            // nodeIconState
            // 
            this.nodeIconState.DataPropertyName = "Image";
            this.nodeIconState.LeftMargin = 1;
            this.nodeIconState.ParentColumn = null;
            this.nodeIconState.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBoxLabel
            // 
            this.nodeTextBoxLabel.DataPropertyName = "Text";
            this.nodeTextBoxLabel.IncrementalSearchEnabled = true;
            this.nodeTextBoxLabel.LeftMargin = 3;
            this.nodeTextBoxLabel.ParentColumn = null;
            this.nodeTextBoxLabel.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.toolStripSeparator1,
            this.tSButtonFollow,
            this.tSButtonShowInNewMap,
            this.toolStripSeparator3,
            this.tSButtonProperties,
            this.tSButtonShowTrack});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(334, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip2";
            // 
            // tSButtonExpandCollapse
            // 
            this.tSButtonExpandCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonExpandCollapse.Image = global::Dalrilin.Properties.Resources.toggle_expand;
            this.tSButtonExpandCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
            this.tSButtonExpandCollapse.Size = new System.Drawing.Size(23, 22);
            this.tSButtonExpandCollapse.Tag = "";
            this.tSButtonExpandCollapse.Click += new System.EventHandler(this.tSButtonExpandCollapse_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonFollow
            // 
            this.tSButtonFollow.CheckOnClick = true;
            this.tSButtonFollow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonFollow.Image = global::Dalrilin.Properties.Resources.follow;
            this.tSButtonFollow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonFollow.Name = "tSButtonFollow";
            this.tSButtonFollow.Size = new System.Drawing.Size(23, 22);
            this.tSButtonFollow.Text = "Следовать за выбранными";
            this.tSButtonFollow.ToolTipText = "Следовать за выбранными";
            this.tSButtonFollow.Click += new System.EventHandler(this.tSButtonFollow_Click);
            // 
            // tSButtonShowInNewMap
            // 
            this.tSButtonShowInNewMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonShowInNewMap.Image = global::Dalrilin.Properties.Resources.map_new;
            this.tSButtonShowInNewMap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonShowInNewMap.Name = "tSButtonShowInNewMap";
            this.tSButtonShowInNewMap.Size = new System.Drawing.Size(23, 22);
            this.tSButtonShowInNewMap.Text = "Показать в новом окне";
            this.tSButtonShowInNewMap.Click += new System.EventHandler(this.tSButtonShowInNewMap_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonProperties
            // 
            this.tSButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonProperties.Image = global::Dalrilin.Properties.Resources.gear;
            this.tSButtonProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonProperties.Name = "tSButtonProperties";
            this.tSButtonProperties.Size = new System.Drawing.Size(23, 22);
            this.tSButtonProperties.Text = "Свойства объекта";
            this.tSButtonProperties.Click += new System.EventHandler(this.tSButtonProperties_Click);
            // 
            // tSButtonShowTrack
            // 
            this.tSButtonShowTrack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonShowTrack.Image = global::Dalrilin.Properties.Resources.navigation_icon;
            this.tSButtonShowTrack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonShowTrack.Name = "tSButtonShowTrack";
            this.tSButtonShowTrack.Size = new System.Drawing.Size(23, 22);
            this.tSButtonShowTrack.Text = "Показать трек";
            this.tSButtonShowTrack.Click += new System.EventHandler(this.tSButtonShowTrack_Click);
            // 
            // FormMonitoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 461);
            this.Controls.Add(this.toolStripContainer);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.Float;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMonitoring";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.TabText = "Мониторинг";
            this.Text = "Мониторинг";
            this.Load += new System.EventHandler(this.FormMonitoring_Load);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStripFilter.ResumeLayout(false);
            this.toolStripFilter.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

		}
				
        #endregion
        
        #region Fields

	    /// <summary>
	    /// Shared by all instances and taken once from resources; the collapsed-folder image is
	    /// also the initial image of every group node.
	    /// </summary>
	    private static readonly Image FolderClosedImage = Resources.folder;
        private static readonly Image FolderOpenImage = Resources.opened_folder;
        /// <summary>
        /// Paired with a Tag of true (next click expands); the collapse image is paired with false.
        /// </summary>
        private static readonly Image ExpandButtonImage = Resources.toggle_expand;
        private static readonly Image CollapseButtonImage = Resources.toggle;

        /// <summary>
        /// One named logger shared by every instance of this panel.
        /// </summary>
        private static Logger _logger = LogManager.GetLogger("DALRILIN");

        #endregion

        #region OnEvents

        /// <summary>
        /// Raises SelectedEquipmentChanged with empty arguments; listeners read SelectedEquipment
        /// themselves.
        /// </summary>
        private void OnSelectedEquipmentChanged()
        {
            if (SelectedEquipmentChanged != null)
                SelectedEquipmentChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
