/*
 * Lets the user pick one driver from a tree of driver groups, with a search box that narrows the
 * tree as they type. On load and on every change of the search text, UpdateView builds a new tree
 * model from both repositories. GetTreeModel nests groups recursively through AddChildNodes and
 * places the filtered drivers under their groups. UpdateView then removes empty groups and brings
 * a small number of matches into view. The toolbar expand/collapse button stores its next action
 * as a bool in its Tag, and UpdateView and the Expanded/Collapsed handlers keep that Tag in step
 * with the tree. Enter on a driver, a double-click on a driver, or the assign button ends the
 * dialog with OK, after which the caller reads DriverId.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Properties;

namespace Dalrilin.UI.Administration
{
    public partial class FormAssignDriver : Form
    {
        /// <summary>
        /// Both repositories come from the driver unit of work passed to the constructor and are
        /// read again on every UpdateView.
        /// </summary>
        private readonly IDriverRepository _driverRepository;
        private readonly IDriverGroupRepository _driverGroupRepository;

        /// <summary>
        /// Only leaf nodes carry a driver id, so this is null when nothing or a group is
        /// selected.
        /// </summary>
        public long? DriverId => (treeViewDrivers.SelectedNode?.Tag as LeafNode)?.Id;

        /// <summary>
        /// Upper bound on leaf matches that are scrolled into view. With 11 or more matches, the
        /// tree is left as built, so a broad query does not open every group.
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;

        /// <summary>
        /// Group icons swap between these two images as a group is expanded or collapsed.
        /// </summary>
        private static readonly Image FolderClosedImage = Resources.folder;
        private static readonly Image FolderOpenImage = Resources.opened_folder;

        private static readonly Image DriverImage = Resources.driver;

        /// <summary>
        /// The toolbar button shows the expand image while its Tag is true, meaning the next click
        /// expands all. It shows the collapse image while its Tag is false.
        /// </summary>
        private static readonly Image ExpandButtonImage = Resources.toggle_expand;
        private static readonly Image CollapseButtonImage = Resources.toggle;

        public FormAssignDriver(IUiAggregateService uiService)
        {
            _driverRepository = uiService.DriverUnitOfWork.DriverRepository;
            _driverGroupRepository = uiService.DriverUnitOfWork.DriverGroupRepository;

            InitializeComponent();

            // Set after InitializeComponent, because toolStrip is only created there.
            toolStrip.Renderer = new ToolstripRenderer();
        }

        private void FormAssignDriver_Load(object sender, EventArgs e)
        {
            UpdateView();

            // ActiveControl needs the hosted text box control, because a ToolStripItem is not
            // itself a Control.
            ActiveControl = tSTextBoxFilter.Control;
        }

        private void UpdateView(string query = null)
        {
            // Suspends repainting while the whole model is swapped out.
            treeViewDrivers.BeginUpdate();

            // Groups are built whatever the filter says; only drivers are filtered, so groups
            // left with no matches stay in the model at this point.
            treeViewDrivers.Model = GetTreeModel(driver => Filter(query, driver));

            treeViewDrivers.EndUpdate();

            treeViewDrivers.RemoveEmptyGroups();

            if (!string.IsNullOrWhiteSpace(query))
            {
                // Only drivers count as matches; groups are ignored here.
                var currentNodes = treeViewDrivers.AllNodes.Where(node => node.IsLeaf).ToList();
                // Example: a query matching 3 drivers makes EnsureVisible open each driver's
                // ancestors. A query matching exactly 1 driver also selects it and focuses the
                // tree, so pressing Enter assigns it straight away through
                // treeViewDrivers_KeyDown.
                if (currentNodes.Count <= MinNumberOfFoundNodes)
                {
                    currentNodes.ForEach(n => treeViewDrivers.EnsureVisible(n));
                    if (currentNodes.Count == 1)
                    {
                        TreeNodeAdv node = currentNodes.First();
                        node.IsSelected = true;
                        treeViewDrivers.Focus();
                    }
                }
            }

            // Brings the button in line with the new model. If no node with children is open, for
            // example when nothing was scrolled into view, the next click expands all.
            if (!treeViewDrivers.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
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
        /// groupNodes maps the id of every group reachable from a root to its node. Drivers are
        /// attached by ParentId through this map, and group labels are set from it afterwards.
        /// </summary>
        private TreeModel GetTreeModel(Func<Driver, bool> filter)
        {
            var treeModel = new TreeModel();

            var groupNodes = new Dictionary<int, GroupNode>();

            // Roots are groups with no ParentId, sorted by name. Each root's subtree is built
            // depth-first before the next root is added.
            foreach (var rootGroupNode in _driverGroupRepository
                .GetAll()
                .Where(g => !g.ParentId.HasValue)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                treeModel.Nodes.Add(rootGroupNode);
                // Dictionary.Add throws if the same group id is reached twice.
                groupNodes.Add(rootGroupNode.Id, rootGroupNode);
                AddChildNodes(_driverGroupRepository, rootGroupNode, groupNodes);
            }

            // Grouping by ParentId sorts leaves by FullName within each group. Drivers without a
            // parent are added at top level after all root groups.
            foreach (var driverGrouping in _driverRepository.GetAll().Where(filter).GroupBy(driver => driver.ParentId))
            {
                foreach (var driver in driverGrouping.OrderBy(d => d.FullName))
                {
                    var node = new LeafNode(driver.Id, driver.FullName)
                    {
                        Image = DriverImage
                    };

                    if (!driver.ParentId.HasValue)
                    {
                        treeModel.Nodes.Add(node);
                        continue;
                    }

                    // A driver whose parent id matches no group reachable from a root is left out
                    // of the tree.
                    if (groupNodes.ContainsKey(driver.ParentId.Value))
                    {
                        groupNodes[driver.ParentId.Value].Nodes.Add(node);
                    }
                }
            }

            // Labels are set only after every driver is placed, so the counts reflect the filtered
            // drivers. For example, a group named Night for which CountLeaves returns 4 reads
            // "Night (4)".
            foreach (var groupNode in groupNodes.Values)
            {
                groupNode.Text = $"{groupNode.Name} ({groupNode.CountLeaves()})";
            }

            return treeModel;
        }

        /// <summary>
        /// Recursive. Each call runs GetAll again and keeps only the direct children of parentNode,
        /// sorted by name, registering each child before descending into it.
        /// </summary>
        private void AddChildNodes(IDriverGroupRepository driverGroupRepository, GroupNode parentNode,
            IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var childNode in driverGroupRepository
                .GetAll()
                .Where(g => g.ParentId == parentNode.Id)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(childNode);
                groupNodes.Add(childNode.Id, childNode);

                AddChildNodes(driverGroupRepository, childNode, groupNodes);
            }
        }

        /// <summary>
        /// Builds the comparable forms of full name, phone and code. A null field stays null in the
        /// array, and matching is left to the Filter extension on the query.
        /// </summary>
        private bool Filter(string query, Driver driver)
        {
            string[] values =
            {
                driver.FullName?.Comparable(),
                driver.Phone?.Comparable(),
                driver.Code?.Comparable()
            };

            return query.Filter(values);
        }

        /// <summary>
        /// Only performs the stored action. The Expanded and Collapsed handlers then update the
        /// image and Tag as each node changes.
        /// </summary>
        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            if (tSButtonExpandCollapse.Tag is bool expand)
            {
                if (expand)
                {
                    treeViewDrivers.ExpandAll();
                }
                else
                {
                    treeViewDrivers.CollapseAll();
                }
            }
        }

        /// <summary>
        /// Only nodes with children switch icon. The button flips to collapse as soon as any group
        /// opens.
        /// </summary>
        private void treeViewDrivers_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderOpenImage;

                tSButtonExpandCollapse.Image = CollapseButtonImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        /// <summary>
        /// The button returns to expand only once no node with children is still expanded.
        /// </summary>
        private void treeViewDrivers_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderClosedImage;

                if (!treeViewDrivers.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandButtonImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        /// <summary>
        /// Enter on a driver acts like the assign button, and Space toggles a group. The "== false"
        /// test also rules out a null selection, so SelectedNode is non-null inside that branch.
        /// </summary>
        private void treeViewDrivers_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (treeViewDrivers.SelectedNode?.IsLeaf == true)
                    {
                        btAssign.PerformClick();
                    }
                    break;
                case Keys.Space:
                    if (treeViewDrivers.SelectedNode?.IsLeaf == false)
                    {
                        if (treeViewDrivers.SelectedNode.IsExpanded)
                        {
                            treeViewDrivers.SelectedNode.Collapse();
                        }
                        else
                        {
                            treeViewDrivers.SelectedNode.Expand();
                        }
                    }
                    break;
            }
        }

        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The query is normalised by Comparable before it is used both to enable the clear
            // button and to filter.
            string query = tSTextBoxFilter.TextBox?.Text?.Comparable();
            tSButtonRemoveFilter.Enabled = query.IsNotEmpty();

            UpdateView(query);
        }

        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            if (tSTextBoxFilter.TextBox == null)
            {
                return;
            }

            // Clearing Text raises TextChanged, which rebuilds the tree through
            // tSTextBoxFilter_TextChanged.
            tSTextBoxFilter.Text = string.Empty;
            tSButtonRemoveFilter.Enabled = false;
        }

        private void treeViewDrivers_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // Assigning DialogResult closes the modal dialog, and this happens only for drivers.
            if (e.Node.IsLeaf)
            {
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Name is kept apart from Text because GetTreeModel later appends the leaf count to Text.
        /// Id is the group id used as the key in groupNodes.
        /// </summary>
        private class GroupNode : Node
        {
            public int Id { get; }

            public string Name { get; }

            public GroupNode(int id, string name) : base(name)
            {
                Id = id;
                Name = name;

                Image = FolderClosedImage;
            }
        }

        /// <summary>
        /// Carries the driver id that DriverId returns.
        /// </summary>
        private class LeafNode : Node
        {
            public long Id { get; }

            /// <summary>
            /// Marking leaves lets DriverId and the Return and double-click handlers tell
            /// drivers from groups.
            /// </summary>
            public override bool IsLeaf => true;

            public LeafNode(long id, string text) : base(text)
            {
                Id = id;
            }
        }
    }
}
