/*
 * Shows drivers and their groups as a tree in a Windows Forms window, with text filtering,
 * creating, editing, deleting, drag-and-drop regrouping and Excel export. UpdateView rebuilds the
 * whole tree from the driver and group repositories through GetTreeModel each time it runs. Every
 * change goes through a repository and then Save, which commits the unit of work and raises the
 * driver repository's Changed event. The form handles that event itself by rebuilding the view.
 * Expanded group ids are kept across rebuilds, and the column layout is loaded on Load and stored
 * on close under the "drivers:tree" key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Converters;
using Dalrilin.UI.Mappers;

namespace Dalrilin.UI.Administration
{
    public class FormDrivers : Form
	{
		/// <summary>
		/// When a filter matches at most this many drivers, each match is scrolled into view; 10
		/// matches are all revealed, 11 are left as the tree shows them.
		/// </summary>
		private const int MinNumberOfFoundNodes = 10;

		/// <summary>
		/// The open and closed folder images track a group node's expanded state; the expand and
		/// collapse images on the toolbar button show what its next click will do.
		/// </summary>
		private static readonly Image FolderClosedImage = Resources.folder;

		private static readonly Image FolderOpenImage = Resources.opened_folder;

		protected static readonly Image DefaultDriverImage = Resources.driver;

		private static readonly Image ExpandButtonImage = Resources.toggle_expand;

		private static readonly Image CollapseButtonImage = Resources.toggle;

		private readonly IUiAggregateService _uiService;

		private readonly IDriverRepository _driverRepository;

		private readonly IDriverGroupRepository _driverGroupRepository;

		/// <summary>
		/// Ids of groups the user has expanded, filled and emptied by the Expanded and Collapsed
		/// handlers and replayed by UpdateView, because every rebuild replaces all tree nodes.
		/// </summary>
		private readonly HashSet<int> _expandedGroups = new HashSet<int>();

		/// <summary>
		/// Maps each data column to a stable key used when capturing or applying the grid layout;
		/// the settings column has no key.
		/// </summary>
		private Dictionary<TreeColumn, string> _treeColumnKeys;

		/// <summary>
		/// Layout captured from the designer before any saved layout is applied; ResetViewSettings
		/// restores it.
		/// </summary>
		private GridSettings _defaultSettings;

		private IContainer components;

		private ToolStrip toolStrip;

		private ToolStripButton tSButtonExpandCollapse;

		private ToolStripLabel tSLabelInfo;

		private ToolStripSeparator toolStripSeparator1;

		private CueToolStripTextBox tSTextBoxFilter;

		private ToolStripButton tSButtonRemoveFilter;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripButton tSButtonNewDriver;

		private ToolStripButton tSButtonNewGroup;

		private ContextMenuStrip contextMenuStrip;

		private ToolStripMenuItem tSMenuItemProperties;

		private ToolStripMenuItem tSMenuItemDelete;

		private TreeViewAdv treeViewDrivers;

		private TreeColumn treeColumnSettings;

		private TreeColumn treeColumnSurname;

		private TreeColumn treeColumnFirstName;

		private TreeColumn treeColumnPatronymic;

		private TreeColumn treeColumnPhone;

		private TreeColumn treeColumnCode;

		private NodeIcon nodeIcon;

		private NodeTextBox nodeTextBoxSurname;

		private NodeTextBox nodeTextBoxFirstName;

		private NodeTextBox nodeTextBoxPatronymic;

		private NodeTextBox nodeTextBoxPhone;

		private NodeTextBox nodeTextBoxCode;

		private TreeColumn treeColumnDescription;

		private NodeTextBox nodeTextBoxDescription;

		private ToolStripSeparator toolStripSeparator3;

		private ToolStripButton tSButtonExport;

		private SaveFileDialog saveFileDialog;

		/// <summary>
		/// InitTreeColumnKeys must run after InitializeComponent, because the column fields are
		/// still null before it.
		/// </summary>
		public FormDrivers(IUiAggregateService uiService)
		{
			_uiService = uiService;
			_driverRepository = uiService.DriverUnitOfWork.DriverRepository;
			_driverGroupRepository = uiService.DriverUnitOfWork.DriverGroupRepository;
			InitializeComponent();
			InitTreeColumnKeys();
			toolStrip.Renderer = new ToolstripRenderer();
		}

		private void InitTreeColumnKeys()
		{
			_treeColumnKeys = new Dictionary<TreeColumn, string>
			{
				{ treeColumnSurname, "surname" },
				{ treeColumnFirstName, "first_name" },
				{ treeColumnPatronymic, "patronymic" },
				{ treeColumnPhone, "phone" },
				{ treeColumnCode, "code" },
				{ treeColumnDescription, "description" }
			};
		}

		/// <summary>
		/// Edit rights gate the create buttons and dropping. Saved settings are applied before the
		/// first build, and the Changed handler is attached only after it; FormClosing detaches it
		/// again.
		/// </summary>
		private void FormDrivers_Load(object sender, EventArgs e)
		{
			tSButtonNewDriver.Enabled = _uiService.ACL.AccountACL.DriversEdit;
			tSButtonNewGroup.Enabled = _uiService.ACL.AccountACL.DriversEdit;
			treeViewDrivers.AllowDrop = _uiService.ACL.AccountACL.DriversEdit;
			LoadViewSettings();
			UpdateView();
			_driverRepository.Changed += DriverRepository_Changed;
		}

		/// <summary>
		/// While a filter is active, clicking the remove-filter button clears the filter text, and
		/// that rebuilds the tree through TextChanged. A repository change therefore also drops the
		/// current filter.
		/// </summary>
		private void DriverRepository_Changed(object sender, EventArgs e)
		{
			if (tSButtonRemoveFilter.Enabled)
			{
				tSButtonRemoveFilter.PerformClick();
			}
			else
			{
				UpdateView();
			}
		}

		private void FormDrivers_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Detaching here stops later repository changes from reaching this closed form.
			_driverRepository.Changed -= DriverRepository_Changed;
			PersistViewSettings(treeViewDrivers.CaptureSettings(_treeColumnKeys));
		}

		private void FormDrivers_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// KeyPreview is set, so Escape reaches the form whichever control has focus;
				// setting DialogResult closes the form when it was shown modally.
				base.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Rebuilds the model with the given query, counts the drivers, re-expands the remembered
		/// groups and then sets the expand/collapse button from the new expansion state.
		/// </summary>
		private void UpdateView(string query = null)
		{
			treeViewDrivers.BeginUpdate();
			treeViewDrivers.Model = GetTreeModel((Driver driver) => Filter(query, driver));
			treeViewDrivers.EndUpdate();
			// Tag holds the model node behind each view node, so drivers are counted as view nodes
			// tagged with LeafNode.
			List<TreeNodeAdv> list = treeViewDrivers.AllNodes.Where((TreeNodeAdv n) => n.Tag is LeafNode).ToList();
			tSLabelInfo.Text = $"Водителей: {list.Count}";
			// Pruning empty groups and forcing matches into view apply only to a non-blank query;
			// with no query every group stays.
			if (!string.IsNullOrWhiteSpace(query))
			{
				treeViewDrivers.RemoveEmptyGroups();
				if (list.Count <= MinNumberOfFoundNodes)
				{
					list.ForEach(delegate(TreeNodeAdv n)
					{
						treeViewDrivers.EnsureVisible(n);
					});
				}
			}
			foreach (TreeNodeAdv node in treeViewDrivers.AllNodes.Where((TreeNodeAdv n) => n.Tag is GroupNode))
			{
				if (_expandedGroups.Contains(((GroupNode)node.Tag).Id))
				{
					node.Expand();
				}
			}
			// The button's Tag tells the next click what to do: true means expand all, false means
			// collapse all. With no expanded node that has children, the next click expands.
			if (!treeViewDrivers.AllNodes.Where((TreeNodeAdv n) => n.Children.Any()).Any((TreeNodeAdv n) => n.IsExpanded))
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
		/// Top-level groups (no ParentId) are added by name, each with its subgroups added
		/// recursively, and every group is registered by id. Drivers that pass the filter are then
		/// grouped by ParentId and added by surname. Groups are added whether or not any driver
		/// matches, and a group whose parent id matches no group is never reached.
		/// </summary>
		private TreeModel GetTreeModel(Func<Driver, bool> filter)
		{
			TreeModel treeModel = new TreeModel();
			Dictionary<int, GroupNode> dictionary = new Dictionary<int, GroupNode>();
			foreach (GroupNode groupNode in from g in _driverGroupRepository.GetAll()
				where !g.ParentId.HasValue
				orderby g.Name
				select new GroupNode(g.Id, g.Name))
			{
				treeModel.Nodes.Add(groupNode);
				dictionary.Add(groupNode.Id, groupNode);
				AddChildNodes(_driverGroupRepository, groupNode, dictionary);
			}
			foreach (IGrouping<int?, Driver> driversByGroup in from driver in _driverRepository.GetAll()
				where filter(driver)
				group driver by driver.ParentId)
			{
				IOrderedEnumerable<Driver> orderedEnumerable = from g in driversByGroup
					orderby g.Surname
					select g;
				foreach (Driver leafDriver in orderedEnumerable)
				{
					LeafNode leafNode = new LeafNode(leafDriver.Id, leafDriver.Surname, leafDriver.FirstName, leafDriver.Patronymic, leafDriver.Phone, leafDriver.Code, leafDriver.Description);
					int? parentId = leafDriver.ParentId;
					// Drivers without a group go to the top level, after all top-level groups.
					if (!parentId.HasValue)
					{
						treeModel.Nodes.Add(leafNode);
						continue;
					}
					// A driver whose ParentId names no group in the dictionary is left out of the
					// tree and out of the count.
					if (dictionary.ContainsKey(parentId.Value))
					{
						dictionary[parentId.Value].Nodes.Add(leafNode);
					}
				}
			}
			foreach (GroupNode value in dictionary.Values)
			{
				// Only after all drivers are placed is each group's label set to its name plus the
				// CountLeaves result, such as "Base (4)"; Name keeps the bare name for later
				// relabelling.
				value.Text = $"{value.Name} ({value.CountLeaves()})";
			}
			return treeModel;
		}

		/// <summary>
		/// Depth-first: each child is added to the dictionary and then expanded in turn. GetAll is
		/// read again for every group node visited.
		/// </summary>
		private void AddChildNodes(IDriverGroupRepository driverGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
		{
			foreach (GroupNode childNode in from g in driverGroupRepository.GetAll()
				where g.ParentId == parentNode.Id
				orderby g.Name
				select new GroupNode(g.Id, g.Name))
			{
				parentNode.Nodes.Add(childNode);
				groupNodes.Add(childNode.Id, childNode);
				AddChildNodes(driverGroupRepository, childNode, groupNodes);
			}
		}

		private bool Filter(string query, Driver driver)
		{
			// The surname node control binds to the node's "Text" property, so the map tells
			// GetFieldValues to read Driver.Surname for it; query.Filter then decides whether the
			// driver matches.
			string[] values = treeViewDrivers.GetFieldValues(driver, new Dictionary<string, string> { { "Text", "Surname" } }).ToArray();
			return query.Filter(values);
		}

		private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
		{
			object tag = tSButtonExpandCollapse.Tag;
			// The designer sets Tag to an empty string, so clicks do nothing until UpdateView has
			// stored a bool.
			if (tag is bool)
			{
				if ((bool)tag)
				{
					treeViewDrivers.ExpandAll();
				}
				else
				{
					treeViewDrivers.CollapseAll();
				}
			}
		}

		private void treeViewDrivers_Expanded(object sender, TreeViewAdvEventArgs e)
		{
			// Only groups that have children change their icon and are remembered. Any expansion
			// means at least one node is open, so the button switches to collapse.
			if (e.Node.Tag is GroupNode groupNode && groupNode.Nodes.Any())
			{
				groupNode.Image = FolderOpenImage;
				_expandedGroups.Add(groupNode.Id);
				tSButtonExpandCollapse.Image = CollapseButtonImage;
				tSButtonExpandCollapse.Tag = false;
			}
		}

		private void treeViewDrivers_Collapsed(object sender, TreeViewAdvEventArgs e)
		{
			if (e.Node.Tag is GroupNode groupNode && groupNode.Nodes.Any())
			{
				groupNode.Image = FolderClosedImage;
				_expandedGroups.Remove(groupNode.Id);
				// The button switches back to expand only after the last expanded node with
				// children has closed.
				if (!treeViewDrivers.AllNodes.Where((TreeNodeAdv n) => n.Children.Any()).Any((TreeNodeAdv n) => n.IsExpanded))
				{
					tSButtonExpandCollapse.Image = ExpandButtonImage;
					tSButtonExpandCollapse.Tag = true;
				}
			}
		}

		private void treeViewDrivers_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			// The Delete key runs the same click handler as the menu item without going through
			// contextMenuStrip_Opening, so that handler repeats the same-parent check for groups
			// itself.
			case Keys.Delete:
				if (_uiService.ACL.AccountACL.DriversEdit)
				{
					tSMenuItemDelete.PerformClick();
				}
				break;
			// Space toggles the selected node only when it is a group.
			case Keys.Space:
				if (treeViewDrivers.SelectedNode?.Tag is GroupNode)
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
			// The filter text is normalized by Comparable before it enables the remove-filter
			// button and is passed to UpdateView.
			string text = tSTextBoxFilter?.Text?.Comparable();
			tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(text);
			UpdateView(text);
		}

		private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
		{
			try
			{
				// Clearing the text raises TextChanged, which rebuilds the full tree. If that
				// throws, the catch rebuilds the tree directly so the view is still unfiltered.
				tSTextBoxFilter.Text = string.Empty;
			}
			catch (Exception)
			{
				UpdateView();
			}
			tSButtonRemoveFilter.Enabled = false;
		}

		private void tSButtonNewDriver_Click(object sender, EventArgs e)
		{
			DriverGroup[] groups = _driverGroupRepository.GetAll().ToArray();
			using FormDriverProperties formDriverProperties = new FormDriverProperties(groups);
			// A null id means no existing driver is excluded from the phone and code uniqueness
			// checks.
			formDriverProperties.IsUniquePhone = (string phone) => _uiService.UniquenessCheckService.IsUniquePhone(phone, ItemType.Driver, null);
			formDriverProperties.IsUniqueCode = (string code) => _uiService.UniquenessCheckService.IsUniqueCode(code, ItemType.Driver, null);
			if (formDriverProperties.ShowDialog(this) == DialogResult.OK)
			{
				Driver item = new Driver
				{
					Surname = formDriverProperties.DriverSurname,
					FirstName = formDriverProperties.DriverFirstName,
					Patronymic = formDriverProperties.DriverPatronymic,
					Phone = formDriverProperties.DriverPhone,
					Code = formDriverProperties.DriverCode,
					ParentId = formDriverProperties.GroupId,
					Description = formDriverProperties.DriverDescription
				};
				// Save raises Changed, and the handler rebuilds the tree, so the new driver
				// appears without touching the view here.
				_driverRepository.Add(item);
				Save();
			}
		}

		private void tSButtonNewGroup_Click(object sender, EventArgs e)
		{
			// The edit form receives every current group, cast to ObjectGroup; its result becomes
			// a new DriverGroup.
			ObjectGroup[] groups = _driverGroupRepository.GetAll().Cast<ObjectGroup>().ToArray();
			using ObjectGroupEditForm objectGroupEditForm = new ObjectGroupEditForm(groups);
			if (objectGroupEditForm.ShowDialog(this) == DialogResult.OK)
			{
				DriverGroup item = objectGroupEditForm.Result.ToNewObjectGroup<DriverGroup>();
				_driverGroupRepository.Add(item);
				Save();
			}
		}

		private void tSButtonExport_Click(object sender, EventArgs e)
		{
			// The suggested file name carries the current time to the minute; the dialog adds the
			// xls extension.
			saveFileDialog.FileName = $"drivers_{DateTime.Now:yyyy-MM-dd_HH-mm}";
			if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			try
			{
				treeViewDrivers.BuildExcelSheet(saveFileDialog.FileName, Text);
			}
			catch (Exception ex)
			{
				// The error is reported with the clicked item's text as its caption line.
				string bottomText = (sender as ToolStripItem)?.Text;
				this.ShowError(bottomText, ex);
			}
		}

		/// <summary>
		/// The menu opens only for users with edit rights and only when every selected node has the
		/// same tag type. An empty selection yields no groups and is also cancelled.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			if (!_uiService.ACL.AccountACL.DriversEdit)
			{
				e.Cancel = true;
				return;
			}
			var list = (from n in treeViewDrivers.SelectedNodes
				group n by n.Tag.GetType()).ToList();
			if (list.Count == 1)
			{
				IGrouping<Type, TreeNodeAdv> grouping = list.First();
				if (grouping.Key == typeof(GroupNode))
				{
					if (grouping.Count() == 1)
					{
						// Properties shows only for exactly one group, because group editing
						// handles a single record.
						tSMenuItemProperties.Text = (tSMenuItemProperties.ToolTipText = "Свойства группы водителей");
						tSMenuItemProperties.Visible = true;
					}
					else if (grouping.Count() > 1)
					{
						tSMenuItemProperties.Visible = false;
					}
					// Delete is allowed only when all selected groups share one parent. Two groups
					// under the same parent give 1 distinct parent and enable it; a root group
					// with a nested group give 2 and disable it.
					bool enabled = grouping.Select((TreeNodeAdv n) => n.Parent).GroupBy((TreeNodeAdv n) => n).Count() == 1;
					tSMenuItemDelete.Enabled = enabled;
				}
				else if (grouping.Key == typeof(LeafNode))
				{
					if (grouping.Count() == 1)
					{
						// For drivers, Properties is visible only for a single selection, and
						// delete is always allowed.
						tSMenuItemProperties.Text = (tSMenuItemProperties.ToolTipText = "Свойства водителя");
						tSMenuItemProperties.Visible = true;
					}
					else if (grouping.Count() > 1)
					{
						tSMenuItemProperties.Text = (tSMenuItemProperties.ToolTipText = "Свойства водителей");
						tSMenuItemProperties.Visible = false;
					}
					tSMenuItemDelete.Enabled = true;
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

		private void tSMenuItemProperties_Click(object sender, EventArgs e)
		{
			// The selection is grouped again here because this handler can run without the menu's
			// Opening check.
			var list = (from n in treeViewDrivers.SelectedNodes
				group n by n.Tag.GetType()).ToList();
			if (list.Count != 1)
			{
				return;
			}
			IGrouping<Type, TreeNodeAdv> grouping = list.First();
			if (grouping.Key == typeof(GroupNode))
			{
				if (grouping.Count() == 1)
				{
					DriverGroup driverGroup = _driverGroupRepository.GetById(((GroupNode)grouping.First().Tag).Id);
					using ObjectGroupEditForm objectGroupEditForm = new ObjectGroupEditForm(driverGroup.ToValues());
					if (objectGroupEditForm.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
					// The dialog's values are copied into the loaded entity before it is stored.
					objectGroupEditForm.Result.ApplyTo(driverGroup);
					_driverGroupRepository.Edit(driverGroup);
					Save();
				}
			}
			else if (grouping.Key == typeof(LeafNode))
			{
				// Selected driver ids go to EditDrivers, which opens a dialog only when they
				// resolve to exactly one driver.
				IList<long> selectedIds = GetSelectedIds();
				if (!selectedIds.Any())
				{
					return;
				}
				EditDrivers(selectedIds);
			}
		}

		private void tSMenuItemDelete_Click(object sender, EventArgs e)
		{
			var list = (from n in treeViewDrivers.SelectedNodes
				group n by n.Tag.GetType()).ToList();
			if (list.Count != 1)
			{
				return;
			}
			IGrouping<Type, TreeNodeAdv> grouping = list.First();
			int num = grouping.Count();
			if (grouping.Key == typeof(GroupNode))
			{
				// Pluralized confirmation: ValueSmartConverter.Case picks one of three word forms
				// by num. The same-parent rule applies again for groups.
				if (grouping.Select((TreeNodeAdv n) => n.Parent).GroupBy((TreeNodeAdv n) => n).Count() == 1 && MessageBox.Show($"Вы действительно хотите удалить {num} {ValueSmartConverter.Case(num, "группу", "группы", "групп")} водителей?", "Удалить группы водителей", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
				{
					foreach (GroupNode groupNode in grouping.Select((TreeNodeAdv n) => n.Tag).OfType<GroupNode>())
					{
						// The parent is read before the removal. Children are copied with ToArray
						// because reassigning their Parent changes the collection being iterated,
						// and they move up into the deleted group's parent in the displayed model.
						Node parent = groupNode.Parent;
						parent.Nodes.Remove(groupNode);
						foreach (Node child in groupNode.Nodes.ToArray())
						{
							child.Parent = parent;
						}
						DriverGroup driverGroup = _driverGroupRepository.GetById(groupNode.Id);
						if (driverGroup != null)
						{
							_driverGroupRepository.Delete(driverGroup);
						}
					}
					// Save raises Changed, which rebuilds the tree from the repositories.
					Save();
				}
			}
			else if (grouping.Key == typeof(LeafNode) && MessageBox.Show($"Вы действительно хотите удалить {num} {ValueSmartConverter.Case(num, "водителя", "водителя", "водителей")}?", "Удалить водителей", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
			{
				foreach (LeafNode leafNode in grouping.Select((TreeNodeAdv n) => n.Tag).OfType<LeafNode>())
				{
					// Each driver node leaves the view, and its record is deleted if it still
					// exists.
					Node parent2 = leafNode.Parent;
					parent2.Nodes.Remove(leafNode);
					Driver driver = _driverRepository.GetById(leafNode.Id);
					if (driver != null)
					{
						_driverRepository.Delete(driver);
					}
				}
				// Group labels are recounted so the numbers match the nodes left in the view.
				foreach (GroupNode groupItem in treeViewDrivers.AllNodes.Select((TreeNodeAdv n) => n.Tag).OfType<GroupNode>())
				{
					groupItem.Text = $"{groupItem.Name} ({groupItem.CountLeaves()})";
				}
				Save();
			}
		}

		private void treeViewDrivers_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			// A drag starts only with the left button, with all dragged nodes of one type and all
			// under one parent, the same rule as deletion.
			List<IGrouping<Type, TreeNodeAdv>> list = ((TreeNodeAdv[])e.Item).GroupBy((TreeNodeAdv n) => n.Tag.GetType()).ToList();
			if (list.Count == 1 && list.First().Select((TreeNodeAdv n) => n.Parent).GroupBy((TreeNodeAdv n) => n).Count() == 1)
			{
				DoDragDrop(e.Item, DragDropEffects.Move);
			}
		}

		private void treeViewDrivers_DragEnter(object sender, DragEventArgs e)
		{
			// Whatever effect the drag offers is accepted; the target is decided in DragDrop from
			// DropPosition.
			e.Effect = e.AllowedEffect;
		}

		private void treeViewDrivers_DragDrop(object sender, DragEventArgs e)
		{
			// The user must confirm before anything moves.
			if (MessageBox.Show("Подтвердите перемещение", "Перемещение водителей", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return;
			}
			TreeNodeAdv[] draggedNodes = (TreeNodeAdv[])e.Data.GetData(typeof(TreeNodeAdv[]));
			if (draggedNodes == null)
			{
				return;
			}
			TreeModel treeModel = (TreeModel)treeViewDrivers.Model;
			// Three cases by target: inside a group, the items become its children; on a driver,
			// they become that driver's siblings; on empty space, they move to the top level.
			// Dropping before or after a group moves nothing, but labels are still recounted and
			// saved.
			TreeNodeAdv node = treeViewDrivers.DropPosition.Node;
			if (node != null)
			{
				if (node.Tag is GroupNode groupNode)
				{
					if (treeViewDrivers.DropPosition.Position == NodePosition.Inside)
					{
						foreach (var dropped in from n in draggedNodes.Select((TreeNodeAdv n) => new
							{
								Node = n,
								GroupNode = (n.Tag as GroupNode)
							})
							where (object)n.GroupNode != null
							select n)
						{
							// A group is not moved into itself or into one of its own descendants,
							// which would make a cycle. If group A contains B and A is dropped
							// onto B, the check finds B under A and skips A.
							if (dropped.Node == node || CheckParentChildRelationship(dropped.Node, node))
							{
								continue;
							}
							dropped.GroupNode.Parent = groupNode;
							treeViewDrivers.DropPosition.Node.IsExpanded = true;
							DriverGroup driverGroup = _driverGroupRepository.GetById(dropped.GroupNode.Id);
							if (driverGroup != null)
							{
								driverGroup.ParentId = groupNode.Id;
								_driverGroupRepository.Edit(driverGroup);
							}
						}
						foreach (LeafNode droppedLeaf in draggedNodes.Select((TreeNodeAdv n) => n.Tag).OfType<LeafNode>())
						{
							droppedLeaf.Parent = groupNode;
							treeViewDrivers.DropPosition.Node.IsExpanded = true;
							Driver driver = _driverRepository.GetById(droppedLeaf.Id);
							if (driver != null)
							{
								driver.ParentId = groupNode.Id;
								_driverRepository.Edit(driver);
							}
						}
					}
				}
				else if (node.Tag is LeafNode leafNode)
				{
					// The stored ParentId of the target driver becomes the new parent of every
					// dragged item; it is null when that driver is at the top level or no longer
					// exists.
					int? parentId = _driverRepository.GetById(leafNode.Id)?.ParentId;
					foreach (var dropped in from n in draggedNodes.Select((TreeNodeAdv n) => new
						{
							Node = n,
							GroupNode = (n.Tag as GroupNode)
						})
						where (object)n.GroupNode != null
						select n)
					{
						// A group that contains the target driver is skipped, because moving it
						// beside that driver would place it under itself.
						if (CheckParentChildRelationship(dropped.Node, node))
						{
							continue;
						}
						Node parent = dropped.GroupNode.Parent;
						parent.Nodes.Remove(dropped.GroupNode);
						if (leafNode.Parent != null)
						{
							leafNode.Parent.Nodes.Add(dropped.GroupNode);
						}
						else
						{
							treeModel.Nodes.Add(dropped.GroupNode);
						}
						DriverGroup driverGroup2 = _driverGroupRepository.GetById(dropped.GroupNode.Id);
						if (driverGroup2 != null)
						{
							driverGroup2.ParentId = parentId;
							_driverGroupRepository.Edit(driverGroup2);
						}
					}
					foreach (LeafNode droppedLeaf in draggedNodes.Select((TreeNodeAdv n) => n.Tag).OfType<LeafNode>())
					{
						Node parent2 = droppedLeaf.Parent;
						parent2.Nodes.Remove(droppedLeaf);
						if (leafNode.Parent != null)
						{
							leafNode.Parent.Nodes.Add(droppedLeaf);
						}
						else
						{
							treeModel.Nodes.Add(droppedLeaf);
						}
						Driver driver2 = _driverRepository.GetById(droppedLeaf.Id);
						if (driver2 != null)
						{
							driver2.ParentId = parentId;
							_driverRepository.Edit(driver2);
						}
					}
				}
			}
			else
			{
				// Dropped on empty space, every dragged item moves to the top level and its
				// ParentId is cleared.
				foreach (GroupNode droppedGroup in draggedNodes.Select((TreeNodeAdv n) => n.Tag).OfType<GroupNode>())
				{
					Node parent3 = droppedGroup.Parent;
					parent3.Nodes.Remove(droppedGroup);
					treeModel.Nodes.Add(droppedGroup);
					DriverGroup driverGroup3 = _driverGroupRepository.GetById(droppedGroup.Id);
					if (driverGroup3 != null)
					{
						driverGroup3.ParentId = null;
						_driverGroupRepository.Edit(driverGroup3);
					}
				}
				foreach (LeafNode droppedLeaf in draggedNodes.Select((TreeNodeAdv n) => n.Tag).OfType<LeafNode>())
				{
					Node parent4 = droppedLeaf.Parent;
					parent4.Nodes.Remove(droppedLeaf);
					treeModel.Nodes.Add(droppedLeaf);
					Driver driver3 = _driverRepository.GetById(droppedLeaf.Id);
					if (driver3 != null)
					{
						driver3.ParentId = null;
						_driverRepository.Edit(driver3);
					}
				}
			}
			// Labels are recounted after any move, and Save commits and rebuilds.
			foreach (GroupNode groupItem in treeViewDrivers.AllNodes.Select((TreeNodeAdv n) => n.Tag).OfType<GroupNode>())
			{
				groupItem.Text = $"{groupItem.Name} ({groupItem.CountLeaves()})";
			}
			Save();
		}

		/// <summary>
		/// Depth-first search through the view nodes; returns true when childNode lies anywhere
		/// below parentNode, and false when they are the same node.
		/// </summary>
		private bool CheckParentChildRelationship(TreeNodeAdv parentNode, TreeNodeAdv childNode)
		{
			foreach (TreeNodeAdv child in parentNode.Children)
			{
				if (child == childNode)
				{
					return true;
				}
				if (child.Children != null && child.Children.Count > 0 && CheckParentChildRelationship(child, childNode))
				{
					return true;
				}
			}
			return false;
		}

		private void LoadViewSettings()
		{
			// The designer layout is captured before the saved layout replaces it; with no saved
			// entry for the key the designer layout stays.
			_defaultSettings = treeViewDrivers.CaptureSettings(_treeColumnKeys);
			UserProperties userProperties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
			if (userProperties.Ui.Grids.TryGetValue("drivers:tree", out var value))
			{
				treeViewDrivers.ApplySettings(value, _treeColumnKeys);
			}
		}

		private void PersistViewSettings(GridSettings gridSettings)
		{
			// Any failure is swallowed, so the stored layout stays as it was and closing
			// continues.
			try
			{
				UserProperties userProperties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
				userProperties.Ui.Grids["drivers:tree"] = gridSettings;
				_uiService.EquipmentMarkerAggregateService.UserSettings.Set(userProperties);
			}
			catch
			{
			}
		}

		private void ResetViewSettings()
		{
			// The defaults are stored and then applied, so a later close persists them again.
			PersistViewSettings(_defaultSettings);
			treeViewDrivers.ApplySettings(_defaultSettings, _treeColumnKeys);
		}

		/// <summary>
		/// Only the narrow settings column opens a menu. It is built fresh on each click, with one
		/// check item per other column plus "show all" and "reset" items, and shown at the mouse
		/// position.
		/// </summary>
		private void treeViewDrivers_ColumnClicked(object sender, TreeColumnEventArgs e)
		{
			if (e.Column != treeColumnSettings)
			{
				return;
			}
			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
			foreach (TreeColumn c in treeViewDrivers.Columns)
			{
				if (c != e.Column)
				{
					ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(c.Header)
					{
						CheckOnClick = true,
						Checked = c.IsVisible,
						Tag = c
					};
					toolStripMenuItem.CheckedChanged += delegate(object o, EventArgs _)
					{
						// The item's Tag carries its column, so the handler needs no captured loop
						// variable.
						if (o is ToolStripMenuItem { Tag: TreeColumn tag } menuItem)
						{
							tag.IsVisible = menuItem.Checked;
						}
					};
					contextMenuStrip.Items.Add(toolStripMenuItem);
				}
			}
			contextMenuStrip.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem showAllItem = new ToolStripMenuItem("Показать все колонки");
			showAllItem.Click += delegate
			{
				foreach (TreeColumn column in treeViewDrivers.Columns)
				{
					if (column != treeColumnSettings)
					{
						column.IsVisible = true;
					}
				}
			};
			contextMenuStrip.Items.Add(showAllItem);
			ToolStripMenuItem resetItem = new ToolStripMenuItem("Сбросить вид");
			resetItem.Click += delegate
			{
				ResetViewSettings();
			};
			contextMenuStrip.Items.Add(resetItem);
			Point point = treeViewDrivers.PointToClient(Control.MousePosition);
			contextMenuStrip.Show(treeViewDrivers, point);
		}

		private IList<long> GetSelectedIds()
		{
			// Each selected node is expanded through its children, so selecting a group yields the
			// ids of drivers beneath it.
			return treeViewDrivers.SelectedNodes.SelectRecursive((TreeNodeAdv n) => n.Children).Select((TreeNodeAdv n) => n.Tag).OfType<LeafNode>()
				.Select((LeafNode n) => n.Id)
				.ToList();
		}

		private void treeViewDrivers_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			// Double-click edits only a driver, only with the left button and only with edit
			// rights.
			if (e.Node.Tag is LeafNode leafNode && e.Button == MouseButtons.Left && _uiService.ACL.AccountACL.DriversEdit)
			{
				EditDrivers(new List<long> { leafNode.Id });
			}
		}

		/// <summary>
		/// Loads the matching drivers and opens the properties dialog for exactly one. More than
		/// one returns without showing it, and an id with no driver does nothing.
		/// </summary>
		private void EditDrivers(IList<long> identifiers)
		{
			List<Driver> all = _driverRepository.GetAll().ToList();
			List<Driver> source = all.Where((Driver driver) => identifiers.Contains(driver.Id)).ToList();
			List<DriverGroup> groups = _driverGroupRepository.GetAll().ToList();
			using FormDriverProperties formDriverProperties = new FormDriverProperties(groups);
			if (source.Count() > 1)
			{
				return;
			}
			Driver editedDriver = source.FirstOrDefault();
			if (editedDriver != null)
			{
				// Passing the driver's own id keeps its current phone and code from counting as
				// duplicates.
				formDriverProperties.IsUniquePhone = (string phone) => _uiService.UniquenessCheckService.IsUniquePhone(phone, ItemType.Driver, editedDriver.Id);
				formDriverProperties.IsUniqueCode = (string code) => _uiService.UniquenessCheckService.IsUniqueCode(code, ItemType.Driver, editedDriver.Id);
				formDriverProperties.DriverSurname = editedDriver.Surname;
				formDriverProperties.DriverFirstName = editedDriver.FirstName;
				formDriverProperties.DriverPatronymic = editedDriver.Patronymic;
				formDriverProperties.DriverPhone = editedDriver.Phone;
				formDriverProperties.DriverCode = editedDriver.Code;
				formDriverProperties.GroupId = editedDriver.ParentId;
				formDriverProperties.DriverDescription = editedDriver.Description;
				if (formDriverProperties.ShowDialog(this) == DialogResult.OK)
				{
					editedDriver.Surname = formDriverProperties.DriverSurname;
					editedDriver.FirstName = formDriverProperties.DriverFirstName;
					editedDriver.Patronymic = formDriverProperties.DriverPatronymic;
					editedDriver.Phone = formDriverProperties.DriverPhone;
					editedDriver.Code = formDriverProperties.DriverCode;
					editedDriver.ParentId = formDriverProperties.GroupId;
					editedDriver.Description = formDriverProperties.DriverDescription;
					_driverRepository.Edit(editedDriver);
					Save();
				}
			}
		}

		/// <summary>
		/// The unit of work is committed first, and only then is Changed raised, which rebuilds the
		/// view through DriverRepository_Changed.
		/// </summary>
		private void Save()
		{
			_uiService.DriverUnitOfWork.SaveDrivers();
			_driverRepository.PerformChanged();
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
		/// The surname column's node control binds to Text, which holds the group label with its
		/// count or the driver's surname. The description column starts hidden, and the settings
		/// column comes last at a fixed 20 pixels.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			toolStrip = new ToolStrip();
			tSButtonExpandCollapse = new ToolStripButton();
			tSLabelInfo = new ToolStripLabel();
			toolStripSeparator1 = new ToolStripSeparator();
			tSTextBoxFilter = new CueToolStripTextBox();
			tSButtonRemoveFilter = new ToolStripButton();
			toolStripSeparator2 = new ToolStripSeparator();
			tSButtonNewDriver = new ToolStripButton();
			tSButtonNewGroup = new ToolStripButton();
			toolStripSeparator3 = new ToolStripSeparator();
			tSButtonExport = new ToolStripButton();
			contextMenuStrip = new ContextMenuStrip(components);
			tSMenuItemProperties = new ToolStripMenuItem();
			tSMenuItemDelete = new ToolStripMenuItem();
			treeViewDrivers = new TreeViewAdv();
			treeColumnSurname = new TreeColumn();
			treeColumnFirstName = new TreeColumn();
			treeColumnPatronymic = new TreeColumn();
			treeColumnPhone = new TreeColumn();
			treeColumnCode = new TreeColumn();
			treeColumnDescription = new TreeColumn();
			treeColumnSettings = new TreeColumn();
			nodeIcon = new NodeIcon();
			nodeTextBoxSurname = new NodeTextBox();
			nodeTextBoxFirstName = new NodeTextBox();
			nodeTextBoxPatronymic = new NodeTextBox();
			nodeTextBoxPhone = new NodeTextBox();
			nodeTextBoxCode = new NodeTextBox();
			nodeTextBoxDescription = new NodeTextBox();
			saveFileDialog = new SaveFileDialog();
			toolStrip.SuspendLayout();
			contextMenuStrip.SuspendLayout();
			SuspendLayout();
			toolStrip.Items.AddRange(new ToolStripItem[] { tSButtonExpandCollapse, tSLabelInfo, toolStripSeparator1, tSTextBoxFilter, tSButtonRemoveFilter, toolStripSeparator2, tSButtonNewDriver, tSButtonNewGroup, toolStripSeparator3, tSButtonExport });
			toolStrip.Location = new Point(0, 0);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new Size(884, 25);
			toolStrip.TabIndex = 2;
			toolStrip.Text = "toolStrip1";
			tSButtonExpandCollapse.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tSButtonExpandCollapse.Image = Resources.toggle_expand;
			tSButtonExpandCollapse.ImageTransparentColor = Color.Magenta;
			tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
			tSButtonExpandCollapse.Size = new Size(23, 22);
			tSButtonExpandCollapse.Tag = "";
			tSButtonExpandCollapse.Click += tSButtonExpandCollapse_Click;
			tSLabelInfo.Alignment = ToolStripItemAlignment.Right;
			tSLabelInfo.Name = "tSLabelInfo";
			tSLabelInfo.Size = new Size(89, 22);
			tSLabelInfo.Text = "Водителей: н/д";
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);
			tSTextBoxFilter.AutoSize = false;
			tSTextBoxFilter.CueBanner = "Поиск";
			tSTextBoxFilter.Font = new Font("Segoe UI", 9f);
			tSTextBoxFilter.Name = "tSTextBoxFilter";
			tSTextBoxFilter.Size = new Size(300, 25);
			tSTextBoxFilter.TextChanged += tSTextBoxFilter_TextChanged;
			tSButtonRemoveFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tSButtonRemoveFilter.Enabled = false;
			tSButtonRemoveFilter.Image = Resources.filter_delete;
			tSButtonRemoveFilter.ImageTransparentColor = Color.Magenta;
			tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
			tSButtonRemoveFilter.Size = new Size(23, 22);
			tSButtonRemoveFilter.Text = "Отключить отбор";
			tSButtonRemoveFilter.Click += tSButtonRemoveFilter_Click;
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(6, 25);
			tSButtonNewDriver.Image = Resources.driver_add;
			tSButtonNewDriver.ImageTransparentColor = Color.Magenta;
			tSButtonNewDriver.Name = "tSButtonNewDriver";
			tSButtonNewDriver.Size = new Size(123, 22);
			tSButtonNewDriver.Text = "Создать водителя";
			tSButtonNewDriver.Click += tSButtonNewDriver_Click;
			tSButtonNewGroup.Image = Resources.group_add_16x16;
			tSButtonNewGroup.ImageTransparentColor = Color.Magenta;
			tSButtonNewGroup.Name = "tSButtonNewGroup";
			tSButtonNewGroup.Size = new Size(111, 22);
			tSButtonNewGroup.Text = "Создать группу";
			tSButtonNewGroup.Click += tSButtonNewGroup_Click;
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(6, 25);
			tSButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tSButtonExport.Image = Resources.export_excel;
			tSButtonExport.ImageTransparentColor = Color.Magenta;
			tSButtonExport.Name = "tSButtonExport";
			tSButtonExport.Size = new Size(23, 22);
			tSButtonExport.Text = "Сохранить в Excel";
			tSButtonExport.Click += tSButtonExport_Click;
			contextMenuStrip.Items.AddRange(new ToolStripItem[] { tSMenuItemProperties, tSMenuItemDelete });
			contextMenuStrip.Name = "contextMenuStrip";
			contextMenuStrip.Size = new Size(126, 48);
			contextMenuStrip.Opening += contextMenuStrip_Opening;
			tSMenuItemProperties.Image = Resources.gear;
			tSMenuItemProperties.Name = "tSMenuItemProperties";
			tSMenuItemProperties.Size = new Size(125, 22);
			tSMenuItemProperties.Text = "Свойства";
			tSMenuItemProperties.Click += tSMenuItemProperties_Click;
			tSMenuItemDelete.Name = "tSMenuItemDelete";
			tSMenuItemDelete.Size = new Size(125, 22);
			tSMenuItemDelete.Text = "Удалить";
			tSMenuItemDelete.Click += tSMenuItemDelete_Click;
			treeViewDrivers.AllowColumnReorder = true;
			treeViewDrivers.AllowDrop = true;
			treeViewDrivers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			treeViewDrivers.BackColor = SystemColors.Window;
			treeViewDrivers.BorderStyle = BorderStyle.FixedSingle;
			treeViewDrivers.Columns.Add(treeColumnSurname);
			treeViewDrivers.Columns.Add(treeColumnFirstName);
			treeViewDrivers.Columns.Add(treeColumnPatronymic);
			treeViewDrivers.Columns.Add(treeColumnPhone);
			treeViewDrivers.Columns.Add(treeColumnCode);
			treeViewDrivers.Columns.Add(treeColumnDescription);
			treeViewDrivers.Columns.Add(treeColumnSettings);
			treeViewDrivers.ContextMenuStrip = contextMenuStrip;
			treeViewDrivers.DefaultToolTipProvider = null;
			treeViewDrivers.DragDropMarkColor = Color.Black;
			treeViewDrivers.FullRowSelect = true;
			treeViewDrivers.LineColor = SystemColors.ControlDark;
			treeViewDrivers.Location = new Point(12, 28);
			treeViewDrivers.Model = null;
			treeViewDrivers.Name = "treeViewDrivers";
			treeViewDrivers.NodeControls.Add(nodeIcon);
			treeViewDrivers.NodeControls.Add(nodeTextBoxSurname);
			treeViewDrivers.NodeControls.Add(nodeTextBoxFirstName);
			treeViewDrivers.NodeControls.Add(nodeTextBoxPatronymic);
			treeViewDrivers.NodeControls.Add(nodeTextBoxPhone);
			treeViewDrivers.NodeControls.Add(nodeTextBoxCode);
			treeViewDrivers.NodeControls.Add(nodeTextBoxDescription);
			treeViewDrivers.SelectedNode = null;
			treeViewDrivers.SelectionMode = TreeSelectionMode.Multi;
			treeViewDrivers.Size = new Size(860, 521);
			treeViewDrivers.TabIndex = 4;
			treeViewDrivers.UseColumns = true;
			treeViewDrivers.ItemDrag += treeViewDrivers_ItemDrag;
			treeViewDrivers.NodeMouseDoubleClick += treeViewDrivers_NodeMouseDoubleClick;
			treeViewDrivers.ColumnClicked += treeViewDrivers_ColumnClicked;
			treeViewDrivers.Collapsed += treeViewDrivers_Collapsed;
			treeViewDrivers.Expanded += treeViewDrivers_Expanded;
			treeViewDrivers.DragDrop += treeViewDrivers_DragDrop;
			treeViewDrivers.DragEnter += treeViewDrivers_DragEnter;
			treeViewDrivers.KeyDown += treeViewDrivers_KeyDown;
			treeColumnSurname.Header = "Фамилия";
			treeColumnSurname.SortOrder = SortOrder.None;
			treeColumnSurname.TextAlign = HorizontalAlignment.Center;
			treeColumnSurname.TooltipText = null;
			treeColumnSurname.Width = 200;
			treeColumnFirstName.Header = "Имя";
			treeColumnFirstName.SortOrder = SortOrder.None;
			treeColumnFirstName.TextAlign = HorizontalAlignment.Center;
			treeColumnFirstName.TooltipText = null;
			treeColumnFirstName.Width = 150;
			treeColumnPatronymic.Header = "Отчество";
			treeColumnPatronymic.SortOrder = SortOrder.None;
			treeColumnPatronymic.TextAlign = HorizontalAlignment.Center;
			treeColumnPatronymic.TooltipText = null;
			treeColumnPatronymic.Width = 150;
			treeColumnPhone.Header = "Телефон";
			treeColumnPhone.SortOrder = SortOrder.None;
			treeColumnPhone.TextAlign = HorizontalAlignment.Center;
			treeColumnPhone.TooltipText = null;
			treeColumnPhone.Width = 150;
			treeColumnCode.Header = "Код";
			treeColumnCode.SortOrder = SortOrder.None;
			treeColumnCode.TextAlign = HorizontalAlignment.Center;
			treeColumnCode.TooltipText = null;
			treeColumnCode.Width = 150;
			treeColumnDescription.Header = "Описание";
			treeColumnDescription.IsVisible = false;
			treeColumnDescription.SortOrder = SortOrder.None;
			treeColumnDescription.TextAlign = HorizontalAlignment.Center;
			treeColumnDescription.TooltipText = null;
			treeColumnDescription.Width = 300;
			treeColumnSettings.Header = "⋮";
			treeColumnSettings.MaxColumnWidth = 20;
			treeColumnSettings.MinColumnWidth = 20;
			treeColumnSettings.SortOrder = SortOrder.None;
			treeColumnSettings.TextAlign = HorizontalAlignment.Center;
			treeColumnSettings.TooltipText = null;
			treeColumnSettings.Width = 20;
			nodeIcon.DataPropertyName = "Image";
			nodeIcon.LeftMargin = 1;
			nodeIcon.ParentColumn = treeColumnSurname;
			nodeIcon.ScaleMode = ImageScaleMode.Fit;
			nodeTextBoxSurname.DataPropertyName = "Text";
			nodeTextBoxSurname.IncrementalSearchEnabled = true;
			nodeTextBoxSurname.LeftMargin = 3;
			nodeTextBoxSurname.ParentColumn = treeColumnSurname;
			nodeTextBoxSurname.Trimming = StringTrimming.EllipsisWord;
			nodeTextBoxFirstName.DataPropertyName = "FirstName";
			nodeTextBoxFirstName.IncrementalSearchEnabled = true;
			nodeTextBoxFirstName.LeftMargin = 3;
			nodeTextBoxFirstName.ParentColumn = treeColumnFirstName;
			nodeTextBoxFirstName.Trimming = StringTrimming.EllipsisWord;
			nodeTextBoxPatronymic.DataPropertyName = "Patronymic";
			nodeTextBoxPatronymic.IncrementalSearchEnabled = true;
			nodeTextBoxPatronymic.LeftMargin = 3;
			nodeTextBoxPatronymic.ParentColumn = treeColumnPatronymic;
			nodeTextBoxPatronymic.Trimming = StringTrimming.EllipsisWord;
			nodeTextBoxPhone.DataPropertyName = "Phone";
			nodeTextBoxPhone.IncrementalSearchEnabled = true;
			nodeTextBoxPhone.LeftMargin = 3;
			nodeTextBoxPhone.ParentColumn = treeColumnPhone;
			nodeTextBoxPhone.Trimming = StringTrimming.EllipsisWord;
			nodeTextBoxCode.DataPropertyName = "Code";
			nodeTextBoxCode.IncrementalSearchEnabled = true;
			nodeTextBoxCode.LeftMargin = 3;
			nodeTextBoxCode.ParentColumn = treeColumnCode;
			nodeTextBoxCode.Trimming = StringTrimming.EllipsisWord;
			nodeTextBoxDescription.DataPropertyName = "Description";
			nodeTextBoxDescription.IncrementalSearchEnabled = true;
			nodeTextBoxDescription.LeftMargin = 3;
			nodeTextBoxDescription.ParentColumn = treeColumnDescription;
			nodeTextBoxDescription.Trimming = StringTrimming.EllipsisWord;
			saveFileDialog.DefaultExt = "xls";
			saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(884, 561);
			Controls.Add(treeViewDrivers);
			Controls.Add(toolStrip);
			KeyPreview = true;
			MinimumSize = new Size(900, 600);
			Name = "FormDrivers";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Водители";
			FormClosing += FormDrivers_FormClosing;
			Load += FormDrivers_Load;
			KeyDown += FormDrivers_KeyDown;
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Tree node for a driver group. Id is the group record's id, and Name keeps the bare name
		/// because Text later gets the count suffix; the node starts with the closed folder image.
		/// </summary>
		private class GroupNode : Node
		{
			public int Id { get; }

			public string Name { get; }

			public GroupNode(int id, string name)
				: base(name)
			{
				Id = id;
				Name = name;
				base.Image = FolderClosedImage;
			}
		}

		/// <summary>
		/// Tree node for a driver, holding copies of its fields taken when the tree was built; the
		/// node controls read them by property name. Text is the surname, and IsLeaf is true, so
		/// the node has no expand button.
		/// </summary>
		private class LeafNode : Node
		{
			public long Id { get; }

			public string Surname { get; }

			public string FirstName { get; }

			public string Patronymic { get; }

			public string Phone { get; }

			public string Code { get; }

			public string Description { get; }

			public override bool IsLeaf => true;

			public LeafNode(long id, string surname, string firstName, string patronymic, string phone, string code, string description)
				: base(surname)
			{
				Id = id;
				Surname = surname;
				FirstName = firstName;
				Patronymic = patronymic;
				Phone = phone;
				Code = code;
				Description = description;
			}
		}
	}
}
