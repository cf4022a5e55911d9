/*
 * Shows trailers and their groups as a tree, lets users with edit rights create, edit, delete and
 * drag them between groups, and filters, exports and lays out the tree. Every change goes through
 * Save, which saves the trailer unit of work and calls PerformChanged on the trailer repository;
 * the tree itself is rebuilt only in UpdateView, which the load handler and the repository's
 * Changed handler call. UpdateView builds a fresh TreeModel from both repositories through
 * GetTreeModel, so node objects never outlive a rebuild. The ids of expanded groups are kept in
 * _expandedGroups so that expansion survives each rebuild. Column layout is captured on load as
 * defaults and saved per user under the key "trailers:tree" when the form closes.
 */
using Aga.Controls.Tree;
using Dalrilin.Domain;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Converters;
using Dalrilin.UI.Mappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Properties;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Форма прицепов
    /// </summary>
    public partial class FormTrailers : Form
    {
        #region Properties

        /// <summary>
        /// Минимальное количество найденных узлов для дополнительного позиционирования
        /// </summary>
        private const int MinNumberOfFoundNodes = 10;
        
        /// <summary>
        /// Раскрытые группы
        /// </summary>
        private readonly HashSet<int> _expandedGroups = new HashSet<int>();

        #endregion

        #region Fields

        /// <summary>
        /// Агрегированный сервис
        /// </summary>
        private readonly IUiAggregateService _uiService;

        /// <summary>
        /// Репозиторий прицепов
        /// </summary>
        private readonly ITrailerRepository _trailerRepository;
        
        /// <summary>
        /// Репозиторий групп прицепов
        /// </summary>
        private readonly ITrailerGroupRepository _trailerGroupRepository;

        /// <summary>
        /// Словарь ключей настроек колонок дерева
        /// </summary>
        private Dictionary<TreeColumn, string> _treeColumnKeys;

        /// <summary>
        /// Настройки по умолчанию
        /// </summary>
        private GridSettings _defaultSettings;

        #endregion

        #region Constructor

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="uiService">Агрегированный сервис</param>
        public FormTrailers(IUiAggregateService uiService)
        {
            // Both repositories come from the same unit of work, so the SaveTrailers call in Save
            // covers changes made through either one.
            _uiService = uiService;
            _trailerRepository = uiService.TrailerUnitOfWork.TrailerRepository;
            _trailerGroupRepository = uiService.TrailerUnitOfWork.TrailerGroupRepository;

            // Must run before InitTreeColumnKeys, because the column fields are null until the
            // designer code creates them.
            InitializeComponent();

            // If this ran before InitializeComponent, every key would be null and the Dictionary
            // initializer would throw ArgumentNullException.
            InitTreeColumnKeys();
            // The renderer is replaced after InitializeComponent so that it is applied to the tool
            // strip the designer has just built.
            toolStrip.Renderer = new ToolstripRenderer();
        }

        /// <summary>
        /// Инициализация ключей настроек колонок дерева
        /// </summary>
        private void InitTreeColumnKeys()
        {
            // Only the three data columns have keys here; treeColumnSettings, the fixed-width
            // column with the "⋮" header, is left out, so it gets no key in captured or applied
            // settings.
            _treeColumnKeys = new Dictionary<TreeColumn, string>
            {
                { treeColumnName, "name" },
                { treeColumnCode, "code" },
                { treeColumnDescription, "description" }
            };
        }
        #endregion

        #region Events

        /// <summary>
        /// These images are static and shared by every node; GroupNode sets FolderClosedImage in
        /// its constructor, and the expand and collapse handlers swap between the two folder
        /// images.
        /// </summary>
        private static readonly Image FolderClosedImage = Resources.folder;
        private static readonly Image FolderOpenImage = Resources.opened_folder;
        protected static readonly Image DefaultTrailerImage = Resources.trailer;
        private static readonly Image ExpandButtonImage = Resources.toggle_expand;
        private static readonly Image CollapseButtonImage = Resources.toggle;
        
        #region Form events
        /// <summary>
        /// Событие - загрузки формы прицепов
        /// </summary>
        private void FormTrailers_Load(object sender, EventArgs e)
        {
            // The same TrailersEdit flag is checked again in the context menu, the Delete key and
            // double-click handlers, so users without it can only view, filter and export.
            tSButtonNewTrailer.Enabled = _uiService.ACL.AccountACL.TrailersEdit;
            tSButtonNewGroup.Enabled = _uiService.ACL.AccountACL.TrailersEdit;
            treeViewTrailers.AllowDrop = _uiService.ACL.AccountACL.TrailersEdit;

            // Settings are loaded before the first UpdateView so the tree is first drawn with the
            // user's column layout.
            LoadViewSettings();
            UpdateView();

            // The subscription is made after the first UpdateView and removed in FormClosing, so
            // repository changes rebuild the tree only while the form is open.
            _trailerRepository.Changed += TrailerRepository_Changed;
        }

        /// <summary>
        /// Обработка изменения репозитория прицепов
        /// </summary>
        private void TrailerRepository_Changed(object s, EventArgs ev)
        {
            // While a filter is active, clearing the filter box raises TextChanged, and that
            // handler already calls UpdateView with an empty query; the return stops a second
            // rebuild. So any change to the repository also drops the current search.
            if (tSButtonRemoveFilter.Enabled)
            {
                tSButtonRemoveFilter.PerformClick();
                return;
            }
            UpdateView();
        }

        /// <summary>
        /// Событие - закрытия формы прицепов
        /// </summary>
        private void FormTrailers_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form unsubscribes before saving settings so that a repository change raised
            // while the form closes no longer reaches this handler.
            _trailerRepository.Changed -= TrailerRepository_Changed;
            // The layout the user has now, including column order and visibility, becomes the
            // stored settings; a failure to store it is swallowed in PersistViewSettings.
            PersistViewSettings(treeViewTrailers.CaptureSettings(_treeColumnKeys));
        }

        /// <summary>
        /// Обработка нажатия клавиши - закрытия формы прицепов
        /// </summary>
        private void FormTrailers_KeyDown(object sender, KeyEventArgs e)
        {
            // With KeyPreview set in the designer, the form sees Escape before the tree does;
            // setting DialogResult closes the form when it is shown as a dialog.
            if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel;
        }

        #endregion

        #endregion

        #region Methods

        #region ViewingModes

        /// <summary>
        /// Rebuilds the whole tree from the repositories. A null or blank query means no search:
        /// matches are then not forced into view and empty groups are kept.
        /// </summary>
        private void UpdateView(string query = null)
        {
            treeViewTrailers.BeginUpdate();
            // The filter only decides which trailers are added; every reachable group is always
            // built, and with a query the groups left empty are removed below.
            treeViewTrailers.Model = GetTreeModel(trailer => Filter(query, trailer));
            treeViewTrailers.EndUpdate();

            // This counts the leaf nodes in the rebuilt tree, so the label shows how many trailers
            // passed the filter, not how many the repository holds.
            var nodes = treeViewTrailers.AllNodes.Where(n => n.Tag is LeafNode).ToList();
            tSLabelInfo.Text = string.Format("Прицепов: {0}", nodes.Count);

            if (!string.IsNullOrWhiteSpace(query))
            {
                // With a query, groups that hold no match are removed by RemoveEmptyGroups,
                // leaving only the paths to the trailers that were found.
                treeViewTrailers.RemoveEmptyGroups();

                // With a small result set each match is made visible, which expands its ancestor
                // groups; for example 7 matches are all shown, while 25 matches stay inside
                // collapsed groups. The constant is 10, and the test is inclusive.
                if (nodes.Count <= MinNumberOfFoundNodes)
                {
                    nodes.ForEach(n => treeViewTrailers.EnsureVisible(n));
                }
            }

            // The rebuilt model has all groups collapsed, so groups the user had open are expanded
            // again by id. Each Expand raises treeViewTrailers_Expanded, which sets the
            // open-folder image and adds the id to _expandedGroups again.
            foreach (var node in treeViewTrailers.AllNodes.Where(n => n.Tag is GroupNode))
            {
                if (_expandedGroups.Contains(((GroupNode)node.Tag).Id))
                {
                    node.Expand();
                }
            }

            // The button state is derived from the tree, not from _expandedGroups: if no node with
            // children is expanded, Tag true means the next click expands all, otherwise false
            // means it collapses all.
            var isCollapsed = !treeViewTrailers.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded);
            if (isCollapsed)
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

        #endregion

        #region TreeModel

        /// <summary>
        /// Построение модели дерева
        /// </summary>
        /// <param name="filter">Предикат фильтрации</param>
        /// <returns></returns>
        private TreeModel GetTreeModel(Func<Trailer, bool> filter)
        {
            // Builds the groups first and keeps every group in groupNodes by id, so trailers can
            // then be attached to their group in a single pass.
            var trailerModel = new TreeModel();
            var groupNodes = new Dictionary<int, GroupNode>();
            // Only groups without a ParentId start a branch; nested groups are added by
            // AddChildNodes. A group whose chain of parents never reaches a root group is never
            // added, and neither are its trailers.
            foreach (var groupNode in _trailerGroupRepository.GetAll()
                .Where(g => !g.ParentId.HasValue)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                trailerModel.Nodes.Add(groupNode);
                groupNodes.Add(groupNode.Id, groupNode);
                // The recursion goes depth first, and groupNodes.Add throws ArgumentException if
                // the same group id is reached twice.
                AddChildNodes(_trailerGroupRepository, groupNode, groupNodes);
            }

            // Trailers are grouped by ParentId and sorted by name within each group; the order in
            // which the groups are processed does not matter, since each group only adds to its
            // own parent node.
            foreach (var trailers in _trailerRepository.GetAll().Where(filter).GroupBy(driver => driver.ParentId))
            {
                var sortedTrailers = trailers.OrderBy(g => g.Name);
                foreach (var trailer in sortedTrailers)
                {
                    var trailerNode = new LeafNode(trailer.Id, trailer.Name, trailer.Code, trailer.Description);
                    var parentId = trailer.ParentId;
                    // A trailer without a ParentId goes at the top level, after all root groups,
                    // because groups are added first.
                    if (parentId == null)
                    {
                        trailerModel.Nodes.Add(trailerNode);
                    }
                    else if (groupNodes.ContainsKey(parentId.Value))
                    {
                        // A trailer whose ParentId is not in groupNodes, for example one whose
                        // group is not reachable from a root group, matches neither branch and is
                        // left out of the tree.
                        groupNodes[parentId.Value].Nodes.Add(trailerNode);
                    }
                }
            }

            // Обновляем количество для групп
            foreach (var groupNode in groupNodes.Values)
            {
                // Text is what nodeTextBoxName shows, while Name keeps the plain group name so the
                // label can be rebuilt later; a group named "Tents" for which CountLeaves returns
                // 4 shows "Tents (4)".
                groupNode.Text = string.Format("{0} ({1})", groupNode.Name, groupNode.CountLeaves());
            }

            return trailerModel;
        }

        /// <summary>
        /// Построить дочерние узлы
        /// </summary>
        /// <param name="trailerGroupRepository">Репозиторий</param>
        /// <param name="parentNode">Родительский узел для построения дочерних элементов</param>
        /// <param name="groupNodes">Группы элементов</param>
        private void AddChildNodes(ITrailerGroupRepository trailerGroupRepository, GroupNode parentNode, IDictionary<int, GroupNode> groupNodes)
        {
            // Each call asks the repository for all groups again and keeps the children of
            // parentNode sorted by name, so the repository is read once per group in the tree.
            foreach (var groupNode in trailerGroupRepository.GetAll()
                .Where(g => g.ParentId == parentNode.Id)
                .OrderBy(g => g.Name)
                .Select(g => new GroupNode(g.Id, g.Name)))
            {
                parentNode.Nodes.Add(groupNode);
                groupNodes.Add(groupNode.Id, groupNode);
                AddChildNodes(trailerGroupRepository, groupNode, groupNodes);
            }
        }

        /// <summary>
        /// Matches a trailer against the query using only its Name and Code; either can be null,
        /// and the null-conditional call then puts null into the array instead of throwing.
        /// </summary>
        private bool Filter(string query, Trailer trailer)
        {
            var fields = new[]
            {
                trailer.Name?.Comparable(),
                trailer.Code?.Comparable()
            };

            // Whether a trailer matches is decided by the Filter extension on the query string;
            // the fields are normalized with Comparable, as the query is in the filter box
            // handler.
            return query.Filter(fields);
        }
        #endregion

        #region TreeEvents

        /// <summary>
        /// Развернуть / Свернуть все узлы в дереве
        /// </summary>
        private void tSButtonExpandCollapse_Click(object sender, EventArgs e)
        {
            // Tag is set to a bool by UpdateView and by the expand and collapse handlers; the
            // designer sets it to an empty string, so until the first UpdateView a click does
            // nothing.
            if (tSButtonExpandCollapse.Tag is bool)
            {
                var result = (bool)tSButtonExpandCollapse.Tag;
                if (result)
                {
                    treeViewTrailers.ExpandAll();
                }
                else
                {
                    treeViewTrailers.CollapseAll();
                }
            }
        }

        /// <summary>
        /// Событие раскрытия ветки
        /// </summary>
        private void treeViewTrailers_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            // Groups without children are ignored, which matches the test UpdateView uses.
            // Expanding any group switches the button to collapse-all, since at least one group is
            // now open.
            if (e.Node.Tag is GroupNode node && node.Nodes.Any())
            {
                node.Image = FolderOpenImage;
                _expandedGroups.Add(node.Id);
                
                tSButtonExpandCollapse.Image = CollapseButtonImage;
                tSButtonExpandCollapse.Tag = false;
            }
        }

        /// <summary>
        /// Событие закрытия ветки
        /// </summary>
        private void treeViewTrailers_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            // The button only goes back to expand-all after a full check finds no expanded node
            // with children; collapsing one group while others stay open leaves it on
            // collapse-all.
            if (e.Node.Tag is GroupNode node && node.Nodes.Any())
            {
                node.Image = FolderClosedImage;
                _expandedGroups.Remove(node.Id);

                var isCollapsed = !treeViewTrailers.AllNodes.Where(n => n.Children.Any()).Any(n => n.IsExpanded);
                if (isCollapsed)
                {
                    tSButtonExpandCollapse.Image = ExpandButtonImage;
                    tSButtonExpandCollapse.Tag = true;
                }
            }
        }

        /// <summary>
        /// Обработка нажатий клавиш окна просмотра
        /// </summary>
        private void treeViewTrailers_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Space toggles only group nodes; on a leaf, or with nothing selected, the
                // null-conditional test fails and nothing happens.
                case Keys.Space:
                    {
                        if (treeViewTrailers.SelectedNode?.Tag is GroupNode)
                        {
                            if (treeViewTrailers.SelectedNode.IsExpanded)
                            {
                                treeViewTrailers.SelectedNode.Collapse();
                            }
                            else
                            {
                                treeViewTrailers.SelectedNode.Expand();
                            }
                        }
                        break;
                    }
                // Delete reuses the context menu's delete logic, including its confirmation box,
                // but only for users with edit rights.
                case Keys.Delete:
                    {
                        if (_uiService.ACL.AccountACL.TrailersEdit)
                        {
                            tSMenuItemDelete.PerformClick();
                        }
                        break;
                    }
            }
        }
        #endregion

        #region TSButtonEvents
        /// <summary>
        /// Событие - фильтрация окна просмотра
        /// </summary>
        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The text is normalized with Comparable once, and that same value drives both the
            // reset button state and the rebuild, so whitespace-only text counts as no filter.
            var query = tSTextBoxFilter?.Text?.Comparable();
            tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);
            UpdateView(query);
        }

        /// <summary>
        /// Сброс фильтрации окна просмотра
        /// </summary>
        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the text raises TextChanged, which disables the reset button and calls
                // UpdateView with an empty query; that is how this handler rebuilds the view.
                tSTextBoxFilter.Text = string.Empty;
            }
            catch (Exception)
            {
                // If clearing the text throws, the tree is rebuilt here without a filter instead.
                UpdateView();
            }
            tSButtonRemoveFilter.Enabled = false;
        }

        /// <summary>
        /// Событие - создания нового прицепа
        /// </summary>
        private void tSButtonNewTrailer_Click(object sender, EventArgs e)
        {
            // The group list is read before the dialog opens, so the dialog offers the groups that
            // exist at that moment.
            var groups = _trailerGroupRepository.GetAll().ToArray();
            using (var form = new FormTrailerProperties(groups))
            {
                // For a new trailer, uniqueness is checked with only the code and the item type;
                // EditTrailers also passes the trailer's own id.
                form.IsUniqueCode = code =>
                {
                    return _uiService.UniquenessCheckService.IsUniqueCode(code, ItemType.Trailer);
                };

                if (form.ShowDialog(this) != DialogResult.OK) return;

                var i = new Trailer
                {
                    Name = form.TrailerName,
                    Code = form.TrailerCode,
                    ParentId = form.GroupId,
                    Description = form.TrailerDescription
                };
                // The new trailer is added, and then Save saves the unit of work and calls
                // PerformChanged; the node appears only once UpdateView runs.
                _trailerRepository.Add(i);
                Save();
            }
        }

        /// <summary>
        /// Создать новую группу прицепов (TSButtonNewGroup)
        /// </summary>
        private void tSButtonNewGroup_Click(object sender, EventArgs e)
        {
            // The group dialog gets the existing groups as the base ObjectGroup type; its result
            // is turned into a new TrailerGroup below.
            var groups = _trailerGroupRepository.GetAll().Cast<ObjectGroup>().ToArray();
            using (var form = new ObjectGroupEditForm(groups))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var group = form.Result.ToNewObjectGroup<TrailerGroup>();
                _trailerGroupRepository.Add(group);
                Save();
            }
        }

        /// <summary>
        /// Событие экспорта сетки на лист MS Excel (TSButtonExport)
        /// </summary>
        private void tSButtonExport_Click(object sender, EventArgs e)
        {
            // The suggested file name is "trailers_" followed by the current date and time to the
            // minute, and DefaultExt from the designer adds ".xls" when no extension is typed.
            saveFileDialog.FileName = $"trailers_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // The form caption is passed as the second argument together with the chosen path.
                treeViewTrailers.BuildExcelSheet(saveFileDialog.FileName, Text);
            }
            catch (Exception ex)
            {
                // The error box caption is the clicked item's text, and it is null if the sender
                // is not a ToolStripItem.
                var caption = (sender as ToolStripItem)?.Text;
                this.ShowError(caption, ex);
            }
        }
        #endregion

        #region ContextMenu
        /// <summary>
        /// Открытие контекстного меню для дерева трейлеров
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Without edit rights the menu never opens, so its two items can only be reached
            // through the Delete key, which checks the same flag.
            if (!_uiService.ACL.AccountACL.TrailersEdit)
            {
                e.Cancel = true;
                return;
            }

            // Grouping the selection by tag type separates groups from trailers; a mixed selection
            // gives two entries and an empty one gives none, and both fall through to the cancel
            // at the end.
            var selectedNodesByType = treeViewTrailers.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();
            if (selectedNodesByType.Count == 1)
            {
                var selectedNodes = selectedNodesByType.First();
                if (selectedNodes.Key == typeof(GroupNode))
                {
                    if (selectedNodes.Count() == 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства группы прицепов";
                        tSMenuItemProperties.Visible = true;
                    }
                    else if (selectedNodes.Count() > 1)
                    {
                        tSMenuItemProperties.Visible = false;
                    }

                    // Deleting groups is allowed only when every selected group has the same
                    // parent, so two subgroups of one group can be deleted together, but a root
                    // group and a subgroup cannot.
                    var deleteAvailable = selectedNodes.Select(n => n.Parent).GroupBy(n => n).Count() == 1;
                    tSMenuItemDelete.Enabled = deleteAvailable;
                    return;
                }
                if (selectedNodes.Key == typeof(LeafNode))
                {
                    if (selectedNodes.Count() == 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства прицепа";
                        tSMenuItemProperties.Visible = true;
                    }
                    else if (selectedNodes.Count() > 1)
                    {
                        tSMenuItemProperties.Text = tSMenuItemProperties.ToolTipText = "Свойства прицепов";
                        // With several trailers selected, the item text is changed to the plural
                        // form but the item is hidden, so only Delete is offered.
                        tSMenuItemProperties.Visible = false;
                    }
                    tSMenuItemDelete.Enabled = true;
                    return;
                }
            }
            // Reached for mixed, empty or otherwise unknown selections, so the menu does not open
            // for them.
            e.Cancel = true;
        }

        /// <summary>
        /// Вызов редактирования свойств прицепа (TSMenuItemProperties)
        /// </summary>
        private void tSMenuItemProperties_Click(object sender, EventArgs e)
        {
            // The menu state can be out of date if this is reached in another way, so the
            // selection is checked again here.
            var selectedNodesByType = treeViewTrailers.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();
            if (selectedNodesByType.Count != 1) return;
            var selectedNodes = selectedNodesByType.First();

            if (selectedNodes.Key == typeof(GroupNode))
            {
                if (selectedNodes.Count() == 1)
                {
                    // The group is read again from the repository by id, since the tree node holds
                    // only its id and name; a selection of several groups does nothing here.
                    var groupNode = _trailerGroupRepository.GetById(((GroupNode)selectedNodes.First().Tag).Id);
                    using (var form = new ObjectGroupEditForm(groupNode.ToValues()))
                    {
                        if (form.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }

                        form.Result.ApplyTo(groupNode);
                        _trailerGroupRepository.Edit(groupNode);
                        Save();
                    }
                }
            }
            else if (selectedNodes.Key == typeof(LeafNode))
            {
                // A single selected trailer gives one id here, and EditTrailers opens the dialog
                // only when exactly one id matches a trailer.
                var selectedIds = GetSelectedIds();
                if (!selectedIds.Any()) return;

                EditTrailers(selectedIds);
            }
        }

        /// <summary>
        /// Удалить элемент из дерева (TSMenuItemDelete)
        /// </summary>
        private void tSMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Same type-based split as in contextMenuStrip_Opening, because the Delete key reaches
            // this handler without opening the menu.
            var selectedNodesByType = treeViewTrailers.SelectedNodes.GroupBy(n => n.Tag.GetType()).ToList();
            if (selectedNodesByType.Count != 1)
            {
                return;
            }

            var selectedNodes = selectedNodesByType.First();
            var nodesCount = selectedNodes.Count();

            if (selectedNodes.Key == typeof(GroupNode))
            {
                // The same-parent rule is checked again here, since the Delete key skips the
                // menu's check.
                var deleteAvailable = selectedNodes.Select(n => n.Parent).GroupBy(n => n).Count() == 1;
                if (deleteAvailable)
                {
                    var result = MessageBox.Show($"Вы действительно хотите удалить {nodesCount} {ValueSmartConverter.Case(nodesCount, "группу", "группы", "групп")} прицепов?",
                                    "Удалить группы прицепов",
                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (result == DialogResult.OK)
                    {
                        foreach (var groupNode in selectedNodes.Select(n => n.Tag).OfType<GroupNode>())
                        {
                            // The parent is read before the node is removed. A root group's parent
                            // is the model's root node, so here it is not null.
                            var parentNode = groupNode.Parent;
                            parentNode.Nodes.Remove(groupNode);

                            // Children are copied to an array first, because setting Parent moves
                            // each one out of groupNode.Nodes while the loop runs. They move up
                            // one level rather than being deleted, but only in the tree; no
                            // repository entity is changed for them.
                            foreach (var node in groupNode.Nodes.ToArray())
                            {
                                node.Parent = parentNode;
                            }

                            // GetById is checked for null so that a group already gone from the
                            // repository is skipped instead of passed to Delete.
                            var group = _trailerGroupRepository.GetById(groupNode.Id);
                            if (group != null)
                            {
                                _trailerGroupRepository.Delete(group);
                            }
                        }
                        Save();
                    }
                }
            }
            else if (selectedNodes.Key == typeof(LeafNode))
            {
                var result = MessageBox.Show(
                    $"Вы действительно хотите удалить {nodesCount} {ValueSmartConverter.Case(nodesCount, "прицеп", "прицепа", "прицепов")}?",
                    "Удалить прицепы", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (result == DialogResult.OK)
                {
                    foreach (var leafNode in selectedNodes.Select(n => n.Tag).OfType<LeafNode>())
                    {
                        var parentNode = leafNode.Parent;
                        // Nodes are removed from the tree at once so the view changes before Save;
                        // the entity is deleted only if the repository still has it.
                        parentNode.Nodes.Remove(leafNode);
                        
                        var trailer = _trailerRepository.GetById(leafNode.Id);
                        if (trailer != null)
                        {
                            _trailerRepository.Delete(trailer);
                        }
                    }

                    // Every group label is recounted, because a removed trailer can belong to
                    // several nested groups at once.
                    foreach (var node in treeViewTrailers.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
                    {
                        node.Text = $"{node.Name} ({node.CountLeaves()})";
                    }

                    Save();
                }
            }
        }
        #endregion

        #region TreeViewDragDropEvents
        
        /// <summary>
        /// Событие - при перетаскивании прицепов в окне
        /// </summary>
        private void treeViewTrailers_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Dragging starts only with the left button, for a selection of a single node type
            // whose nodes all share one parent; any other selection cannot be dragged at all.
            if (e.Button == MouseButtons.Left)
            {
                // For this tree, e.Item is the array of dragged TreeNodeAdv objects, and the drop
                // handler reads back the same type from the drag data.
                var nodes = ((TreeNodeAdv[])e.Item).GroupBy(n => n.Tag.GetType()).ToList();
                if (nodes.Count == 1)
                {
                    var firstGroup = nodes.First();
                    if (firstGroup.Select(n => n.Parent).GroupBy(n => n).Count() == 1)
                    {
                        DoDragDrop(e.Item, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Событие - при вводе объекта в дерево
        /// </summary>
        private void treeViewTrailers_DragEnter(object sender, DragEventArgs e)
        {
            // Every drop is accepted with the effect the source offers, which is Move; AllowDrop
            // was set from the edit right at load.
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Событие - при "бросании" объекта в дерево
        /// </summary>
        private void treeViewTrailers_DragDrop(object sender, DragEventArgs e)
        {
            // The user confirms before the data is checked, so cancelling leaves both the tree and
            // the repositories unchanged.
            if (MessageBox.Show("Подтвердите перемещение", "Перемещение прицепов", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // GetData returns null when the dragged data is not a TreeNodeAdv array, for example a
            // file dragged from outside, and the drop is then ignored.
            var nodes = e.Data.GetData(typeof(TreeNodeAdv[]));
            if (nodes == null)
            {
                return;
            }

            var model = (TreeModel) treeViewTrailers.Model;
            // DropPosition gives the node under the cursor and where it falls relative to that
            // node. A null node means the drop was on empty space, and everything moves to the top
            // level.
            var node = treeViewTrailers.DropPosition.Node;

            if (node != null)
            {
                var groupNode = node.Tag as GroupNode;
                if (groupNode != null)
                {
                    // Dropping onto a group changes anything only when the drop is Inside it; a
                    // drop before or after a group moves nothing, though labels are still
                    // recounted and Save still runs.
                    if (treeViewTrailers.DropPosition.Position == NodePosition.Inside)
                    {
                        foreach (var pair in ((TreeNodeAdv[])nodes).Select(n => new { Node = n, GroupNode = n.Tag as GroupNode }).Where(n => n.GroupNode != null))
                        {
                            // A group is not moved into itself, nor into one of its own
                            // descendants: CheckParentChildRelationship returns true when the
                            // target lies below the dragged group.
                            if (pair.Node != node && !CheckParentChildRelationship(pair.Node, node))
                            {
                                pair.GroupNode.Parent = groupNode;
                                // The target is expanded so the moved nodes can be seen; this
                                // raises treeViewTrailers_Expanded, which records the group id.
                                treeViewTrailers.DropPosition.Node.IsExpanded = true;

                                var tGroup = _trailerGroupRepository.GetById(pair.GroupNode.Id);
                                if (tGroup != null)
                                {
                                    tGroup.ParentId = groupNode.Id;
                                    _trailerGroupRepository.Edit(tGroup);
                                }
                            }
                        }

                        // Trailers need no cycle check and are always moved into the target group.
                        foreach (var leafNode in ((TreeNodeAdv[])nodes).Select(n => n.Tag).OfType<LeafNode>())
                        {
                            leafNode.Parent = groupNode;
                            treeViewTrailers.DropPosition.Node.IsExpanded = true;

                            var tTrailer = _trailerRepository.GetById(leafNode.Id);
                            if (tTrailer != null)
                            {
                                tTrailer.ParentId = groupNode.Id;
                                _trailerRepository.Edit(tTrailer);
                            }
                        }
                    }
                }
                else
                {
                    var leafNode = node.Tag as LeafNode;
                    if (leafNode != null)
                    {
                        // Dropping on a trailer makes the dragged items its siblings. Their new
                        // ParentId is read from the repository record of the target trailer, not
                        // from the tree, and it is null if that trailer is at the top level or no
                        // longer exists.
                        var parentNodeId = _trailerRepository.GetById(leafNode.Id)?.ParentId;

                        foreach (var pair in ((TreeNodeAdv[])nodes).Select(n => new { Node = n, GroupNode = n.Tag as GroupNode }).Where(n => n.GroupNode != null))
                        {
                            if (!CheckParentChildRelationship(pair.Node, node))
                            {
                                // The node is detached first and then added to the target's parent
                                // collection; model.Nodes is used when the target has no parent
                                // node.
                                var parentNode = pair.GroupNode.Parent;
                                parentNode.Nodes.Remove(pair.GroupNode);
                                (leafNode.Parent?.Nodes ?? model.Nodes).Add(pair.GroupNode);

                                var tGroup = _trailerGroupRepository.GetById(pair.GroupNode.Id);
                                if (tGroup != null)
                                {
                                    tGroup.ParentId = parentNodeId;
                                    _trailerGroupRepository.Edit(tGroup);
                                }
                            }
                        }

                        foreach (var trailer in ((TreeNodeAdv[])nodes).Select(n => n.Tag).OfType<LeafNode>())
                        {
                            var parentNode = trailer.Parent;
                            parentNode.Nodes.Remove(trailer);
                            (leafNode.Parent?.Nodes ?? model.Nodes).Add(trailer);

                            var tTrailer = _trailerRepository.GetById(trailer.Id);
                            if (tTrailer != null)
                            {
                                tTrailer.ParentId = parentNodeId;
                                _trailerRepository.Edit(tTrailer);
                            }
                        }
                    }
                }
            }
            else
            {
                // Dropping on empty space moves every dragged group and trailer to the top level
                // and clears its ParentId.
                foreach (var groupNode in ((TreeNodeAdv[])nodes).Select(n => n.Tag).OfType<GroupNode>())
                {
                    var parentNode = groupNode.Parent;
                    parentNode.Nodes.Remove(groupNode);
                    model.Nodes.Add(groupNode);

                    var group = _trailerGroupRepository.GetById(groupNode.Id);
                    if (group != null)
                    {
                        group.ParentId = null;
                        _trailerGroupRepository.Edit(group);
                    }
                }
                foreach (var leafNode in ((TreeNodeAdv[])nodes).Select(n => n.Tag).OfType<LeafNode>())
                {
                    var parentNode = leafNode.Parent;
                    parentNode.Nodes.Remove(leafNode);
                    model.Nodes.Add(leafNode);

                    var trailer = _trailerRepository.GetById(leafNode.Id);
                    if (trailer != null)
                    {
                        trailer.ParentId = null;
                        _trailerRepository.Edit(trailer);
                    }
                }
            }
            
            // Labels are rebuilt for all groups after any kind of drop, because both the old and
            // the new ancestors have changed counts.
            foreach (var groupNode in treeViewTrailers.AllNodes.Select(n => n.Tag).OfType<GroupNode>())
            {
                groupNode.Text = $"{groupNode.Name} ({groupNode.CountLeaves()})";
            }

            // Repository edits from the whole drop are saved together in this single Save.
            Save();
        }

        /// <summary>
        /// Returns true when childNode appears anywhere below parentNode, searching its children
        /// depth first; a node is not counted as its own descendant.
        /// </summary>
        private bool CheckParentChildRelationship(TreeNodeAdv parentNode, TreeNodeAdv childNode)
        {
            foreach (var node in parentNode.Children)
            {
                if (node == childNode)
                {
                    return true;
                }
                // The recursion goes down only through nodes that have children, and stops at the
                // first match.
                if (node.Children != null && node.Children.Count > 0 && CheckParentChildRelationship(node, childNode))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region ViewSettings

        /// <summary>
        /// Загрузка настроек колонок
        /// </summary>
        private void LoadViewSettings()
        {
            // Загружаем настройки по умолчанию
            _defaultSettings = treeViewTrailers.CaptureSettings(_treeColumnKeys);
            
            // Загружаем настройки пользователя
            var userSettings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
            // User settings are applied only if an entry for "trailers:tree" exists; otherwise the
            // designer layout stays, and that same layout was captured above as the default.
            if (userSettings.Ui.Grids.TryGetValue("trailers:tree", out GridSettings settings))
            {
                // Columns are matched through _treeColumnKeys, so only the name, code and
                // description columns are covered.
                treeViewTrailers.ApplySettings(settings, _treeColumnKeys);
            }
        }

        /// <summary>
        /// Сохранение настроек колонок
        /// </summary>
        private void PersistViewSettings(GridSettings gridSettings)
        {
            try
            {
                // User settings are read, changed and written back as a whole, and any exception
                // is swallowed so that closing the form or resetting the view still succeeds.
                var settings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
                settings.Ui.Grids["trailers:tree"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(settings);
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Сброс настроек до настроек по умолчанию
        /// </summary>
        private void ResetViewSettings()
        {
            // The defaults are stored first and then applied, so the reset layout is also what the
            // next load finds.
            PersistViewSettings(_defaultSettings);
            treeViewTrailers.ApplySettings(_defaultSettings, _treeColumnKeys);
        }
        #endregion

        /// <summary>
        /// Событие - нажатие на колонку в TreeView - для отображения свойств колонки
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Объект события</param>
        private void treeViewTrailers_ColumnClicked(object sender, TreeColumnEventArgs e)
        {
            // Only the "⋮" settings column opens this menu; clicks on the other headers do nothing
            // here.
            if (e.Column != treeColumnSettings) return;

            // A new menu is built on every click, so the check marks always show the columns'
            // current visibility.
            var menu = new ContextMenuStrip();
            foreach (TreeColumn column in treeViewTrailers.Columns)
            {
                if (column != e.Column)
                {
                    // Each item keeps its column in Tag, and CheckOnClick lets a click flip
                    // Checked, which in turn sets the column's IsVisible through the handler
                    // below.
                    var menuItem = new ToolStripMenuItem(column.Header) { CheckOnClick = true, Checked = column.IsVisible, Tag = column };
                    menuItem.CheckedChanged += (o, _) =>
                    {
                        var item = o as ToolStripMenuItem;
                        var treeColumn = item?.Tag as TreeColumn;
                        if (treeColumn != null)
                        {
                            treeColumn.IsVisible = item.Checked;
                        }
                    };
                    menu.Items.Add(menuItem);
                }
            }

            // Добавить разделитель
            menu.Items.Add(new ToolStripSeparator());

            // Пункт меню для показа всех колонок
            var showAllItem = new ToolStripMenuItem("Показать все колонки");
            // Makes every data column visible, leaving the settings column as it is.
            showAllItem.Click += (_, __) =>
            {
                foreach (TreeColumn column in treeViewTrailers.Columns)
                {
                    if (column != treeColumnSettings)
                    {
                        column.IsVisible = true;
                    }
                }
            };
            menu.Items.Add(showAllItem);
            
            // Пункт меню для сброса к настройкам по умолчанию
            var resetViewItem = new ToolStripMenuItem("Сбросить вид");
            // Resets to the layout captured in LoadViewSettings before the user's settings were
            // applied.
            resetViewItem.Click += (_, __) =>
            {
                ResetViewSettings();
            };
            menu.Items.Add(resetViewItem);

            // Показать меню
            var pos = treeViewTrailers.PointToClient(MousePosition);
            // The menu opens at the mouse position, converted to the tree's client coordinates.
            menu.Show(treeViewTrailers, pos);
        }

        /// <summary>
        /// Изменение свойств прицепа по двойному щелчку кнопки мыши
        /// </summary>
        private void treeViewTrailers_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // Double-click edits only a trailer, only with the left button and only with edit
            // rights; a double-click on a group is left to the tree.
            if (e.Node.Tag is LeafNode leafNode && e.Button == MouseButtons.Left && _uiService.ACL.AccountACL.TrailersEdit)
            {
                EditTrailers(new List<long> { leafNode.Id });
            }
        }

        #endregion

        /// <summary>
        /// Opens the properties dialog for exactly one trailer; a list that matches none, or more
        /// than one, returns without showing anything.
        /// </summary>
        private void EditTrailers(IList<long> identifiers)
        {
            var allTrailers = _trailerRepository.GetAll().ToList();
            // The ids are matched against all trailers in memory, so ids that no longer exist are
            // dropped here without an error.
            var trailers = allTrailers.Where(trailer => identifiers.Contains(trailer.Id)).ToList();

            var groups = _trailerGroupRepository.GetAll().ToList();
            using (var form = new FormTrailerProperties(groups))
            {
                // These returns happen inside the using block, so the dialog created above is
                // disposed without being shown.
                if (trailers.Count > 1)
                {
                    return;
                }

                var trailer = trailers.FirstOrDefault();
                if (trailer == null)
                {
                    return;
                }

                form.IsUniqueCode = code =>
                {
                    // The trailer's own id is passed along with the code, unlike when a new
                    // trailer is created.
                    return _uiService.UniquenessCheckService.IsUniqueCode(code, ItemType.Trailer, trailer.Id);
                };
                
                form.TrailerName = trailer.Name;
                form.TrailerCode = trailer.Code;
                form.GroupId = trailer.ParentId;
                form.TrailerDescription = trailer.Description;

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    trailer.Name = form.TrailerName;
                    trailer.Code = form.TrailerCode;
                    trailer.ParentId = form.GroupId;
                    trailer.Description = form.TrailerDescription;

                    // The entity is changed in place and then marked as edited; the tree shows the
                    // change only after UpdateView runs.
                    _trailerRepository.Edit(trailer);
                    Save();
                }
            }
        }

        /// <summary>
        /// Получить ID выделенных прицепов
        /// </summary>
        private IList<long> GetSelectedIds()
        {
            // Ids come from LeafNode tags on the selected nodes and on the nodes SelectRecursive
            // yields through Children; group tags are dropped by OfType.
            return treeViewTrailers.SelectedNodes
                .SelectRecursive(n => n.Children)
                .Select(n => n.Tag)
                .OfType<LeafNode>()
                .Select(n => n.Id)
                .ToList();
        }

        private void Save()
        {
            // The save comes first, and PerformChanged follows it; TrailerRepository_Changed,
            // subscribed at load, is the handler that rebuilds this form's tree.
            _uiService.TrailerUnitOfWork.SaveTrailers();
            _trailerRepository.PerformChanged();
        }

        /// <summary>
        /// Узел группы прицепов
        /// </summary>
        private class GroupNode : Node
        {
            public int Id { get; }

            /// <summary>
            /// The plain group name; the base Text gets the leaf count added, and this value is
            /// used whenever that label is rebuilt.
            /// </summary>
            public string Name { get; }

            public GroupNode(int id, string name) : base(name)
            {
                Id = id;
                Name = name;
                // Every group starts with the closed-folder image, which treeViewTrailers_Expanded
                // swaps for the open one.
                Image = FolderClosedImage;
            }
        }

        /// <summary>
        /// Узел прицепа
        /// </summary>
        private class LeafNode : Node
        {
            public long Id { get; }

            public string Name { get; }

            public string Code { get; }

            public string Description { get; }

            /// <summary>
            /// Reporting true tells the tree model this node can have no children, so no expand
            /// button is drawn for a trailer.
            /// </summary>
            public override bool IsLeaf
            {
                get { return true; }
            }

            /// <summary>
            /// Name is passed to the base constructor as Text, which nodeTextBoxName shows, while
            /// Code and Description feed the other two text columns.
            /// </summary>
            public LeafNode(long id, string name, string code, string description) : base(name)
            {
                Id = id;
                Name = name;
                Code = code;
                Description = description;
            }
        }
    }
}
