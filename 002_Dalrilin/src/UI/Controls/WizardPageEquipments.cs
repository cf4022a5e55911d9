/*
 * Shows equipment as a checkable, filterable tree on a wizard page and keeps the IDs of checked
 * leaves in EquipmentIDs, which lives on across every rebuild of the tree. Typing in the search
 * box calls LoadTree, which builds a new filtered model and reapplies checks from EquipmentIDs.
 * Check-box edits and the select-all button write back into the set. Next is enabled only while
 * the set is non-empty, and the select-all and expand/collapse button images follow the visible
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.Reports;
using Stimulsoft.Controls.Win.DotNetBar;

namespace Dalrilin.UI.Controls
{
    public partial class WizardPageEquipments : WizardPageControlBase
    {
        /// <summary>
        /// Filtering only changes which leaves are shown, so this set can hold checked IDs whose
        /// leaves the current filter hides.
        /// </summary>
        public HashSet<long> EquipmentIDs { get; } = new HashSet<long>();

        public WizardPageEquipments(IWizardPageAggregateService aggregateService)
            : base(aggregateService)
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Next starts disabled; LoadTree enables it if EquipmentIDs already holds an ID.
            NextButtonEnabled = eWizardButtonState.False;
            FinishButtonEnabled = eWizardButtonState.False;
            HelpButtonEnabled = eWizardButtonState.False;
            HelpButtonVisible = eWizardButtonState.False;

            toolStrip.Renderer = new ToolstripRenderer();

            nodeCheckBox.CheckStateChanged += CheckStateChanged;

            LoadTree();
        }

        private void LoadTree()
        {
            // A null text gives a null query, which is passed on to Filter unchanged.
            string query = tSTextBoxNameFilter.Text?.Comparable();

            // The selection handler is detached while the model is rebuilt and checks are
            // restored, then reattached at the end, so it does not run during that pass.
            nodeCheckBox.CheckStateChanged -= WizardPageEquipments_CheckStateChanged;
            treeViewEquipments.BeginUpdate();
            treeViewEquipments.Model = GetEquipmentsTreeModel(equipment => Filter(query, equipment));
            treeViewEquipments.EndUpdate();

            var leafNodes = treeViewEquipments.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode)
                .ToList();

            foreach (var leafNode in leafNodes)
            {
                // Each visible leaf takes its check from the set, and UpdateParents then
                // recomputes the folder states above it.
                leafNode.CheckState = EquipmentIDs.Contains(leafNode.Id) ? CheckState.Checked : CheckState.Unchecked;
                leafNode.Parent?.UpdateParents();
            }

            NextButtonEnabled = EquipmentIDs.Any() ? eWizardButtonState.True : eWizardButtonState.False;
            UpdateButtonImage(leafNodes);
            nodeCheckBox.CheckStateChanged += WizardPageEquipments_CheckStateChanged;
            tSButtonExpandCollapse.Image = ExpandImage;
            // A true Tag means the next click expands all; a freshly built model is treated as
            // fully collapsed.
            tSButtonExpandCollapse.Tag = true;
        }

        private bool Filter(string query, Equipment equipment)
        {
            // Name, label and registration are turned into comparable form, with null fields kept
            // as null entries, and handed to the query's Filter extension, which decides whether
            // the equipment matches.
            return query.Filter(new[] { equipment.Name?.Comparable(), equipment.Label?.Comparable(), equipment.Registration?.Comparable() });
        }

        private void tSTextBoxNameFilter_TextChanged(object sender, EventArgs e)
        {
            var text = tSTextBoxNameFilter.TextBox?.Text?.Comparable();
            // Whitespace-only text leaves the remove-filter button disabled, but the tree is still
            // reloaded with that text.
            tSButtonRemoveNameFilter.Enabled = !string.IsNullOrWhiteSpace(text);
            LoadTree();
        }

        private void tSButtonRemoveNameFilter_Click(object sender, EventArgs e)
        {
            // Setting Text raises TextChanged, and that handler reloads the tree without a filter.
            tSTextBoxNameFilter.Text = string.Empty;
            tSButtonRemoveNameFilter.Enabled = false;
        }

        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            if (tSButtonExpandCollapse.Tag is bool fullExpand)
            {
                if (fullExpand)
                    treeViewEquipments.ExpandAll();
                else
                    treeViewEquipments.CollapseAll();
            }
        }

        private void treeViewEquipments_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            // Only nodes with children switch to the open-folder icon, and the toolbar button
            // flips so its next click collapses all.
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = OpenedFolderImage;

                tSButtonExpandCollapse.Image = CollapseImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        private void treeViewEquipments_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderImage;

                // The button returns to expand only when no node with children is still expanded.
                // For example, collapsing one of two open folders leaves it on collapse.
                if (!treeViewEquipments.AllNodes
                    .Where(n => n.Children.Any())
                    .Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        private void tSButtonSelectAll_Click(object sender, EventArgs e)
        {
            var leafNodes = treeViewEquipments.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode)
                .ToList();

            // If every visible leaf is checked, all are unchecked; otherwise all are checked. For
            // example, with 2 of 3 checked, all 3 become checked.
            var checkState = leafNodes.All(n => n.IsChecked) ? CheckState.Unchecked : CheckState.Checked;
            foreach (var leafNode in leafNodes)
            {
                leafNode.CheckState = checkState;
                leafNode.Parent?.UpdateParents();

                // Only visible leaves change here, so IDs hidden by the filter stay in the set.
                if (leafNode.IsChecked)
                    EquipmentIDs.Add(leafNode.Id);
                else
                    EquipmentIDs.Remove(leafNode.Id);
            }

            NextButtonEnabled = EquipmentIDs.Any() ? eWizardButtonState.True : eWizardButtonState.False;
            UpdateButtonImage(leafNodes);
        }

        private void WizardPageEquipments_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            if (e.Path.LastNode is LeafNode leafNode)
            {
                if (leafNode.IsChecked)
                    EquipmentIDs.Add(leafNode.Id);
                else
                    EquipmentIDs.Remove(leafNode.Id);
            }
            else if (e.Path.LastNode is Node node)
            {
                // A folder toggle applies to every leaf beneath it at any depth, not just its
                // direct children.
                var ids = new[] { node }.SelectRecursive(n => n.Nodes).OfType<LeafNode>().Select(n => n.Id).ToList();
                if (node.IsChecked)
                    ids.ForEach(id => EquipmentIDs.Add(id));
                else
                    ids.ForEach(id => EquipmentIDs.Remove(id));
            }

            var leafNodes = treeViewEquipments.AllNodes
                .Where(n => n.Tag is LeafNode)
                .Select(n => n.Tag as LeafNode)
                .ToList();

            NextButtonEnabled = EquipmentIDs.Any() ? eWizardButtonState.True : eWizardButtonState.False;
            UpdateButtonImage(leafNodes);
        }

        private void UpdateButtonImage(List<LeafNode> leafNodes)
        {
            // With no visible leaves, for example when the filter matches nothing, select-all is
            // disabled.
            if (!leafNodes.Any())
            {
                tSButtonSelectAll.Image = UncheckedImage;
                tSButtonSelectAll.Enabled = false;
                return;
            }

            // Checked means all visible leaves are checked, unchecked means none are, and the
            // mixed image covers anything in between.
            if (leafNodes.All(n => n.IsChecked))
                tSButtonSelectAll.Image = CheckedImage;
            else if (leafNodes.All(n => !n.IsChecked))
                tSButtonSelectAll.Image = UncheckedImage;
            else
                tSButtonSelectAll.Image = MixImage;

            tSButtonSelectAll.Enabled = true;
        }
    }
}
