/*
 * Base control for wizard pages that tracks the wizard's Next, Finish and Help button states and
 * builds two-level checkbox trees of geofence zones and of equipment. Each button-state property
 * raises PropertyChanged only when its value actually changes. The zone and equipment tree
 * builders first build the group hierarchy from the group repository, then attach filtered leaf
 * items to their groups. They then append a leaf count to each group label and prune groups left
 * without children. The tree builders read repositories through the aggregate service, so they
 * work only on instances created with the protected constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Newtonsoft.Json.Linq;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.GIS.Layers;
using Dalrilin.Properties;
using Dalrilin.Reports;
using Stimulsoft.Controls.Win.DotNetBar;
using Svg;

namespace Dalrilin.UI.Controls
{
    public class WizardPageControlBase : UserControl, INotifyPropertyChanged
    {
        protected static readonly Image FolderImage = Resources.folder;
        protected static readonly Image OpenedFolderImage = Resources.opened_folder;
        protected static readonly Image PolygonImage = Resources.polygon;
        protected static readonly Image PolylineImage = Resources.polyline;
        protected static readonly Image CircleImage = Resources.circle;

        protected static readonly Image DefaultVehicleImage = Resources.tree_NormalState;

        protected static readonly Image CheckedImage = Resources.ui_check_box;
        protected static readonly Image MixImage = Resources.ui_check_box_mix;
        protected static readonly Image UncheckedImage = Resources.ui_check_box_uncheck;

        protected static readonly Image ExpandImage = Resources.toggle_expand;
        protected static readonly Image CollapseImage = Resources.toggle;

        /// <summary>
        /// Null when the public parameterless constructor is used, so the tree-building methods
        /// need an instance made with the protected constructor.
        /// </summary>
        protected readonly IWizardPageAggregateService _aggregateService;

        private eWizardButtonState _nextButtonEnabled;

        private eWizardButtonState _finishButtonEnabled;

        private eWizardButtonState _helpButtonEnabled;

        private eWizardButtonState _helpButtonVisible;

        private IContainer components;

        [Browsable(false)]
        public virtual bool InteriorPage { get; set; }

        [Browsable(false)]
        public virtual string PageTitle { get; set; }

        [Browsable(false)]
        public virtual string PageDescription { get; set; }

        [Browsable(false)]
        public eWizardButtonState NextButtonEnabled
        {
            get
            {
                return _nextButtonEnabled;
            }
            set
            {
                // An equal value returns early, so assigning the current state raises no
                // PropertyChanged event.
                if (value == _nextButtonEnabled)
                {
                    return;
                }

                _nextButtonEnabled = value;
                NotifyPropertyChanged(nameof(NextButtonEnabled));
            }
        }

        [Browsable(false)]
        public eWizardButtonState FinishButtonEnabled
        {
            get
            {
                return _finishButtonEnabled;
            }
            set
            {
                if (value == _finishButtonEnabled)
                {
                    return;
                }

                _finishButtonEnabled = value;
                NotifyPropertyChanged(nameof(FinishButtonEnabled));
            }
        }

        [Browsable(false)]
        public eWizardButtonState HelpButtonEnabled
        {
            get
            {
                return _helpButtonEnabled;
            }
            set
            {
                if (value == _helpButtonEnabled)
                {
                    return;
                }

                _helpButtonEnabled = value;
                NotifyPropertyChanged(nameof(HelpButtonEnabled));
            }
        }

        [Browsable(false)]
        public eWizardButtonState HelpButtonVisible
        {
            get
            {
                return _helpButtonVisible;
            }
            set
            {
                if (value == _helpButtonVisible)
                {
                    return;
                }

                _helpButtonVisible = value;
                NotifyPropertyChanged(nameof(HelpButtonVisible));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by the four button-state setters; raises nothing when no handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Does not call InitializeComponent, so components stays null and Dispose skips it.
        /// </summary>
        public WizardPageControlBase()
        {
        }

        /// <summary>
        /// Stores the service that the tree builders read all repositories through, then creates
        /// the component container.
        /// </summary>
        protected WizardPageControlBase(IWizardPageAggregateService aggregateService)
        {
            _aggregateService = aggregateService;
            InitializeComponent();
        }

        /// <summary>
        /// Empty hooks for derived pages to override; this class does nothing on page display or on
        /// Finish.
        /// </summary>
        public virtual void WizardPageBase_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
        }

        public virtual void WizardPageBase_AfterPageDisplayed(object sender, WizardPageChangeEventArgs e)
        {
        }

        public virtual void WizardPageBase_FinishButtonClick(object sender, CancelEventArgs e)
        {
        }

        #region Checked nodes "->" state

        /// <summary>
        /// Handles a check change on a tree node. A GroupNode with children has UpdateChildren run
        /// on it. Any Node then has UpdateParents run on its parent, so both the subtree and the
        /// ancestors react to one click.
        /// </summary>
        protected void CheckStateChanged(object sender, TreePathEventArgs e)
        {
            Node node = e.Path.LastNode as Node;
            GroupNode groupNode = e.Path.LastNode as GroupNode;
            if (groupNode != null && groupNode.Nodes.Count > 0)
            {
                groupNode.UpdateChildren();
            }

            if (node != null)
            {
                Node parent = node.Parent;
                parent?.UpdateParents();
            }
        }

        #endregion

        #region TreeModel

        /// <summary>
        /// Folder node for a group record; Id is the group's int key used to attach child groups
        /// and items.
        /// </summary>
        protected class GroupNode : Node
        {
            public int Id { get; }

            public GroupNode(int id, string text) : base(text)
            {
                Id = id;
                Image = FolderImage;
            }

            /// <summary>
            /// Counts leaves recursively, skipping non-leaf children that are not GroupNodes.
            /// Example: two leaves plus a subgroup with three leaves gives 5.
            /// </summary>
            public int GetCountOfChildNodes()
            {
                var count = 0;

                foreach (Node childNode in Nodes)
                {
                    if (childNode.IsLeaf)
                    {
                        count++;
                    }
                    else
                    {
                        var groupNode = childNode as GroupNode;
                        if (groupNode != null)
                        {
                            count += groupNode.GetCountOfChildNodes();
                        }
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Item node whose long Id is the geofence or equipment key; IsLeaf is forced to true so
        /// GetCountOfChildNodes counts it.
        /// </summary>
        protected class LeafNode : Node
        {
            public long Id { get; }

            public override bool IsLeaf => true;

            public LeafNode(long id, string text) : base(text)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Overload that accepts every geofence.
        /// </summary>
        protected TreeModel GetZonesTreeModel()
        {
            return GetZonesTreeModel(geofence => true);
        }

        protected TreeModel GetZonesTreeModel(Func<Domain.Model.Geofence, bool> filter)
        {
            var treeModel = new TreeModel();

            // Maps every group id reached from a root group to its node; Add throws if an id is
            // reached twice.
            var groupNodes = new Dictionary<int, GroupNode>();

            // Only groups without a parent start a branch; deeper groups are added by
            // AddChildNodes in name order.
            foreach (var zoneGroupNode in _aggregateService.GeofenceGroupsRepository.GetAll().Where(g => !g.ParentId.HasValue).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                treeModel.Nodes.Add(zoneGroupNode);
                groupNodes.Add(zoneGroupNode.Id, zoneGroupNode);

                AddChildNodes(_aggregateService.GeofenceGroupsRepository, zoneGroupNode, groupNodes);
            }

            // Items are grouped by parent and sorted by name within each parent, so siblings
            // appear alphabetically.
            foreach (var zoneGroup in _aggregateService.GeofenceRepository.GetAll().Where(filter).GroupBy(g => g.ParentId))
            {
                var zones = zoneGroup.OrderBy(g => g.Name);
                foreach (var zone in zones)
                {
                    // Replaces each CRLF, lone CR or LF with one space, so "North\r\nGate" shows
                    // as "North Gate" on a single row.
                    var zoneName = Regex.Replace(zone.Name, @"\r\n?|\n", " ");

                    Image image = null;

                    // Geofence types other than the three listed keep a null image.
                    switch (zone.Type)
                    {
                        case Domain.Model.GeofenceType.Polygon:
                            image = PolygonImage;
                            break;
                        case Domain.Model.GeofenceType.Circle:
                            image = CircleImage;
                            break;
                        case Domain.Model.GeofenceType.Line:
                            image = PolylineImage;
                            break;
                    }

                    var zoneNode = new LeafNode(zone.Id, zoneName)
                    {
                        Image = image
                    };

                    // Items without a parent go to the top level; items whose parent id is not in
                    // groupNodes are dropped from the tree.
                    if (!zone.ParentId.HasValue)
                    {
                        treeModel.Nodes.Add(zoneNode);
                    }
                    else if (groupNodes.ContainsKey(zone.ParentId.Value))
                    {
                        groupNodes[zone.ParentId.Value].Nodes.Add(zoneNode);
                    }
                }
            }

            // Labels become e.g. "Depot (5)", counting leaves in all nested subgroups; counts are
            // taken before pruning, which removes no leaves.
            foreach (var node in groupNodes.Values)
            {
                node.Text = $"{node.Text} ({node.GetCountOfChildNodes()})";
            }

            // Repeats until stable because removing an empty subgroup can empty its parent.
            // Example: group A holds only empty group B, so the first pass removes B and the
            // second removes A.
            var emptyGroups = groupNodes.Values.Where(n => n.Nodes.Count == 0).ToList();
            while (emptyGroups.Count > 0)
            {
                foreach (var node in emptyGroups)
                {
                    node.Parent.Nodes.Remove(node);
                    groupNodes.Remove(node.Id);
                }

                emptyGroups = groupNodes.Values.Where(n => n.Nodes.Count == 0).ToList();
            }

            return treeModel;
        }

        /// <summary>
        /// Depth-first walk attaching child groups in name order; the repository's GetAll is called
        /// once per group visited.
        /// </summary>
        private void AddChildNodes(IGeofenceGroupRepository geofenceGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var childZoneNode in geofenceGroupRepository.GetAll().Where(g => g.ParentId == parentNode.Id).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(childZoneNode);
                groupNodes.Add(childZoneNode.Id, childZoneNode);

                AddChildNodes(geofenceGroupRepository, childZoneNode, groupNodes);
            }
        }

        /// <summary>
        /// Same build, count and prune sequence as the zone tree, applied to equipment and
        /// equipment groups.
        /// </summary>
        protected TreeModel GetEquipmentsTreeModel(Func<Domain.Model.Equipment, bool> filter)
        {
            var treeModel = new TreeModel();

            var groupNodes = new Dictionary<int, GroupNode>();

            foreach (var equipmentGroupNode in _aggregateService.EquipmentGroupRepository.GetAll().Where(g => !g.ParentId.HasValue).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                treeModel.Nodes.Add(equipmentGroupNode);
                groupNodes.Add(equipmentGroupNode.Id, equipmentGroupNode);

                AddChildNodes(_aggregateService.EquipmentGroupRepository, equipmentGroupNode, groupNodes);
            }

            // Equipment with any Locked value is excluded before the caller's filter runs.
            foreach (var equipmentGroup in _aggregateService.EquipmentRepository.GetAll().Where(equipment => !equipment.Locked.HasValue).Where(filter).GroupBy(equipment => equipment.ParentId))
            {
                // Sorted by Label, while the node text comes from ToString.
                var equipments = equipmentGroup.OrderBy(equipment => equipment.Label);
                foreach (var equipment in equipments)
                {
                    var equipmentNode = new LeafNode(equipment.Id, equipment.ToString());

                    Image image = null;

                    // The "icon" property holds an EquipmentIcon JSON object whose Url keys the
                    // SVG markup in the icon repository.
                    if (equipment.Properties.TryGetValue("icon", out var icon))
                    {
                        var equipmentIcon = icon.ToObject<EquipmentIcon>();

                        var iconString = _aggregateService.IconRepository.Get(equipmentIcon.Url);

                        if (iconString != null)
                        {
                            var svg = SvgDocument.FromSvg<SvgDocument>(iconString);
                            // Forces full opacity on the stored ARGB int. Example: 0x00FF0000 has
                            // alpha 0 and would be invisible, but the fill becomes opaque red.
                            svg.Fill = new SvgColourServer(Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color)));

                            // Renders the SVG at 16 by 16 pixels.
                            image = svg.Draw(16, 16);
                        }
                    }

                    // Items with no icon property, or whose icon markup is not found, show the
                    // default vehicle image.
                    equipmentNode.Image = image ?? DefaultVehicleImage;

                    // Items without a parent go to the top level; items whose parent id is not in
                    // groupNodes are dropped from the tree.
                    if (!equipment.ParentId.HasValue)
                    {
                        treeModel.Nodes.Add(equipmentNode);
                    }
                    else if (groupNodes.ContainsKey(equipment.ParentId.Value))
                    {
                        groupNodes[equipment.ParentId.Value].Nodes.Add(equipmentNode);
                    }
                }
            }

            // Labels become e.g. "Fleet (12)", counting equipment in nested subgroups.
            foreach (var node in groupNodes.Values)
            {
                node.Text = $"{node.Text} ({node.GetCountOfChildNodes()})";
            }

            // Pruned repeatedly, as in the zone tree, until no group is left empty.
            var emptyGroups = groupNodes.Values.Where(n => n.Nodes.Count == 0).ToList();
            while (emptyGroups.Count > 0)
            {
                foreach (var node in emptyGroups)
                {
                    node.Parent.Nodes.Remove(node);
                    groupNodes.Remove(node.Id);
                }

                emptyGroups = groupNodes.Values.Where(n => n.Nodes.Count == 0).ToList();
            }

            return treeModel;
        }

        /// <summary>
        /// Equipment-group counterpart of the geofence AddChildNodes, with the same depth-first,
        /// name-ordered walk.
        /// </summary>
        private void AddChildNodes(IEquipmentGroupRepository equipmentGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var childEquipmentNode in equipmentGroupRepository.GetAll().Where(g => g.ParentId == parentNode.Id).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(childEquipmentNode);
                groupNodes.Add(childEquipmentNode.Id, childEquipmentNode);

                AddChildNodes(equipmentGroupRepository, childEquipmentNode, groupNodes);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is null for instances built with the parameterless constructor, hence the
            // check.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and scales the layout by font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
