/*
 * Shows a dialog for picking one equipment item from a tree of equipment groups, narrowed by a
 * search box. UpdateView rebuilds the whole TreeModel through GetTreeModel. That method first
 * builds the group hierarchy recursively from the group repository, then hangs each equipment item
 * that passes the filter under its group or at the root as a LeafNode. Callers read EquipmentId
 * once the dialog returns OK. The expand/collapse toolbar button keeps a bool in its Tag that says
 * what its next click does, and UpdateView and the Expanded/Collapsed handlers keep that bool in
 * step with the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using Newtonsoft.Json.Linq;

using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.GIS.Layers;
using Dalrilin.Properties;

using Svg;

namespace Dalrilin.UI.Administration
{
    public partial class FormAssignEquipment : Form
    {
        private readonly IIconRepository _iconRepository;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IEquipmentGroupRepository _equipmentGroupRepository;

        /// <summary>
        /// Null when nothing is selected or when the selection is a group, because only a LeafNode
        /// tag yields an id.
        /// </summary>
        public long? EquipmentId => (treeViewEquipments.SelectedNode?.Tag as LeafNode)?.Id;

        /// <summary>
        /// A search that finds this many leaves or fewer has every leaf made visible; a larger
        /// result keeps the tree as built.
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;

        private static readonly Image FolderClosedImage = Resources.folder;
        private static readonly Image FolderOpenImage = Resources.opened_folder;

        protected static readonly Image DefaultEquipmentImage = Resources.lorry;

        private static readonly Image ExpandButtonImage = Resources.toggle_expand;
        private static readonly Image CollapseButtonImage = Resources.toggle;

        public FormAssignEquipment(IUiAggregateService uiService)
        {
            _iconRepository = uiService.EquipmentMarkerAggregateService.IconRepository;
            _equipmentRepository = uiService.EquipmentUnitOfWork.EquipmentRepository;
            _equipmentGroupRepository = uiService.EquipmentUnitOfWork.EquipmentGroupRepository;

            InitializeComponent();

            // The toolStrip only exists after InitializeComponent, so the renderer is assigned
            // after that call.
            toolStrip.Renderer = new ToolstripRenderer();
        }

        private void FormAssignEquipment_Load(object sender, EventArgs e)
        {
            // The first build passes no query; focusing the hosted text box lets the user type a
            // search straight away.
            UpdateView();

            ActiveControl = tSTextBoxFilter.Control;
        }

        private void UpdateView(string query = null)
        {
            treeViewEquipments.BeginUpdate();

            treeViewEquipments.Model = GetTreeModel(equipment => Filter(query, equipment));

            treeViewEquipments.EndUpdate();

            // Runs on the newly assigned model, after EndUpdate.
            treeViewEquipments.RemoveEmptyGroups();

            // Example: three matching leaves get EnsureVisible, which opens their parents. Exactly
            // one match is also selected and the tree focused, so Enter assigns it at once. Twelve
            // matches get neither.
            if (!string.IsNullOrWhiteSpace(query))
            {
                var currentNodes = treeViewEquipments.AllNodes.Where(node => node.IsLeaf).ToList();
                if (currentNodes.Count <= MinNumberOfFoundNodes)
                {
                    currentNodes.ForEach(n => treeViewEquipments.EnsureVisible(n));
                    if (currentNodes.Count == 1)
                    {
                        TreeNodeAdv node = currentNodes.First();
                        node.IsSelected = true;
                        treeViewEquipments.Focus();
                    }
                }
            }

            // The button state comes from the tree itself. If no node with children is expanded,
            // the next click should expand, so Tag is true.
            if (!treeViewEquipments.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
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
        /// Groups are loaded first so that groupNodes maps the id of every group reachable from a
        /// root. Equipment whose ParentId is not in that map is dropped. Equipment with no ParentId
        /// is added at root level after the root groups. Groups are ordered by Name, and equipment
        /// is ordered by Label within each parent.
        /// </summary>
        private TreeModel GetTreeModel(Func<Equipment, bool> filter)
        {
            var treeModel = new TreeModel();

            var groupNodes = new Dictionary<int, GroupNode>();

            foreach (var rootGroupNode in _equipmentGroupRepository
                .GetAll()
                .Where(g => !g.ParentId.HasValue)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                treeModel.Nodes.Add(rootGroupNode);
                groupNodes.Add(rootGroupNode.Id, rootGroupNode);
                AddChildNodes(_equipmentGroupRepository, rootGroupNode, groupNodes);
            }

            foreach (var equipmentGrouping in _equipmentRepository.GetAll().Where(filter).GroupBy(equipment => equipment.ParentId))
            {
                var sortedEquipments = equipmentGrouping.OrderBy(g => g.Label);

                foreach (var equipment in sortedEquipments)
                {
                    var node = new LeafNode(equipment.Id, equipment.ToString())
                    {
                        Image = GetEquipmentIconImage(equipment) ?? DefaultEquipmentImage
                    };

                    if (!equipment.ParentId.HasValue)
                    {
                        treeModel.Nodes.Add(node);
                        continue;
                    }

                    if (groupNodes.ContainsKey(equipment.ParentId.Value))
                    {
                        groupNodes[equipment.ParentId.Value].Nodes.Add(node);
                    }
                }
            }

            foreach (var groupNode in groupNodes.Values)
            {
                // Runs only after every leaf is attached, so the suffix reflects the current
                // filter. GroupNode.Name keeps the bare name, which avoids stacking suffixes.
                groupNode.Text = $"{groupNode.Name} ({groupNode.CountLeaves()})";
            }

            return treeModel;
        }

        /// <summary>
        /// Walks the hierarchy depth first and queries the repository again at each level.
        /// Dictionary.Add throws if two groups share an id.
        /// </summary>
        private void AddChildNodes(IEquipmentGroupRepository equipmentGroupRepository, GroupNode parentNode,
            IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var childNode in equipmentGroupRepository
                .GetAll()
                .Where(g => g.ParentId == parentNode.Id)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(childNode);
                groupNodes.Add(childNode.Id, childNode);

                AddChildNodes(equipmentGroupRepository, childNode, groupNodes);
            }
        }

        /// <summary>
        /// Each field is normalised with Comparable, and missing fields become null entries. The
        /// matching rule, including a null query on first load, lives in the string Filter
        /// extension.
        /// </summary>
        private bool Filter(string query, Equipment equipment)
        {
            string[] values =
            {
                equipment.Name?.Comparable(),
                equipment.Label?.Comparable(),
                equipment.Registration?.Comparable()
            };

            return query.Filter(values);
        }

        /// <summary>
        /// Returns null when there is no "icon" property or the repository has no markup for its
        /// Url; the caller then uses DefaultEquipmentImage. Alpha is forced to 255, so a stored
        /// colour with zero alpha still draws opaque. The SVG is rendered at 16×16.
        /// </summary>
        private Image GetEquipmentIconImage(Equipment equipment)
        {
            Image image = null;

            if (equipment.Properties.TryGetValue("icon", out JToken iconProperty))
            {
                var equipmentIcon = iconProperty.ToObject<EquipmentIcon>();
                string xml = _iconRepository.Get(equipmentIcon.Url);
                if (xml != null)
                {
                    var svg = SvgDocument.FromSvg<SvgDocument>(xml);
                    svg.Fill = new SvgColourServer(Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color)));
                    image = svg.Draw(16, 16);
                }
            }

            return image;
        }

        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            // Any non-bool Tag is ignored, such as the empty string the designer sets. UpdateView
            // replaces that value on Load.
            if (tSButtonExpandCollapse.Tag is bool expand)
            {
                if (expand)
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
            // Only nodes with children switch icons. Any expansion means at least one group is
            // open, so the button switches to collapse.
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderOpenImage;

                tSButtonExpandCollapse.Image = CollapseButtonImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        private void treeViewEquipments_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is Node node && node.Nodes.Any())
            {
                node.Image = FolderClosedImage;

                // Other groups may still be open, so the whole tree is rescanned before the button
                // goes back to expand.
                if (!treeViewEquipments.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandButtonImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        private void treeViewEquipments_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Clicking btAssign returns DialogResult.OK, which closes the dialog with the
                    // selected leaf.
                    if (treeViewEquipments.SelectedNode?.IsLeaf == true)
                    {
                        btAssign.PerformClick();
                    }
                    break;
                case Keys.Space:
                    // The comparison with false excludes a null selection as well as leaves.
                    if (treeViewEquipments.SelectedNode?.IsLeaf == false)
                    {
                        if (treeViewEquipments.SelectedNode.IsExpanded)
                        {
                            treeViewEquipments.SelectedNode.Collapse();
                        }
                        else
                        {
                            treeViewEquipments.SelectedNode.Expand();
                        }
                    }
                    break;
            }
        }

        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The normalised text is used both to enable the remove-filter button and as the
            // query, and the tree is rebuilt on every change.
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

            // The view is not rebuilt here. That happens in tSTextBoxFilter_TextChanged when the
            // text actually changes, which the disabled-when-empty button ensures.
            tSTextBoxFilter.Text = string.Empty;
            tSButtonRemoveFilter.Enabled = false;
        }

        private void treeViewEquipments_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            if (e.Node.IsLeaf)
            {
                // Setting DialogResult closes a modal dialog, just as btAssign does. Double-clicks
                // on groups are left to the tree.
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
        /// Keeps Name apart from Text because Text gains the leaf-count suffix in GetTreeModel.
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
        /// Forcing IsLeaf makes the tree treat it as a leaf. That is what the keyboard,
        /// double-click and search code test for. The id is long here, while group ids are int.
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
    }
}
