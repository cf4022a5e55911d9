/*
 * Shows geofences as a checkable tree, filtered by a name typed into the toolbar, and keeps the
 * chosen geofence IDs in GeofenceIDs. LoadTree rebuilds the tree model on load, on each filter
 * change and on Clear, then sets each leaf's check from GeofenceIDs, so choices outlive filtering,
 * including choices of geofences the current filter hides. Check changes in the tree and the
 * select-all button write back into GeofenceIDs, and each such change refreshes the wizard's Next
 * button and the select-all image. The Inside and Outside buttons work as a pair kept in opposite
 * states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Reports;
using Stimulsoft.Controls.Win.DotNetBar;
using NodeExtension = Dalrilin.Extensions.NodeExtension;

namespace Dalrilin.UI.Controls
{
    /// <summary>
    ///     Страница с отчетным набором свойств выбора геозон УК
    /// </summary>
    public class WizardPageGeofences : WizardPageControlBase
    {
        #region Fields

        private bool _allowEmptyList;

        #endregion

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public bool InsideGeofence
        {
            get { return tSButtonInside.Checked; }
            set { tSButtonInside.Checked = value; }
        }

        public bool RelationsEnable
        {
            get { return tSButtonInside.Visible && tSButtonOutside.Visible; }
            set { tSButtonInside.Visible = tSButtonOutside.Visible = value; }
        }

        /// <summary>
        ///     Допускается пустой список выбираемых объектов
        /// </summary>
        public bool AllowEmptyList
        {
            get { return _allowEmptyList; }
            set
            {
                // Next-button visibility depends on this flag, so it is recomputed at once.
                _allowEmptyList = value;
                UpdateNextButtonState();
            }
        }

        /// <summary>
        /// This set outlives every LoadTree call: the tree's checks are derived from it, not the
        /// other way round.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public HashSet<long> GeofenceIDs { get; } = new HashSet<long>();

        #endregion

        public WizardPageGeofences(IWizardPageAggregateService aggregateService)
            : base(aggregateService)
        {
            InitializeComponent();

            // Next stays hidden until UpdateNextButtonState finds a selection or AllowEmptyList is
            // set.
            NextButtonEnabled = eWizardButtonState.Hidden;
            FinishButtonEnabled = eWizardButtonState.Hidden;

            toolStrip.Renderer = new ToolstripRenderer();
            nodeCheckBox.CheckStateChanged += CheckStateChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            LoadTree();
        }

        private void LoadTree()
        {
            var query = tSTextBoxNameFilter.Text?.Comparable();

            // The handler is detached while the model is rebuilt and the checks are restored, so
            // the restoring loop below does not feed its own changes back into GeofenceIDs.
            // Removing a handler that is not attached does nothing in C#, so the first load is
            // fine.
            nodeCheckBox.CheckStateChanged -= WizardPageGeofences_CheckStateChanged;
            treeViewGeofences.BeginUpdate();
            treeViewGeofences.Model = GetZonesTreeModel(geofence => Filter(query, geofence));
            treeViewGeofences.EndUpdate();

            List<LeafNode> leafNodes = treeViewGeofences.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode).ToList();

            foreach (LeafNode leafNode in leafNodes)
            {
                // A geofence shows as checked only if its ID is in GeofenceIDs; the parent chain
                // is refreshed after each leaf.
                leafNode.CheckState = GeofenceIDs.Contains(leafNode.Id) ? CheckState.Checked : CheckState.Unchecked;
                leafNode.Parent?.UpdateParents();
            }

            UpdateNextButtonState();
            UpdateButtonImage(leafNodes);

            nodeCheckBox.CheckStateChanged += WizardPageGeofences_CheckStateChanged;

            // Tag holds what the next click does: true expands all, false collapses all.
            tSButtonExpandCollapse.Image = ExpandImage;
            tSButtonExpandCollapse.Tag = true;
        }

        private bool Filter(string query, Geofence geofence)
        {
            var target = new[] { geofence.Name?.Comparable() };
            return query.Filter(target);
        }

        private void tSTextBoxNameFilter_TextChanged(object sender, EventArgs e)
        {
            string filterName = tSTextBoxNameFilter.Text?.Comparable();
            tSButtonRemoveNameFilter.Enabled = !string.IsNullOrWhiteSpace(filterName);
            LoadTree();
        }

        private void tSButtonRemoveNameFilter_Click(object sender, EventArgs e)
        {
            tSTextBoxNameFilter.Text = string.Empty;
            tSButtonRemoveNameFilter.Enabled = false;
        }

        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            // The designer sets Tag to an empty string, and "as bool?" turns that into null. A
            // click before LoadTree has stored a bool therefore does nothing.
            var isExpandAll = tSButtonExpandCollapse.Tag as bool?;
            if (isExpandAll != null)
            {
                if (isExpandAll==true)
                    treeViewGeofences.ExpandAll();
                else
                    treeViewGeofences.CollapseAll();
            }
        }

        private void treeViewGeofences_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            // Leaf nodes have no children and keep their icon. Any opened folder switches the
            // button to offer collapse.
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = OpenedFolderImage;
                tSButtonExpandCollapse.Image = CollapseImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        private void treeViewGeofences_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderImage;
                // The button goes back to offering expand only once no node with children is
                // expanded anywhere in the tree.
                if (!treeViewGeofences.AllNodes.Where(n => n.Children.Any())
                    .Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        private void tSButtonSelectAll_Click(object sender, EventArgs e)
        {
            List<LeafNode> leafNodes = treeViewGeofences.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode).ToList();

            // If every leaf in the current tree is checked, all of them are unchecked; otherwise
            // all are checked. For example, with three leaves of which two are checked, all three
            // become checked. Only leaves in the filtered tree are touched, so IDs of hidden
            // geofences stay in GeofenceIDs.
            CheckState selectAllState = leafNodes.All(n => n.IsChecked) ? CheckState.Unchecked : CheckState.Checked;

            foreach (LeafNode leafNode in leafNodes)
            {
                leafNode.CheckState = selectAllState;
                leafNode.Parent?.UpdateParents();

                if (leafNode.IsChecked)
                    GeofenceIDs.Add(leafNode.Id);
                else
                    GeofenceIDs.Remove(leafNode.Id);
            }

            UpdateNextButtonState();
            UpdateButtonImage(leafNodes);
        }

        private void WizardPageGeofences_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            if (e.Path.LastNode is LeafNode leafNode)
            {
                if (leafNode.IsChecked)
                    GeofenceIDs.Add(leafNode.Id);
                else
                    GeofenceIDs.Remove(leafNode.Id);
            }
            else
            {
                if (e.Path.LastNode is Node node)
                {
                    // A folder check applies to every leaf below it at any depth, so all their IDs
                    // are added or removed together.
                    var leafNodesIDs = new[] {node}.SelectRecursive(n => n.Nodes)
                        .OfType<LeafNode>()
                        .Select(n => n.Id)
                        .ToList();

                    if (node.IsChecked)
                        leafNodesIDs.ForEach(id => GeofenceIDs.Add(id));
                    else
                        leafNodesIDs.ForEach(id => GeofenceIDs.Remove(id));
                }
            }

            UpdateNextButtonState();

            List<LeafNode> leafNodes = treeViewGeofences.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode).ToList();

            UpdateButtonImage(leafNodes);
        }

        private void UpdateButtonImage(List<LeafNode> leafNodes)
        {
            // With no leaves, for example when the filter matches nothing, there is nothing to
            // toggle, so the button is disabled.
            if (!leafNodes.Any())
            {
                tSButtonSelectAll.Image = UncheckedImage;
                tSButtonSelectAll.Enabled = false;
                return;
            }

            if (leafNodes.All(n => n.IsChecked))
                tSButtonSelectAll.Image = CheckedImage;
            else if (leafNodes.All(n => !n.IsChecked))
                tSButtonSelectAll.Image = UncheckedImage;
            else
                tSButtonSelectAll.Image = MixImage;

            tSButtonSelectAll.Enabled = true;
        }

        private void tSButtonInside_CheckedChanged(object sender, EventArgs e)
        {
            // Each handler sets the other button to the opposite state. The echo back assigns this
            // button the value it already holds, so the pair settles after one round.
            tSButtonOutside.Checked = !tSButtonInside.Checked;
        }

        private void tSButtonOutside_CheckedChanged(object sender, EventArgs e)
        {
            tSButtonInside.Checked = !tSButtonOutside.Checked;
        }

        private void UpdateNextButtonState()
        {
            // Next shows when the list may be empty or at least one geofence is chosen.
            NextButtonEnabled = AllowEmptyList || GeofenceIDs.Any()
                ? eWizardButtonState.Visible
                : eWizardButtonState.Hidden;
        }

        public void Clear()
        {
            // Checks are rebuilt from GeofenceIDs, so emptying it first leaves every leaf of the
            // reloaded tree unchecked.
            GeofenceIDs.Clear();
            LoadTree();
        }

        #region Windows Forms Designer

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageGeofences));
            toolStrip = new System.Windows.Forms.ToolStrip();
            tSButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            tSButtonInside = new System.Windows.Forms.ToolStripButton();
            tSButtonOutside = new System.Windows.Forms.ToolStripButton();
            treeViewGeofences = new Aga.Controls.Tree.TreeViewAdv();
            nodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            nodeTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            tSButtonRemoveNameFilter = new System.Windows.Forms.ToolStripButton();
            tSTextBoxNameFilter = new CueToolStripTextBox();
            tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tSButtonExpandCollapse,
            tSButtonSelectAll,
            toolStripSeparator1,
            tSButtonInside,
            tSButtonOutside,
            tSButtonRemoveNameFilter,
            tSTextBoxNameFilter});
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new System.Drawing.Size(500, 25);
            toolStrip.TabIndex = 40;
            // 
            // tSButtonSelectAll
            // 
            tSButtonSelectAll.Image = global::Dalrilin.Properties.Resources.ui_check_box;
            tSButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSButtonSelectAll.Name = "tSButtonSelectAll";
            tSButtonSelectAll.Size = new System.Drawing.Size(46, 22);
            tSButtonSelectAll.Text = "Все";
            tSButtonSelectAll.Click += new System.EventHandler(tSButtonSelectAll_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonInside
            // 
            tSButtonInside.Checked = true;
            tSButtonInside.CheckOnClick = true;
            tSButtonInside.CheckState = System.Windows.Forms.CheckState.Checked;
            tSButtonInside.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tSButtonInside.Image = (System.Drawing.Image)(resources.GetObject("tSButtonInside.Image"));
            tSButtonInside.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSButtonInside.Name = "tSButtonInside";
            tSButtonInside.Size = new System.Drawing.Size(64, 22);
            tSButtonInside.Text = "В геозоне";
            tSButtonInside.CheckedChanged += new System.EventHandler(tSButtonInside_CheckedChanged);
            // 
            // tSButtonOutside
            // 
            tSButtonOutside.CheckOnClick = true;
            tSButtonOutside.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tSButtonOutside.Image = (System.Drawing.Image)(resources.GetObject("tSButtonOutside.Image"));
            tSButtonOutside.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSButtonOutside.Name = "tSButtonOutside";
            tSButtonOutside.Size = new System.Drawing.Size(80, 22);
            tSButtonOutside.Text = "Вне геозоны";
            tSButtonOutside.CheckedChanged += new System.EventHandler(tSButtonOutside_CheckedChanged);
            // 
            // treeViewGeofences
            // 
            treeViewGeofences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            treeViewGeofences.BackColor = System.Drawing.SystemColors.Window;
            treeViewGeofences.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeViewGeofences.DefaultToolTipProvider = null;
            treeViewGeofences.DragDropMarkColor = System.Drawing.Color.Black;
            treeViewGeofences.FullRowSelect = true;
            treeViewGeofences.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
            treeViewGeofences.LineColor = System.Drawing.SystemColors.ControlDark;
            treeViewGeofences.Location = new System.Drawing.Point(3, 28);
            treeViewGeofences.Model = null;
            treeViewGeofences.Name = "treeViewGeofences";
            treeViewGeofences.NodeControls.Add(nodeCheckBox);
            treeViewGeofences.NodeControls.Add(nodeIcon);
            treeViewGeofences.NodeControls.Add(nodeTextBox);
            treeViewGeofences.SelectedNode = null;
            treeViewGeofences.Size = new System.Drawing.Size(494, 319);
            treeViewGeofences.TabIndex = 39;
            treeViewGeofences.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(treeViewGeofences_Collapsed);
            treeViewGeofences.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(treeViewGeofences_Expanded);
            // 
            // nodeCheckBox
            // 
            nodeCheckBox.DataPropertyName = "CheckState";
            nodeCheckBox.EditEnabled = true;
            nodeCheckBox.LeftMargin = 0;
            nodeCheckBox.ParentColumn = null;
            // 
            // nodeIcon
            // 
            nodeIcon.DataPropertyName = "Image";
            nodeIcon.LeftMargin = 1;
            nodeIcon.ParentColumn = null;
            nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBox
            // 
            nodeTextBox.DataPropertyName = "Text";
            nodeTextBox.IncrementalSearchEnabled = true;
            nodeTextBox.LeftMargin = 3;
            nodeTextBox.ParentColumn = null;
            // 
            // tSButtonRemoveNameFilter
            // 
            tSButtonRemoveNameFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            tSButtonRemoveNameFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tSButtonRemoveNameFilter.Enabled = false;
            tSButtonRemoveNameFilter.Image = global::Dalrilin.Properties.Resources.filter_delete;
            tSButtonRemoveNameFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSButtonRemoveNameFilter.Name = "tSButtonRemoveNameFilter";
            tSButtonRemoveNameFilter.Size = new System.Drawing.Size(23, 22);
            tSButtonRemoveNameFilter.Text = "Отключить отбор";
            tSButtonRemoveNameFilter.Click += new System.EventHandler(tSButtonRemoveNameFilter_Click);
            // 
            // tSTextBoxNameFilter
            // 
            tSTextBoxNameFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            tSTextBoxNameFilter.CueBanner = "Поиск";
            tSTextBoxNameFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            tSTextBoxNameFilter.Name = "tSTextBoxNameFilter";
            tSTextBoxNameFilter.Size = new System.Drawing.Size(200, 25);
            tSTextBoxNameFilter.TextChanged += new System.EventHandler(tSTextBoxNameFilter_TextChanged);
            // 
            // tSButtonExpandCollapse
            // 
            tSButtonExpandCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tSButtonExpandCollapse.Image = global::Dalrilin.Properties.Resources.toggle_expand;
            tSButtonExpandCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
            tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
            tSButtonExpandCollapse.Size = new System.Drawing.Size(23, 22);
            tSButtonExpandCollapse.Tag = "";
            tSButtonExpandCollapse.Click += new System.EventHandler(tSButtonExpandCollapse_Click);
            // 
            // WizardPageZones
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(toolStrip);
            Controls.Add(treeViewGeofences);
            Name = "WizardPageZones";
            Size = new System.Drawing.Size(500, 350);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonSelectAll;
        private TreeViewAdv treeViewGeofences;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox nodeCheckBox;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tSButtonInside;
        private System.Windows.Forms.ToolStripButton tSButtonOutside;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveNameFilter;
        private CueToolStripTextBox tSTextBoxNameFilter;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;

        #endregion
    }
}
