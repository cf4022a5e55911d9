/*
 * Shows equipment and equipment groups in a tree and lets the user create, edit, delete, move and
 * export them. GetTreeModel rebuilds the whole tree from the group and equipment repositories, and
 * UpdateView fills the toolbar counter and restores expansion. Every change goes through Save,
 * which commits the unit of work and calls PerformChanged on the equipment repository; the form
 * listens to that repository's Changed event and rebuilds the view in response. Expanded group ids
 * are kept in _expandedGroups so a rebuilt model, made of new node objects, reopens the same
 * groups. On closing, the column layout is stored in user settings, and EquipmentUpdated is
 * published if anything was saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Newtonsoft.Json.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.EventBus.Events;
using Dalrilin.Extensions;
using Dalrilin.GIS.Layers;
using Dalrilin.Properties;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Converters;
using Dalrilin.UI.Mappers;

namespace Dalrilin.UI.Administration
{
    public partial class FormEquipments : Form
    {
        /// <summary>
        /// The two folder images are swapped on group nodes by the Expanded and Collapsed handlers.
        /// </summary>
        private static readonly Image FolderClosedImage = Resources.folder;
        private static readonly Image FolderOpenImage = Resources.opened_folder;
        /// <summary>
        /// Fallback image for equipment that has no "icon" property, or whose icon the icon
        /// repository returns as null.
        /// </summary>
        protected static readonly Image DefaultEquipmentImage = Resources.lorry;
        /// <summary>
        /// Shown on the toolbar button while its Tag is true, meaning the next click expands every
        /// node; CollapseButtonImage goes with Tag false.
        /// </summary>
        private static readonly Image ExpandButtonImage = Resources.toggle_expand;
        private static readonly Image CollapseButtonImage = Resources.toggle;

        /// <summary>
        /// If a search matches at most this many equipment rows, UpdateView makes each match
        /// visible; with more matches, only the groups recorded in _expandedGroups are opened.
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;

        private readonly IUiAggregateService _uiService;
        /// <summary>
        /// Ids of expanded groups, kept across model rebuilds because UpdateView replaces every
        /// node; Expanded adds ids and Collapsed removes them.
        /// </summary>
        private readonly HashSet<int> _expandedGroups = new HashSet<int>();

        private readonly IEquipmentACL _equipmentACL;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IEquipmentGroupRepository _equipmentGroupRepository;

        /// <summary>
        /// Filled by InitTreeColumnKeys; it is handed to CaptureSettings and ApplySettings to pair
        /// columns with stored settings. treeColumnSettings is left out of it.
        /// </summary>
        private Dictionary<TreeColumn, string> _treeColumnKeys;
        /// <summary>
        /// Captured in LoadViewSettings before any saved layout is applied, so it holds the
        /// designer layout that ResetViewSettings restores.
        /// </summary>
        private GridSettings _defaultSettings;
        /// <summary>
        /// Set by Save; FormEquipments_FormClosing publishes EquipmentUpdated only when it is true.
        /// </summary>
        private bool _changed;


        /// <summary>
        /// The repositories come from the service before InitializeComponent; InitTreeColumnKeys
        /// must run after it, because the column fields are null until then.
        /// </summary>
        public FormEquipments(IUiAggregateService uiService)
        {
            _uiService = uiService;

            _equipmentACL = uiService.ACL.EquipmentACL;
            _equipmentRepository = uiService.EquipmentUnitOfWork.EquipmentRepository;
            _equipmentGroupRepository = uiService.EquipmentUnitOfWork.EquipmentGroupRepository;

            InitializeComponent();

            InitTreeColumnKeys();

            toolStrip.Renderer = new ToolstripRenderer();
        }

        /// <summary>
        /// Each string is the stored key for one column in the grid settings; all visible data
        /// columns are listed, but the "⋮" settings column is not.
        /// </summary>
        private void InitTreeColumnKeys()
        {
            _treeColumnKeys = new Dictionary<TreeColumn, string>
            {
                { treeColumnName, "name" },
                { treeColumnLabel, "label" },
                { treeColumnUID, "uid" },
                { treeColumnPhone, "phone" },
                { treeColumnVIN, "vin" },
                { treeColumnReg, "registration_number" },
                { treeColumnBrand, "brand" },
                { treeColumnModel, "model" },
                { treeColumnColor, "color" },
                { treeColumnLockedAt, "locked_at" },
                { treeColumnLastSeenAt, "last_seen_at" },
                { treeColumnDescription, "description" }
            };
        }

        /// <summary>
        /// Tag of a group row. Name is kept apart from Text because GetTreeModel and the delete and
        /// drop handlers overwrite Text as "Name (count)".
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
        /// Tag of an equipment row. The NodeTextBox controls read these properties through their
        /// DataPropertyName strings, so a property name has to match the designer value (the name
        /// column binds to the base Text instead).
        /// </summary>
        private class LeafNode : Node
        {
            public long Id { get; }
            public string Name { get; }
            public string Label { get; }
            public string UID { get; }
            public string Phone { get; }
            public string VIN { get; }
            public string Registration { get; }
            public string Brand { get; }
            public string Model { get; }
            public string Color { get; }
            public string Description { get; }
            public DateTime? LockedAt { get; }
            public DateTime? LastSeenAt { get; }

            /// <summary>
            /// Marks equipment rows as leaves, so they never show an expand glyph.
            /// </summary>
            public override bool IsLeaf => true;

            public LeafNode(long id, string name, string label, string uid, string phone, string vin, string reg,
                string brand, string model, string color, string description, DateTime? lockedAt, DateTime? lastSeenAt)
                : base(name)
            {
                Id = id;
                Name = name;
                Label = label;
                UID = uid;
                Phone = phone;
                VIN = vin;
                Registration = reg;
                Brand = brand;
                Model = model;
                Color = color;
                Description = description;
                LockedAt = lockedAt;
                LastSeenAt = lastSeenAt;
            }
        }

        #region Events

        /// <summary>
        /// Toolbar and menu items follow the ACL flags; drag and drop is allowed only with the
        /// members-edit right. Saved settings are applied before the first build, and the Changed
        /// subscription is added last and removed in FormEquipments_FormClosing.
        /// </summary>
        private void FormEquipments_Load(object sender, EventArgs e)
        {
            tSButtonNewEquipment.Enabled = _uiService.ACL.Create;
            tSButtonNewGroup.Enabled = _uiService.ACL.Create;

            treeViewEquipments.AllowDrop = _equipmentACL.MembersEdit;
            tSMenuItemProperties.Enabled = _equipmentACL.Edit;
            tSMenuItemDelete.Enabled = _equipmentACL.Delete;

            LoadViewSettings();
            UpdateView();

            _equipmentRepository.Changed += EquipmentRepository_Changed;
        }

        /// <summary>
        /// When a filter is active, clicking the remove-filter button clears the search text, which
        /// rebuilds the view through TextChanged. As a result, any repository change drops the
        /// current search. Without a filter, the view is rebuilt directly.
        /// </summary>
        private void EquipmentRepository_Changed(object s, EventArgs ev)
        {
            if (tSButtonRemoveFilter.Enabled)
                tSButtonRemoveFilter.PerformClick();
            else
                UpdateView();
        }

        /// <summary>
        /// Unsubscribes first so that no rebuild runs while the form closes. The layout captured at
        /// this point is what LoadViewSettings applies the next time the form opens.
        /// </summary>
        private void FormEquipments_FormClosing(object sender, FormClosingEventArgs e)
        {
            _equipmentRepository.Changed -= EquipmentRepository_Changed;
            var nodeStates = treeViewEquipments.CaptureSettings(_treeColumnKeys);
            PersistViewSettings(nodeStates);

            if (_changed)
            {
                _uiService.EventAggregator.Publish(new EquipmentUpdated());
            }
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches this handler before the tree. Setting DialogResult
        /// closes the form when it was opened with ShowDialog.
        /// </summary>
        private void FormEquipments_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Rebuilds the model from the repositories on every call, passing the query into Filter.
        /// BeginUpdate and EndUpdate wrap only the model swap. Everything after that works on the
        /// new nodes.
        /// </summary>
        private void UpdateView(string query = null)
        {
            treeViewEquipments.BeginUpdate();
            treeViewEquipments.Model = GetTreeModel((equipment) => Filter(query, equipment));
            treeViewEquipments.EndUpdate();

            // Counts the equipment rows in total, those with no LockedAt, and those with LockedAt
            // set. Example: 12 rows with 3 locked gives "Объектов: 12 (9 / 3)", which matches the
            // label's tooltip, total/active/locked.
            var leafNodes = treeViewEquipments.AllNodes.Where(n => n.Tag is LeafNode).ToList();
            var count = leafNodes.Count(node => ((LeafNode)node.Tag).LockedAt == null);
            var countLocked = leafNodes.Count(node => ((LeafNode)node.Tag).LockedAt != null);
            tSLabelInfo.Text = $@"Объектов: {leafNodes.Count} ({count} / {countLocked})";

            // A blank or whitespace-only query skips both steps, so empty groups stay in the tree
            // when no search is active.
            if (!string.IsNullOrWhiteSpace(query))
            {
                treeViewEquipments.RemoveEmptyGroups();

                // EnsureVisible opens the ancestors of each match, so a small result set is on
                // screen without any manual expanding.
                if (leafNodes.Count <= MinNumberOfFoundNodes)
                    leafNodes.ForEach(n => treeViewEquipments.EnsureVisible(n));
            }

            // Restores expansion by group Id, because the node objects are new after each rebuild.
            foreach (var node in treeViewEquipments.AllNodes.Where(n => n.Tag is GroupNode))
            {
                if (_expandedGroups.Contains(((GroupNode)node.Tag).Id))
                    node.Expand();
            }

            // Sets the toolbar button from the actual tree: if no node with children is expanded,
            // the next click expands all; otherwise it collapses all.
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
        /// Builds groups first, then equipment. Root groups sorted by name get their subgroups
        /// through AddChildNodes, and groupNodes collects every group reached by its Id. Equipment
        /// passing the filter is grouped by ParentId and sorted by Label within each group. The
        /// method then attaches each item to the root or to its group, and finally writes the
        /// counts into the group captions.
        /// </summary>
        private TreeModel GetTreeModel(Func<Equipment, bool> filter)
        {
            var treeModel = new TreeModel();
            var groupNodes = new Dictionary<int, GroupNode>();

            // Only groups reachable from a group without ParentId enter the tree; a group whose
            // parent id matches no loaded group is never added.
            foreach (var groupNode in _equipmentGroupRepository.GetAll()
                         .Where(g => !g.ParentId.HasValue)
                         .OrderBy(g => g.Name)
                         .Select(g => new GroupNode(g.Id, g.Name)))
            {
                treeModel.Nodes.Add(groupNode);
                groupNodes.Add(groupNode.Id, groupNode);

                AddChildNodes(_equipmentGroupRepository, groupNode, groupNodes);
            }

            foreach (var groupedEquipments in _equipmentRepository.GetAll()
                         .Where(filter).GroupBy(equipment => equipment.ParentId))
            {
                var sortedEquipments = groupedEquipments.OrderBy(g => g.Label);

                foreach (var equipment in sortedEquipments)
                {
                    // The LastSeenAt column is fed from Data.AccessTime, and it is null when Data
                    // is null; LockedAt comes from equipment.Locked.
                    var leafNode = new LeafNode(equipment.Id, equipment.Name, equipment.Label, equipment.UID,
                        equipment.Phone, equipment.VIN, equipment.Registration, equipment.Brand,
                        equipment.Model, equipment.Color, equipment.Description, equipment.Locked,
                        equipment.Data?.AccessTime)
                    {
                        Image = GetEquipmentIconImage(equipment)
                    };

                    // A null ParentId puts the row at the root, and a known group id puts it in
                    // that group. An id not in groupNodes matches no case, so that equipment is
                    // left out of the tree.
                    switch (equipment.ParentId)
                    {
                        case null:
                            treeModel.Nodes.Add(leafNode);
                            break;
                        case var parentId when groupNodes.ContainsKey(parentId.Value):
                            groupNodes[parentId.Value].Nodes.Add(leafNode);
                            break;
                    }
                }
            }

            // The caption becomes name plus CountLeaves. For example, a group "Trucks" with 4
            // counted leaves shows "Trucks (4)". The count is taken after filtering, so during a
            // search it reflects only matches.
            foreach (var groupNode in groupNodes.Values)
            {
                groupNode.Text = $@"{groupNode.Name} ({groupNode.CountLeaves()})";
            }

            return treeModel;
        }

        /// <summary>
        /// Depth-first: each subgroup is added, registered and then expanded before its next
        /// sibling. Every level calls GetAll again and scans all groups. Dictionary.Add throws if
        /// the same group id would be registered twice.
        /// </summary>
        private void AddChildNodes(IEquipmentGroupRepository equipmentGroupRepository, GroupNode parentNode,
            IDictionary<int, GroupNode> groupNodes)
        {
            foreach (var childNode in equipmentGroupRepository.GetAll()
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
        /// Collects the values that the tree columns bind to, read from the equipment. The map
        /// redirects the bound names Text and LockedAt to the Equipment properties Name and
        /// LockedSearchString. It also adds NotInstalledSearchString, normalized with Comparable
        /// like the query, and query.Filter decides the match.
        /// </summary>
        private bool Filter(string query, Equipment equipment)
        {
            var values = treeViewEquipments.GetFieldValues(equipment, new Dictionary<string, string>
                {
                    { "Text", "Name" },
                    { "LockedAt", "LockedSearchString" }
                }).Concat(new[]
                {
                    equipment.NotInstalledSearchString?.Comparable()
                })
                .ToArray();

            return query.Filter(values);
        }

        /// <summary>
        /// Reads the optional "icon" JSON property into an EquipmentIcon and asks the icon
        /// repository for a 16-pixel image of that URL in the stored color; a missing property or a
        /// null result gives DefaultEquipmentImage.
        /// </summary>
        private Image GetEquipmentIconImage(Equipment equipment)
        {
            var iconRepository = _uiService.EquipmentMarkerAggregateService.IconRepository;

            Image image = null;

            if (equipment.Properties.TryGetValue("icon", out var iconToken))
            {
                var icon = iconToken.ToObject<EquipmentIcon>();
                // The stored color is an ARGB integer, and its alpha is forced to 255. For
                // example, a stored value with alpha 0 and red 255 still draws as opaque red.
                var color = Color.FromArgb(255, Color.FromArgb(icon.Color));

                image = iconRepository.Get(icon.Url, color, 16);
            }

            return image ?? DefaultEquipmentImage;
        }

        /// <summary>
        /// Tag starts as an empty string from the designer, but UpdateView in Load sets it to a
        /// bool before any click can happen; a non-bool Tag would make the click do nothing.
        /// </summary>
        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            if (tSButtonExpandCollapse.Tag is bool expanded)
            {
                if (expanded)
                    treeViewEquipments.ExpandAll();
                else
                    treeViewEquipments.CollapseAll();
            }
        }

        /// <summary>
        /// Only groups that contain nodes switch to the open folder and are remembered. Any single
        /// expansion is enough to turn the toolbar button into collapse-all.
        /// </summary>
        private void treeViewEquipments_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is GroupNode groupNode && groupNode.Nodes.Any())
            {
                groupNode.Image = FolderOpenImage;
                _expandedGroups.Add(groupNode.Id);

                tSButtonExpandCollapse.Image = CollapseButtonImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        /// <summary>
        /// After forgetting the group, the button goes back to expand-all only when no node with
        /// children is still expanded.
        /// </summary>
        private void treeViewEquipments_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag is GroupNode groupNode && groupNode.Nodes.Any())
            {
                groupNode.Image = FolderClosedImage;
                _expandedGroups.Remove(groupNode.Id);

                if (!treeViewEquipments.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
                {
                    tSButtonExpandCollapse.Image = ExpandButtonImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        /// <summary>
        /// Space toggles the selected group only. Delete goes through the context menu item, and
        /// PerformClick does nothing while that item is disabled, so the delete right and the last
        /// Enabled state set by the menu both apply to the key too.
        /// </summary>
        private void treeViewEquipments_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space when treeViewEquipments.SelectedNode?.Tag is GroupNode:
                    if (treeViewEquipments.SelectedNode.IsExpanded)
                        treeViewEquipments.SelectedNode.Collapse();
                    else
                        treeViewEquipments.SelectedNode.Expand();
                    break;

                case Keys.Delete:
                    tSMenuItemDelete.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// The query is normalized with Comparable before the blank check, and the remove-filter
        /// button is enabled only while the query has content.
        /// </summary>
        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            var query = tSTextBoxFilter?.Text?.Comparable();
            tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);
            UpdateView(query);
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which rebuilds the view and disables the button.
        /// The catch block still refreshes the view if that path throws.
        /// </summary>
        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            try
            {
                tSTextBoxFilter.Text = string.Empty;
            }
            catch (Exception)
            {
                UpdateView();
            }

            tSButtonRemoveFilter.Enabled = false;
        }

        /// <summary>
        /// Icon URLs from all equipment are ordered by how often they are used. Example: URLs A, A,
        /// B give [A, B]. The sensors tab is hidden because the new equipment has no id yet.
        /// </summary>
        private void tSButtonNewEquipment_Click(object sender, EventArgs e)
        {
            var equipmentGroups = _equipmentGroupRepository.GetAll().ToArray();

            var equipments = _equipmentRepository.GetAll().ToList();
            var frequentlyUsedEquipmentIcons = equipments.Where(equipment => equipment.Properties.ContainsKey("icon"))
                .Select(equipment => equipment.Properties["icon"].ToObject<EquipmentIcon>().Url)
                .GroupBy(url => url, url => url)
                .OrderByDescending(grouping => grouping.Count())
                .Select(grouping => grouping.Key)
                .ToArray();

            // The sensor unit of work gets its own context from the factory. It and the dialog are
            // disposed when the method returns.
            using var sensorUnitOfWork = new SensorUnitOfWork(_uiService.DbContextFactory.GetContext(false));
            using var form = new FormEquipmentProperties(_uiService, equipmentGroups, frequentlyUsedEquipmentIcons,
                sensorUnitOfWork);

            form.HideSensorsTab();
            // No id is passed to the uniqueness checks here, because the new equipment has none
            // yet to exclude.
            form.IsUniqueUID = uid => _uiService.UniquenessCheckService.IsUniqueUID(uid);
            form.IsUniquePhone = phone => _uiService.UniquenessCheckService.IsUniquePhone(phone, ItemType.Equipment);

            // Equipment is created only on OK. A null fuel economy is stored as 0, and the "icon"
            // property is written only if an icon was chosen.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                var equipment = new Equipment
                {
                    Name = form.EquipmentName,
                    Label = form.EquipmentLabel,
                    UID = form.EquipmentUID,
                    Phone = form.EquipmentPhone,
                    ParentId = form.GroupId,
                    Description = form.EquipmentDescription,
                    Registration = form.EquipmentRegistration,
                    VIN = form.EquipmentVIN,
                    Brand = form.EquipmentBrand,
                    Model = form.EquipmentModel,
                    ManufactureYear = form.EquipmentManufactureYear,
                    Color = form.EquipmentColor,
                    FuelEconomy = form.EquipmentFuelEconomy ?? 0,
                    DriverId = form.DriverId
                };

                if (form.EquipmentIcon != null)
                {
                    equipment.Properties["icon"] = JToken.FromObject(form.EquipmentIcon);
                }

                _equipmentRepository.Add(equipment);

                Save();
            }
        }

        /// <summary>
        /// Existing groups are passed to the dialog as ObjectGroup values. The result is turned
        /// into a new EquipmentGroup and saved only on OK.
        /// </summary>
        private void tSButtonNewGroup_Click(object sender, EventArgs e)
        {
            var groups = _equipmentGroupRepository.GetAll().Cast<ObjectGroup>().ToArray();

            using var form = new ObjectGroupEditForm(groups);

            if (form.ShowDialog(this) != DialogResult.OK) return;

            var group = form.Result.ToNewObjectGroup<EquipmentGroup>();
            _equipmentGroupRepository.Add(group);

            Save();
        }

        private void tSButtonExport_Click(object sender, EventArgs e)
        {
            // The suggested name has the form equipments_yyyy-MM-dd_HH-mm, using local time, and
            // the dialog adds the .xls default extension.
            saveFileDialog.FileName = $@"equipments_{DateTime.Now:yyyy-MM-dd_HH-mm}";

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;

            try
            {
                treeViewEquipments.BuildExcelSheet(saveFileDialog.FileName, Text);
            }
            catch (Exception exc)
            {
                // Export failures are shown to the user, with the clicked item's text as the
                // title, and are not rethrown.
                this.ShowError((sender as ToolStripItem)?.Text, exc);
            }
        }

        /// <summary>
        /// The menu opens only when every selected node is of one type. An empty or mixed selection
        /// gives other than one type group, so opening is cancelled. Group selections show
        /// Properties only for a single group. Leaf selections always show it, with a singular or
        /// plural caption.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var groupedSelectedNodes = treeViewEquipments.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();

            if (groupedSelectedNodes.Count == 1)
            {
                var selectedNodes = groupedSelectedNodes.First();

                if (selectedNodes.Key == typeof(GroupNode))
                {
                    switch (selectedNodes.Count())
                    {
                        case 1:
                            tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText =
                                "Свойства группы объектов";
                            tSMenuItemProperties.Visible = true;
                            break;
                        default:
                            tSMenuItemProperties.Visible = selectedNodes.Count() > 1 ? false : true;
                            break;
                    }

                    // True when every selected group has the same parent. For example, two groups
                    // under one parent give true, while a root group with a nested group gives
                    // false. The Enabled state set here stays until the menu opens again.
                    var groupedParents = selectedNodes.Select(n => n.Parent).GroupBy(n => n, n => n).Count() == 1;

                    tSMenuItemDelete.Enabled = _equipmentACL.Delete & groupedParents;
                }
                else if (selectedNodes.Key == typeof(LeafNode))
                {
                    tSMenuItemProperties.Visible = true;

                    switch (selectedNodes.Count())
                    {
                        case 1:
                            tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText =
                                "Свойства объекта";
                            break;
                        default:
                            tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText =
                                "Свойства объектов";
                            break;
                    }

                    tSMenuItemDelete.Enabled = _equipmentACL.Delete;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Repeats the one-type rule of the menu. For groups, only a single selection is edited: it
        /// is loaded by Id, changed through ObjectGroupEditForm and saved. A multiple group
        /// selection does nothing.
        /// </summary>
        private void tSMenuItemProperties_Click(object sender, EventArgs e)
        {
            var groupedSelectedNodes = treeViewEquipments.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();

            if (groupedSelectedNodes.Count != 1) return;

            var selectedNodes = groupedSelectedNodes.First();

            if (selectedNodes.Key == typeof(GroupNode))
            {
                if (selectedNodes.Count() == 1)
                {
                    var group = _equipmentGroupRepository.GetById(((GroupNode)selectedNodes.First().Tag).Id);

                    using var form = new ObjectGroupEditForm(group.ToValues());

                    if (form.ShowDialog(this) != DialogResult.OK) return;

                    form.Result.ApplyTo(group);
                    _equipmentGroupRepository.Edit(group);

                    Save();
                }
            }
            else if (selectedNodes.Key == typeof(LeafNode))
            {
                var equipmentIds = GetSelectedIds();

                if (!equipmentIds.Any()) return;

                EditEquipments(equipmentIds);
            }
        }

        /// <summary>
        /// Group deletion again requires a shared parent, since the Delete key reaches this handler
        /// without the menu check. The word form comes from ValueSmartConverter.Case by count.
        /// Button2 (Cancel) is the default, so Enter does not confirm.
        /// </summary>
        private void tSMenuItemDelete_Click(object sender, EventArgs e)
        {
            var groupedSelectedNodes = treeViewEquipments.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();

            if (groupedSelectedNodes.Count != 1) return;

            var selectedNodes = groupedSelectedNodes.First();
            var count = selectedNodes.Count();

            if (selectedNodes.Key == typeof(GroupNode))
            {
                var groupedParents = selectedNodes.Select(n => n.Parent).GroupBy(n => n, n => n).Count() == 1;

                if (groupedParents && MessageBox.Show($@"Вы действительно хотите удалить {count} {ValueSmartConverter.Case(count, "группу", "группы", "групп")} объектов?", @"Удалить группы объектов", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    // Each group node is detached from its parent, and its children are moved up
                    // to that parent before the group record is deleted. ToArray is needed because
                    // setting Parent takes a child out of the collection being walked.
                    foreach (var leaf in selectedNodes.Select(n => n.Tag).OfType<GroupNode>())
                    {
                        var parent = leaf.Parent;

                        parent.Nodes.Remove(leaf);

                        foreach (var childNode in leaf.Nodes.ToArray())
                        {
                            childNode.Parent = parent;
                        }

                        var group = _equipmentGroupRepository.GetById(leaf.Id);

                        if (group != null)
                        {
                            _equipmentGroupRepository.Delete(group);
                        }
                    }

                    Save();
                }
            }
            else if (selectedNodes.Key == typeof(LeafNode))
            {
                // Each equipment node is removed from the tree and its record deleted when it is
                // still found. The group captions are then recounted before Save commits.
                if (MessageBox.Show($@"Вы действительно хотите удалить {count} {ValueSmartConverter.Case(count, "объект", "объекта", "объектов")}?", @"Удалить объекты", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    foreach (var leaf in selectedNodes.Select(n => n.Tag).OfType<LeafNode>())
                    {
                        var parent = leaf.Parent;

                        parent.Nodes.Remove(leaf);

                        var equipment = _equipmentRepository.GetById(leaf.Id);

                        if (equipment != null)
                        {
                            _equipmentRepository.Delete(equipment);
                        }
                    }

                    foreach (var groupNode in treeViewEquipments.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
                    {
                        groupNode.Text = $@"{groupNode.Name} ({groupNode.CountLeaves()})";
                    }

                    Save();
                }
            }
        }

        /// <summary>
        /// Only a left-button drag of nodes of one type that share a parent starts a move. The
        /// dragged item is the TreeNodeAdv array that DragDrop reads back.
        /// </summary>
        private void treeViewEquipments_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var groupedSelectedNodes = ((TreeNodeAdv[])e.Item).GroupBy(n => n.Tag.GetType()).ToList();

                if (groupedSelectedNodes.Count != 1) return;

                var groupedParents = groupedSelectedNodes.First().Select(n => n.Parent).GroupBy(n => n, n => n).Count() == 1;

                if (!groupedParents) return;


                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Accepts whatever effect the source offers, which is Move when the drag starts in
        /// ItemDrag.
        /// </summary>
        private void treeViewEquipments_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Asks for confirmation before looking at the data. A drop onto a group, when the position
        /// is Inside, re-parents into that group. A drop onto an equipment row moves the nodes next
        /// to it. A drop on empty space moves them to the root. A drop before or after a group
        /// moves nothing but still recounts and saves.
        /// </summary>
        private void treeViewEquipments_DragDrop(object sender, DragEventArgs e)
        {
            if (MessageBox.Show(@"Подтвердите перемещение", @"Перемещение объектов", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            if (!(e.Data.GetData(typeof(TreeNodeAdv[])) is TreeNodeAdv[] nodesToMove))
                return;

            // The cast holds because UpdateView always assigns a TreeModel from GetTreeModel.
            var model = (TreeModel)treeViewEquipments.Model;

            var dropPositionTargetNode = treeViewEquipments.DropPosition.Node;

            if (dropPositionTargetNode != null)
            {
                if (dropPositionTargetNode.Tag is GroupNode)
                {
                    if (treeViewEquipments.DropPosition.Position == NodePosition.Inside)
                    {
                        foreach (var movingNode in nodesToMove
                                     .Select(n => new
                                     {
                                         Node = n,
                                         GroupNode = n.Tag as GroupNode
                                     })
                                     .Where(n => n.GroupNode != null))
                        {
                            // This skips the move when the target is the moving group or lies inside
                            // it, which would otherwise make the group its own ancestor.
                            if (movingNode.Node == dropPositionTargetNode ||
                                CheckParentChildRelationship(movingNode.Node, dropPositionTargetNode)) continue;

                            // Assigning Parent moves the node in the model. The target group is
                            // expanded so the moved items stay in view, and the record's ParentId
                            // becomes the target group Id.
                            movingNode.GroupNode.Parent = (GroupNode)dropPositionTargetNode.Tag;
                            treeViewEquipments.DropPosition.Node.IsExpanded = true;

                            var group = _equipmentGroupRepository.GetById(movingNode.GroupNode.Id);

                            if (group != null)
                            {
                                group.ParentId = ((GroupNode)dropPositionTargetNode.Tag).Id;
                                _equipmentGroupRepository.Edit(group);
                            }
                        }

                        // Equipment cannot hold nodes, so it is moved into the group without an
                        // ancestry check.
                        foreach (var movingNode in nodesToMove
                                     .Select(n => n.Tag).OfType<LeafNode>())
                        {
                            movingNode.Parent = (GroupNode)dropPositionTargetNode.Tag;
                            treeViewEquipments.DropPosition.Node.IsExpanded = true;

                            var equipment = _equipmentRepository.GetById(movingNode.Id);

                            if (equipment == null) continue;

                            equipment.ParentId = ((GroupNode)dropPositionTargetNode.Tag).Id;
                            _equipmentRepository.Edit(equipment);
                        }
                    }
                }
                else if (dropPositionTargetNode.Tag is LeafNode targetLeafNode)
                {
                    // The new parent is read from the repository record of the target equipment;
                    // it is null, meaning root, when that equipment has no group or is not found.
                    var parentId =
                        _equipmentRepository.GetById(targetLeafNode.Id)
                            ?.ParentId;

                    foreach (var movingNode in nodesToMove
                                 .Select(n => new
                                 {
                                     Node = n,
                                     GroupNode = n.Tag as GroupNode
                                 })
                                 .Where(n => n.GroupNode != null))
                    {
                        // The target is an equipment row, so it cannot be the moving group itself.
                        // It can still lie inside that group, and such a move is skipped.
                        if (CheckParentChildRelationship(movingNode.Node, dropPositionTargetNode)) continue;

                        // Removal is explicit here; the node is then added to the target's parent
                        // collection, or to the model root when the target has no parent.
                        var movingTargetNode = movingNode.GroupNode.Parent;
                        movingTargetNode.Nodes.Remove(movingNode.GroupNode);

                        (targetLeafNode.Parent?.Nodes ?? model.Nodes).Add(movingNode.GroupNode);

                        var group = _equipmentGroupRepository.GetById(movingNode.GroupNode.Id);

                        if (group != null)
                        {
                            group.ParentId = parentId;
                            _equipmentGroupRepository.Edit(group);
                        }
                    }

                    foreach (var movingNode in nodesToMove
                                 .Select(n => n.Tag).OfType<LeafNode>())
                    {
                        var movingTargetNode = movingNode.Parent;
                        movingTargetNode.Nodes.Remove(movingNode);

                        (targetLeafNode.Parent?.Nodes ?? model.Nodes).Add(movingNode);

                        var equipment = _equipmentRepository.GetById(movingNode.Id);

                        if (equipment == null) continue;

                        equipment.ParentId = parentId;
                        _equipmentRepository.Edit(equipment);
                    }
                }
            }
            else
            {
                // With no target node, the groups and equipment go to the model root and their
                // ParentId is cleared; no ancestry check is needed at the root.
                foreach (var movingNode in nodesToMove
                             .Select(n => n.Tag).OfType<GroupNode>())
                {
                    var movingTargetNode = movingNode.Parent;
                    movingTargetNode.Nodes.Remove(movingNode);

                    model.Nodes.Add(movingNode);

                    var group = _equipmentGroupRepository.GetById(movingNode.Id);
                    if (group != null)
                    {
                        group.ParentId = null;
                        _equipmentGroupRepository.Edit(group);
                    }
                }

                foreach (var movingNode in nodesToMove
                             .Select(n => n.Tag).OfType<LeafNode>())
                {
                    var movingTargetNode = movingNode.Parent;
                    movingTargetNode.Nodes.Remove(movingNode);

                    model.Nodes.Add(movingNode);

                    var equipment = _equipmentRepository.GetById(movingNode.Id);

                    if (equipment == null) continue;

                    equipment.ParentId = null;
                    _equipmentRepository.Edit(equipment);
                }
            }

            // Captions are recomputed from the moved tree before Save; the rebuild that follows
            // Save then recounts from the repositories.
            foreach (var groupNode in treeViewEquipments.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
            {
                groupNode.Text = $@"{groupNode.Name} ({groupNode.CountLeaves()})";
            }

            Save();
        }

        /// <summary>
        /// Depth-first search below parentNode; it returns true when childNode appears at any
        /// depth. Example: for A &gt; B &gt; C, (A, C) is true and (C, A) is false. parentNode
        /// itself is not compared, which is why the drop handler also checks equality.
        /// </summary>
        private bool CheckParentChildRelationship(TreeNodeAdv parentNode, TreeNodeAdv childNode)
        {
            foreach (var child in parentNode.Children)
            {
                if (child == childNode)
                {
                    return true;
                }

                if (child.Children != null && child.Children.Count > 0)
                {
                    if (CheckParentChildRelationship(child, childNode))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Defaults are captured before the saved "equipment:tree" entry is applied; without a
        /// saved entry, the designer layout stays.
        /// </summary>
        private void LoadViewSettings()
        {
            _defaultSettings = treeViewEquipments.CaptureSettings(_treeColumnKeys);

            var properties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();

            if (properties.Ui.Grids.TryGetValue("equipment:tree", out var settings))
            {
                treeViewEquipments.ApplySettings(settings, _treeColumnKeys);
            }
        }

        /// <summary>
        /// Reads the whole user settings, replaces the "equipment:tree" entry and writes everything
        /// back. Any exception is swallowed, so closing or resetting never fails because of
        /// settings.
        /// </summary>
        private void PersistViewSettings(GridSettings gridSettings)
        {
            try
            {
                var properties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();

                properties.Ui.Grids["equipment:tree"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(properties);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Stores the defaults first and then applies them, so the reset survives reopening even if
        /// the form closes later with a new capture.
        /// </summary>
        private void ResetViewSettings()
        {
            PersistViewSettings(_defaultSettings);
            treeViewEquipments.ApplySettings(_defaultSettings, _treeColumnKeys);
        }

        /// <summary>
        /// Only a click on the "⋮" header does anything here. A new menu is built on each click,
        /// with one checkable item per other column. Each check change sets IsVisible at once. The
        /// menu also offers show-all and reset, and it opens at the cursor position.
        /// </summary>
        private void treeViewEquipments_ColumnClicked(object sender, TreeColumnEventArgs e)
        {
            if (e.Column != treeColumnSettings) return;

            var menuStripItems = new ContextMenuStrip();

            foreach (var column in treeViewEquipments.Columns)
            {
                if (column == e.Column) continue;

                var menuStripItem = new ToolStripMenuItem(column.Header)
                {
                    CheckOnClick = true,
                    Checked = column.IsVisible,
                    Tag = column
                };

                menuStripItem.CheckedChanged += (o, _) =>
                {
                    if (o is ToolStripMenuItem item && item.Tag is TreeColumn col)
                    {
                        col.IsVisible = item.Checked;
                    }
                };

                menuStripItems.Items.Add(menuStripItem);
            }

            menuStripItems.Items.Add(new ToolStripSeparator());

            var showAllColumnsMenuItem = new ToolStripMenuItem($@"Показать все колонки");
            showAllColumnsMenuItem.Click += (_, __) =>
            {
                foreach (var column in treeViewEquipments.Columns)
                {
                    if (column != treeColumnSettings)
                        column.IsVisible = true;
                }
            };
            menuStripItems.Items.Add(showAllColumnsMenuItem);

            var resetMenuItem = new ToolStripMenuItem($@"Сбросить вид");
            resetMenuItem.Click += (_, __) => ResetViewSettings();
            menuStripItems.Items.Add(resetMenuItem);

            var point = treeViewEquipments.PointToClient(MousePosition);
            menuStripItems.Show(treeViewEquipments, point);
        }

        /// <summary>
        /// SelectRecursive walks the selected nodes through Children, so a selected group would add
        /// the ids of the equipment below it; only LeafNode tags give ids.
        /// </summary>
        private IList<long> GetSelectedIds()
        {
            return treeViewEquipments.SelectedNodes.SelectRecursive(n => n.Children)
                .Select(n => n.Tag)
                .OfType<LeafNode>()
                .Select(n => n.Id)
                .ToList();
        }

        /// <summary>
        /// Left double-click on an equipment row opens the single-item editor, but only with the
        /// edit right.
        /// </summary>
        private void treeViewEquipments_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            if (e.Node.Tag is LeafNode leaf && e.Button == MouseButtons.Left && _equipmentACL.Edit)
                EditEquipments(new List<long> { leaf.Id });
        }

        #endregion Events


        /// <summary>
        /// Loads all equipment to pick the selection and rank icon URLs by use. Several items open
        /// a bulk editor limited to the icon. One item opens the full editor, prefilled and copied
        /// back on OK. If no id matches, neither branch edits anything.
        /// </summary>
        private void EditEquipments(IList<long> identifiers)
        {
            var equipments = _equipmentRepository.GetAll().ToList();
            var selectedEquipments = equipments.Where(equipment => identifiers.Contains(equipment.Id)).ToList();
            var equipmentGroups = _equipmentGroupRepository.GetAll().ToList();

            var frequentlyUsedEquipmentIcons = equipments.Where(equipment => equipment.Properties.ContainsKey("icon"))
                .Select(equipment => equipment.Properties["icon"].ToObject<EquipmentIcon>().Url)
                .GroupBy(url => url, url => url)
                .OrderByDescending(grouping => grouping.Count())
                .Select(grouping => grouping.Key)
                .ToArray();

            using var sensorUnitOfWork = new SensorUnitOfWork(_uiService.DbContextFactory.GetContext(false));
            using var form = new FormEquipmentProperties(_uiService, equipmentGroups, frequentlyUsedEquipmentIcons,
                sensorUnitOfWork);

            if (selectedEquipments.Count > 1)
            {
                form.HideGeneralTab();
                form.HideProfileTab();
                form.HideSensorsTab();

                // Clearing the icon means that a non-null icon after OK can only be the user's
                // explicit choice for all selected items.
                form.EquipmentIcon = null;

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    if (form.EquipmentIcon != null)
                    {
                        selectedEquipments.ForEach(equipment =>
                        {
                            equipment.Properties["icon"] = JToken.FromObject(form.EquipmentIcon);
                            _equipmentRepository.Edit(equipment);
                        });

                        Save();
                    }
                    else if (form.EquipmentIconColor.HasValue)
                    {
                        // With only a color chosen, existing icons are recolored. Equipment
                        // without an "icon" property, or with one that reads back as null, is left
                        // unchanged.
                        selectedEquipments.ForEach(equipment =>
                        {
                            if (equipment.Properties.TryGetValue("icon", out var iconToken))
                            {
                                var icon = iconToken.ToObject<EquipmentIcon>();

                                if (icon != null)
                                {
                                    // Stored as an ARGB integer, which GetEquipmentIconImage reads
                                    // back with alpha forced to 255.
                                    icon.Color = form.EquipmentIconColor.Value.ToArgb();
                                    equipment.Properties["icon"] = JToken.FromObject(icon);
                                    _equipmentRepository.Edit(equipment);
                                }
                            }
                        });

                        Save();
                    }
                }
            }
            else
            {
                // The property pattern matches any non-null first item.
                if (selectedEquipments.FirstOrDefault() is { } equipment)
                {
                    form.EquipmentId = equipment.Id;
                    // The equipment's own id is excluded from the uniqueness checks, so keeping
                    // its current UID or phone passes.
                    form.IsUniqueUID = (uid) => _uiService.UniquenessCheckService.IsUniqueUID(uid, equipment.Id);
                    form.IsUniquePhone = (phone) =>
                        _uiService.UniquenessCheckService.IsUniquePhone(phone, ItemType.Equipment, equipment.Id);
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
                    form.EquipmentIcon = equipment.Properties.TryGetValue("icon", out var iconToken)
                        ? iconToken.ToObject<EquipmentIcon>()
                        : null;

                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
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
                        equipment.FuelEconomy = form.EquipmentFuelEconomy ?? 0;
                        equipment.DriverId = form.DriverId;

                        // A null icon from the dialog keeps the stored icon, so this editor never
                        // removes one.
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
        /// Commits the equipment unit of work, then calls PerformChanged on the repository whose
        /// Changed event this form handles with a view rebuild, and marks the session as changed
        /// for FormEquipments_FormClosing.
        /// </summary>
        private void Save()
        {
            _uiService.EquipmentUnitOfWork.SaveEquipments();
            _equipmentRepository.PerformChanged();
            _changed = true;
        }
    }
}
