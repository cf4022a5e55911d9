/*
 * Shows the group list as a folder tree built from parent ids, lets the user narrow it with the
 * toolbar search box, and returns the ids of the chosen groups. Load and every change of the
 * search text go through UpdateView, which replaces the whole tree model and resets the
 * expand/collapse button. That button's Tag holds the action its next click performs (true
 * expands, false collapses), and the Expanded and Collapsed handlers keep it in step with the
 * tree.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Properties;

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using System.ComponentModel;
using Dalrilin.UI.Controls;

namespace Dalrilin.UI 
{
	public partial class ObjectGroupSelectForm : Form 
	{
		private readonly IList<ObjectGroup> _groups;

		[Browsable(false)]
		public bool Multiselect 
		{
			get 
			{ return treeViewGroups.SelectionMode == TreeSelectionMode.Multi; }
			set 
			{ treeViewGroups.SelectionMode = value ? TreeSelectionMode.Multi : TreeSelectionMode.Single; }
		}

		/// <summary>
		/// The set keeps each id once, even when the same node is reached from more than one
		/// selected node.
		/// </summary>
		public HashSet<int> GetSelectedGroups()
		{
			var result = new HashSet<int>(
				treeViewGroups.AllNodes
					.Where(n => n.IsSelected)
					.SelectRecursive(n => n.Children)
					.Select(n => n.Tag)
					.OfType<GroupNode>()
					.Select(n => n.Id));

			return result;
		}

		public ObjectGroupSelectForm(IList<ObjectGroup> groups)
		{
			// A null list throws before any control is created.
			_groups = groups ?? throw new System.ArgumentNullException(nameof(groups));
			InitializeComponent();
			toolStrip.Renderer = new ToolstripRenderer();
		}

		private void ObjectGroupSelectForm_Load(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void UpdateView(string query = null)
		{
			treeViewGroups.BeginUpdate();
			treeViewGroups.Model = GetTreeModel(node => Filter(query, node));
			treeViewGroups.EndUpdate();
			// A freshly built model has no expanded nodes, so the button goes back to offering
			// expand.
			tSButtonExpandCollapse.Image = ExpandImage;
			tSButtonExpandCollapse.Tag = true;
		}

		private TreeModel GetTreeModel(System.Func<ObjectGroup, bool> filter)
		{
			var result = new TreeModel();
			var groupNodes = new Dictionary<int, GroupNode>();
			// Only groups without a ParentId become roots, so a group whose parent id matches no
			// group in the list never appears. A duplicate id throws in Dictionary.Add.
			foreach (var node in _groups.Where(g => !g.ParentId.HasValue).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
			{
				result.Nodes.Add(node);
				groupNodes.Add(node.Id, node);
				AddChildNodes(_groups, node, groupNodes);
			}

			var foundGroups = new HashSet<int>(_groups.Where(filter).Select(g => g.Id));
			// A node is dropped when neither it nor any node below it matches. For example, with A
			// > B > C and a sibling D under A, a query matching only C keeps A and B as the path
			// to C and removes D.
			var nodesToDelete = groupNodes.Values.Where(n => !foundGroups.Contains(n.Id) && !n.Nodes.SelectRecursive(nn => nn.Nodes).OfType<GroupNode>().Any(gn => foundGroups.Contains(gn.Id))).ToList();
			while (nodesToDelete.Count > 0)
			{
				foreach (var node in nodesToDelete)
				{
					node.Parent.Nodes.Remove(node);
					groupNodes.Remove(node.Id);
				}
				nodesToDelete = groupNodes.Values.Where(n => !foundGroups.Contains(n.Id) && !n.Nodes.SelectRecursive(nn => nn.Nodes).OfType<GroupNode>().Any(gn => foundGroups.Contains(gn.Id))).ToList();
			}
			return result;
		}

		private void AddChildNodes(IList<ObjectGroup> groups, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
		{
			foreach (var node in groups.Where(g => g.ParentId == parentNode.Id).OrderBy(g => g.Name).Select(g => new GroupNode(g.Id, g.Name)))
			{
				parentNode.Nodes.Add(node);
				groupNodes.Add(node.Id, node);
				AddChildNodes(groups, node, groupNodes);
			}
		}

		private bool Filter(string query, ObjectGroup group)
		{
			return query.Filter(new[] { group.Name?.Comparable() });
		}

		private void tSButtonExpandCollapse_Click(object sender, System.EventArgs e)
		{
			// The designer sets Tag to an empty string, so a click before the first UpdateView
			// does nothing.
			var expand = tSButtonExpandCollapse.Tag as bool?;
			if (expand is bool)
			{
				if (expand.Value)
					treeViewGroups.ExpandAll();
				else
					treeViewGroups.CollapseAll();
			}
		}

		private void treeViewGroups_Expanded(object sender, TreeViewAdvEventArgs e)
		{
			if (e.Node.Tag is Node node && node.Nodes.Any())
			{
				node.Image = OpenedFolderImage;
				tSButtonExpandCollapse.Image = CollapseImage;
				tSButtonExpandCollapse.Tag = false;
			}
		}

		private void treeViewGroups_Collapsed(object sender, TreeViewAdvEventArgs e)
		{
			if (e.Node.Tag is Node node)
			{
				if (node.Nodes.Any())
				{
					node.Image = FolderImage;
					// The button returns to expand only when no node with children is still
					// expanded.
					if (!treeViewGroups.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded))
					{
						tSButtonExpandCollapse.Image = ExpandImage;
						tSButtonExpandCollapse.Tag = true;
					}
				}
			}
		}

		private void tSTextBoxFilter_TextChanged(object sender, System.EventArgs e)
		{
			// The text is put through Comparable, the same conversion Filter applies to group
			// names.
			var query = tSTextBoxFilter.TextBox?.Text?.Comparable();
			tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);
			UpdateView(query);
		}

		private void tSButtonRemoveFilter_Click(object sender, System.EventArgs e)
		{
			// Setting Text raises TextChanged, which rebuilds the tree without a filter.
			tSTextBoxFilter.Text = string.Empty;
			tSButtonRemoveFilter.Enabled = false;
		}

		private void treeViewGroups_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			// Only a leaf closes the dialog with OK.
			if (!e.Node.Children.Any())
				DialogResult = DialogResult.OK;
		}
	} //class ObjectGroupSelectForm
} //namespace Dalrilin.UI
