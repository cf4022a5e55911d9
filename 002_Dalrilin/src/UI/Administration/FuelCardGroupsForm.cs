/*
 * Shows fuel card groups in a read-only grid that can be filtered, with toolbar and context-menu
 * actions to create, edit, delete and block or unblock groups. Groups load once through the groups
 * repository into an in-memory list. Every filter change rebuilds the grid from that list, and
 * edits, deletes and lock changes update it in place instead of reloading. Lock button and menu
 * states are recomputed from the current selection and the ACL edit flag. Column layout is read
 * from user settings when the form loads and written back when it closes.
 */
using AutoMapper;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Mappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Modal-style window. Results are reported through DialogResult, and the form reads its
    /// services from the aggregate passed to the constructor.
    /// </summary>
    public class FuelCardGroupsForm : Form
    {
        private readonly IUiAggregateService _uiService;
        private readonly IAccountACL _permissions;
        private readonly IFuelCardCommands _cardCommands;
        private readonly IFuelCardGroupsRepository _cardGroupsRepository;

        /// <summary>
        /// Full, unfiltered list from the last load. It is the source for every filtered view, for
        /// the group totals in the status and for the name-uniqueness checks.
        /// </summary>
        private List<FuelCardGroup> _rows = new List<FuelCardGroup>();
        /// <summary>
        /// Grid layout captured before the saved settings are applied, so "Сбросить вид" can return
        /// to the designer layout.
        /// </summary>
        private GridSettings _defaultSettings;
        /// <summary>
        /// Load still running, if any; LoadView hands it back to callers instead of starting a
        /// second load.
        /// </summary>
        private Task _loadTask;

        /// <summary>
        /// The services are taken before InitializeComponent, so they are in place before any
        /// designer-wired handler can use them.
        /// </summary>
        public FuelCardGroupsForm(IUiAggregateService uiService)
        {
            _uiService = uiService;
            _permissions = uiService.ACL.AccountACL;
            _cardCommands = uiService.FuelCardCommands;
            _cardGroupsRepository = uiService.FuelCardGroupsRepository;

            InitializeComponent();
            dataGridView.ShowCellContextMenusOnMono();

            InitGridColumns();
            InitGridKeys();

            toolStrip.Renderer = new ToolstripRenderer();

            // Set after the designer has built the columns, so binding shows only those six
            // columns and adds none for other FuelCardGroup properties.
            dataGridView.AutoGenerateColumns = false;
        }

        #region Инициализация

        private void InitGridColumns()
        {
            // строка заголовка по центру
            dataGridView.ColumnHeadersDefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // колонка Группа по левому краю
            colName.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleLeft;

            // числовые колонки по правому краю
            colCardsActive.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            colCardsBlocked.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            colWeekSpent.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            colMonthSpent.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;

            // дата/время по центру
            colLastRefuelAt.DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Replaces the designer names (colName and the others) with these keys. Binding still goes
        /// through DataPropertyName, so only code that looks columns up by Name sees the change.
        /// </summary>
        private void InitGridKeys()
        {
            // DataPropertyName уже задан в дизайнере
            colName.Name = "group_name";
            colCardsActive.Name = "cards_active";
            colCardsBlocked.Name = "cards_blocked";
            colWeekSpent.Name = "spent_week";
            colMonthSpent.Name = "spent_month";
            colLastRefuelAt.Name = "last_refuel_at";
        }

        #endregion Инициализация

        #region Управление формой

        /// <summary>
        /// Saved layout is applied before any rows exist. The view is then built only after the
        /// load finishes, with no filter.
        /// </summary>
        private async void FormFuelCardGroups_Load(object sender, EventArgs e)
        {
            LoadViewSettings();
            await LoadView();
            UpdateView();
        }

        private void FormFuelCardGroups_FormClosing(object sender, FormClosingEventArgs e)
        {
            PersistViewSettings(dataGridView.CaptureSettings());
            Owner?.Activate();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape and F5 reach this handler even while
        /// the grid has focus. Exceptions are swallowed because an async void handler has no caller
        /// to pass them to.
        /// </summary>
        private async void FormFuelCardGroups_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Assigning DialogResult closes the form when it was opened with
                        // ShowDialog.
                        DialogResult = DialogResult.Cancel;
                        break;

                    case Keys.F5:
                        await LoadView();

                        // When a filter is active, clearing it empties the text box, and its
                        // TextChanged handler rebuilds the view. Otherwise the view is rebuilt
                        // directly. Either way the newly loaded rows become visible.
                        if (clearFilterButton.Enabled)
                            clearFilterButton.PerformClick();
                        else
                            UpdateView();

                        break;
                }
            }
            catch
            { }
        }

        #endregion Управление формой

        #region Загрузка и обновление данных

        /// <summary>
        /// Joins overlapping loads: if F5 is pressed while a load is still running, the second call
        /// awaits the same task rather than querying again.
        /// </summary>
        private Task LoadView()
        {
            if (_loadTask != null && !_loadTask.IsCompleted)
                return _loadTask;

            _loadTask = LoadViewCore();
            return _loadTask;
        }

        private async Task LoadViewCore()
        {
            // Toolbar and grid stay disabled for the whole query, so no action can run against a
            // half-loaded list.
            toolStrip.Enabled = false;
            dataGridView.Enabled = false;

            try
            {
                // The repository call runs through TaskRunner, and the rest of the method resumes
                // on the form after the await.
                var rows = await TaskRunner.Run(() => _cardGroupsRepository.GetAll());

                // The form may have been closed during the await. Touching controls after that
                // would fail, so the result is dropped.
                if (IsDisposed || !IsHandleCreated)
                    return;

                _rows = rows;

                toolStrip.Enabled = true;
                dataGridView.Enabled = true;

                // Set after the toolbar is re-enabled, so the create button's state follows the
                // ACL flag and not the toolbar as a whole.
                createGroupButton.Enabled = _permissions.FuelCardsEdit;
            }
            catch (Exception ex)
            {
                this.ShowError(Text, ex);
            }
        }

        /// <summary>
        /// A null query keeps every row. Otherwise a row stays if the query matches it in one of
        /// the visible columns. Rows are always sorted by Name, whatever order the user set before.
        /// </summary>
        private void UpdateView(string query = null)
        {
            var columns = dataGridView.GetVisibleColumns();

            var rows = _rows
                .Where(row => query == null || query.Filter(row, columns)) // query is already comparable
                .OrderBy(row => row.Name)
                .ToSortableBindingList();

            // Status is computed from the filtered rows first. The filter flag is true only for a
            // non-empty query.
            UpdateStatus(rows, !string.IsNullOrEmpty(query));

            dataGridView.DataSource = rows;
        }

        #endregion Загрузка и обновление данных

        #region Статус

        /// <summary>
        /// Group count is the filtered count. When filtered, the loaded total is passed as well.
        /// For example, 3 of 10 groups shown gives FormatMetric("Групп", 3, 10). Card totals come
        /// only from the rows shown.
        /// </summary>
        private void UpdateStatus(IList<FuelCardGroup> rows, bool isFiltered)
        {
            int total = _rows?.Count ?? 0;

            // An empty or missing list takes this branch and reports zero groups and zero cards,
            // keeping the total when filtered.
            if (rows == null || rows.Count == 0)
            {
                string groups = Helpers.StatusTextFormatter
                    .FormatMetric("Групп", 0, isFiltered ? (int?)total : null);

                string cards = Helpers.StatusTextFormatter
                    .FormatMetric("Карт", 0, null, "активных: 0");

                statusLabel.Text = groups + "; " + cards;
                return;
            }

            // Example: shown groups with 5 active and 1 blocked, and 2 active and 0 blocked, give
            // 8 cards with "активных: 7".
            int activeCards = rows.Sum(g => g.CardsActive);
            int blockedCards = rows.Sum(g => g.CardsBlocked);

            string groupsLabel = Helpers.StatusTextFormatter
                .FormatMetric("Групп", rows.Count, isFiltered ? (int?)total : null);

            string cardsLabel = Helpers.StatusTextFormatter
                .FormatMetric("Карт", activeCards + blockedCards, null,
                    $"активных: {activeCards}");

            statusLabel.Text = groupsLabel + "; " + cardsLabel;
        }

        #endregion Статус

        #region Обработка событий - Toolbar

        /// <summary>
        /// The text is normalised with Comparable before filtering, so UpdateView can compare it to
        /// row values directly. The clear button is enabled only while the query is non-empty.
        /// </summary>
        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            string query = filterTextBox.TextBox?.Text?.Comparable();

            clearFilterButton.Enabled = query.IsNotEmpty();

            UpdateView(query);
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            if (filterTextBox.TextBox == null)
                return;

            // Setting the text raises TextChanged, and that handler rebuilds the grid. This is why
            // other handlers use PerformClick here instead of calling UpdateView themselves.
            filterTextBox.Text = string.Empty;
            clearFilterButton.Enabled = false;
        }

        /// <summary>
        /// The button is disabled for the whole dialog and the save, so a second click cannot open
        /// another dialog or create twice. The finally block re-enables it.
        /// </summary>
        private async void createGroupButton_Click(object sender, EventArgs e)
        {
            try
            {
                createGroupButton.Enabled = false;

                using (var form = new ObjectGroupEditForm())
                {
                    // Uniqueness is checked against every loaded group, not only the filtered
                    // ones, after normalising both sides with Comparable.
                    form.IsGroupNameUnique = name =>
                    {
                        var key = name.Comparable();
                        return _rows.All(row => row.Name.Comparable() != key);
                    };

                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;

                    // The repository returns the created group, and that object is the one added
                    // to the master list.
                    var group = await TaskRunner.Run(() =>
                        _cardGroupsRepository.Create(
                            ObjectGroupMapper.ToNewObjectGroup<FuelCardGroup>(form.Result)));

                    _rows.Add(group);
                }

                // The filter is cleared if one is active, so the new group cannot be hidden by it.
                if (clearFilterButton.Enabled)
                    clearFilterButton.PerformClick();
                else
                    UpdateView();
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
            finally
            {
                createGroupButton.Enabled = true;
            }
        }

        /// <summary>
        /// Acts only on a single selected group for a user with edit rights. The branches follow
        /// the same card counts as GetLockButtonState, so the action matches the button label.
        /// </summary>
        private async void toggleLockButton_Click(object sender, EventArgs e)
        {
            try
            {
                toggleLockButton.Enabled = false;

                var selectedRows = dataGridView.GetSelectedRowsData<FuelCardGroup>();

                if (selectedRows.Count == 1 && _permissions.FuelCardsEdit)
                {
                    var group = selectedRows[0];

                    // A group with no cards has nothing to change, so the click only refreshes the
                    // button in finally.
                    if (group.CardsActive == 0 && group.CardsBlocked == 0)
                    {
                        // ничего не делать
                    }
                    else if (group.CardsActive > 0 && group.CardsBlocked == 0)
                    {
                        // Blocks every card in the group, stamped with the current local time and
                        // no end time. The in-memory group is then updated with ApplyBlockAll, not
                        // reloaded.
                        await TaskRunner.Run(() => _cardCommands
                            .SetBlockByGroup(group.Id, blockedAt: DateTime.Now, blockedUntil: null));

                        group.ApplyBlockAll();
                    }
                    else if (group.CardsBlocked > 0 && group.CardsActive == 0)
                    {
                        // Passing null for both times unblocks the group's cards, and
                        // ApplyUnblockAll then updates the in-memory group.
                        await TaskRunner.Run(() => _cardCommands
                            .SetBlockByGroup(group.Id, blockedAt: null, blockedUntil: null));

                        group.ApplyUnblockAll();
                    }
                    else
                    {
                        // Mixed state, for example 3 active and 2 blocked. The dialog's Yes blocks
                        // all cards, No unblocks all of them, and any other result changes
                        // nothing.
                        using (var dialog = new NormalizeLockDialog(group.CardsActive, group.CardsBlocked))
                        {
                            switch (dialog.ShowDialog(this))
                            {
                                case DialogResult.Yes:
                                    await TaskRunner.Run(() => _cardCommands
                                        .SetBlockByGroup(group.Id, blockedAt: DateTime.Now, blockedUntil: null));
                                    group.ApplyBlockAll();
                                    break;

                                case DialogResult.No:
                                    await TaskRunner.Run(() => _cardCommands
                                        .SetBlockByGroup(group.Id, blockedAt: null, blockedUntil: null));
                                    group.ApplyUnblockAll();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
            finally
            {
                // The button was disabled at the start, so it is re-enabled here from the current
                // selection, whether or not the action succeeded. The card counts in the status
                // follow the group's new counts.
                dataGridView.Refresh();
                UpdateStatus(dataGridView.DataSource as IList<FuelCardGroup>, clearFilterButton.Enabled);

                // Selection is read again here because the lock action changed the group's counts.
                // A group that was all active now gets the Unlock state.
                var selected = dataGridView.GetSelectedRowsData<FuelCardGroup>();
                var state = GetLockButtonState(selected);

                ApplyLockButtonState(state);
            }
        }

        /// <summary>
        /// Suggested name follows the pattern fuel_groups_ plus the year-month-day_hour-minute
        /// timestamp. The dialog's DefaultExt adds ".xls" when no extension is typed.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            saveFileDialog.FileName = $"fuel_groups_{DateTime.Now:yyyy-MM-dd_HH-mm}";

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                // Export works from the grid, not from _rows, and the form title is passed as
                // well.
                dataGridView.BuildExcelSheet(saveFileDialog.FileName, this.Text);
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
        }

        #endregion Обработка событий - Toolbar

        #region Обработка событий - DataGridView, меню колонок

        /// <summary>
        /// A right-click on an unselected data cell moves the selection there first, so the row
        /// menu acts on the row under the cursor. Right-clicking inside an existing multi-selection
        /// keeps it. Index -1 means a header.
        /// </summary>
        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex != -1 && e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                if ((sender as DataGridView)?[e.ColumnIndex, e.RowIndex] is DataGridViewCell cell
                    && !cell.Selected)
                {
                    cell.DataGridView.ClearSelection();
                    cell.DataGridView.CurrentCell = cell;
                    cell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Row headers (column -1) get no menu. Column headers (row -1) get the column menu. Data
        /// cells get the row menu only with edit rights, and otherwise no menu.
        /// </summary>
        private void dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;

            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = headerMenu;
            }
            else if (_permissions.FuelCardsEdit)
            {
                e.ContextMenuStrip = rowMenu;
            }
        }

        /// <summary>
        /// Edits exactly one selected group. It is also reached by double-click through
        /// PerformClick.
        /// </summary>
        private async void propertiesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_permissions.FuelCardsEdit && dataGridView.SelectedRows.Count > 0)
                {
                    var selectedRows = dataGridView.GetSelectedRowsData<FuelCardGroup>();

                    if (selectedRows.Count != 1)
                        return;

                    var fuelCardGroup = selectedRows.FirstOrDefault();

                    if (fuelCardGroup == null)
                        return;

                    using (var form = new ObjectGroupEditForm(fuelCardGroup.ToValues()))
                    {
                        // The edited group's own Id is left out of the check, so saving with its
                        // current name passes.
                        form.IsGroupNameUnique = name =>
                        {
                            var key = name.Comparable();

                            return !_rows.Any(row =>
                                row.Id != fuelCardGroup.Id
                                && row.Name.Comparable() == key);
                        };

                        if (form.ShowDialog(this) != DialogResult.OK)
                            return;

                        // The dialog result is written into the bound object before the save, so
                        // the grid shows the change once it is refreshed.
                        form.Result.ApplyTo(fuelCardGroup);

                        await TaskRunner.Run(() => _cardGroupsRepository.Update(fuelCardGroup));

                        dataGridView.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                // If the save failed, the bound object may already hold unsaved values. The list
                // is therefore reloaded from the repository and the current filter applied again.
                // Errors during that recovery are swallowed.
                this.ShowError((sender as ToolStripItem)?.Text, ex);

                try
                {
                    await LoadView();
                    UpdateView(filterTextBox.TextBox?.Text?.Comparable());
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Deletes every selected group after confirmation. Pressing Delete in the grid reaches it
        /// too, through PerformClick.
        /// </summary>
        private async void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_permissions.FuelCardsEdit && dataGridView.SelectedRows.Count > 0)
                {
                    var rows = dataGridView.GetSelectedRowsData<FuelCardGroup>();

                    var action = (sender as ToolStripItem)?.Text;
                    // The count picks one of three word forms for the confirmation text.
                    var num = rows.Count.GrammaticalNumber("группу", "группы", "групп");
                    var message = $"Вы действительно хотите удалить {rows.Count} {num}?";

                    if (this.ShowDeleteDialog(action, message) != DialogResult.OK)
                        return;

                    // All ids go to the repository in one call. The master list is changed only
                    // after that call returns.
                    await TaskRunner.Run(() => _cardGroupsRepository.Delete(
                        rows.Select(g => g.Id).ToArray()));

                    // Rows are removed by reference, because they are the objects read from the
                    // grid's bound items.
                    foreach (var row in rows)
                    {
                        _rows.Remove(row);
                    }

                    UpdateView(filterTextBox.TextBox?.Text?.Comparable());
                }
            }
            catch (Exception ex)
            {
                var action = (sender as ToolStripItem)?.Text;
                this.ShowError(action, ex);

                // The view is rebuilt from _rows, which the failed call has not changed, so the
                // grid shows the list as it was before.
                UpdateView(filterTextBox.TextBox?.Text?.Comparable());
            }
        }

        #endregion Обработка событий - DataGridView, меню колонок

        #region Настройка и сохранение вида представления

        /// <summary>
        /// Defaults are captured before the saved layout is applied, so they hold the designer
        /// layout. The settings key is shared with PersistViewSettings.
        /// </summary>
        private void LoadViewSettings()
        {
            _defaultSettings = dataGridView.CaptureSettings();

            var settings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();

            if (settings.Ui.Grids.TryGetValue("fuel-card-groups:list", out var grid))
            {
                dataGridView.ApplySettings(grid);
            }
        }

        /// <summary>
        /// Reads the whole user settings, replaces this grid's entry and writes everything back.
        /// Failures are swallowed so that closing the form is never blocked.
        /// </summary>
        private void PersistViewSettings(GridSettings gridSettings)
        {
            try
            {
                var settings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
                settings.Ui.Grids["fuel-card-groups:list"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(settings);
            }
            catch
            { }
        }

        /// <summary>
        /// Stores the defaults as well as applying them, so the reset still holds after the form
        /// closes.
        /// </summary>
        private void ResetViewSettings()
        {
            PersistViewSettings(_defaultSettings);
            dataGridView.ApplySettings(_defaultSettings);
        }

        // DataGridView: заголовок - переключение видимости колонок + "Показать все" + "Сбросить вид".

        private void headerMenu_Opening(object sender, CancelEventArgs e)
        {
            if (!(sender is ContextMenuStrip menu))
                return;

            // Items are rebuilt on every opening, so check marks show current visibility. They are
            // ordered by DisplayIndex, which follows the on-screen order after the user drags
            // columns.
            menu.Items.Clear();

            var columns = dataGridView.Columns.OfType<DataGridViewColumn>()
                .OrderBy(column => column.DisplayIndex)
                .ToList();

            int visible = columns.Count(c => c.Visible);

            foreach (var column in columns)
            {
                var item = new ToolStripMenuItem(column.HeaderText)
                {
                    CheckOnClick = true,
                    Checked = column.Visible,
                    Tag = column,
                };

                // The only visible column gets a disabled item, so the grid cannot be left with no
                // columns.
                if (column.Visible && visible <= 1)
                {
                    item.Enabled = false;
                }

                item.CheckedChanged += (o, _) =>
                {
                    if (!(o is ToolStripMenuItem mi && mi.Tag is DataGridViewColumn col))
                        return;

                    // Visible columns are counted again at click time. Example: with 2 visible,
                    // unchecking one hides it; with 1 visible, the check mark is put back and
                    // nothing is hidden.
                    if (!mi.Checked && dataGridView.Columns.OfType<DataGridViewColumn>().Count(c => c.Visible) <= 1)
                    {
                        mi.Checked = true;
                        return;
                    }

                    col.Visible = mi.Checked;
                };

                menu.Items.Add(item);
            }

            menu.Items.Add(new ToolStripSeparator());

            var showAll = new ToolStripMenuItem("Показать все колонки");
            showAll.Click += (_, __) =>
            {
                foreach (var c in columns)
                    c.Visible = true;
            };
            menu.Items.Add(showAll);

            var reset = new ToolStripMenuItem("Сбросить вид");
            reset.Click += (_, __) => ResetViewSettings();
            menu.Items.Add(reset);
        }

        #endregion Настройка и сохранение вида представления

        #region Обработка событий - DataGridView

        /// <summary>
        /// Formats the derived columns, and setting FormattingApplied stops further formatting.
        /// Other columns keep their bound values. Any exception is swallowed so that painting
        /// continues.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                    return;

                var view = (DataGridView)sender;

                var fuelCardGroup = view.Rows[e.RowIndex].DataBoundItem as FuelCardGroup;

                if (fuelCardGroup == null)
                    return;

                var column = view.Columns[e.ColumnIndex];

                if (column == colWeekSpent)
                {
                    // N2 gives two decimals with the current culture's separators, followed by the
                    // litre sign. Example: 1234.5 shows as 1 234,50 л under a Russian culture.
                    e.Value = fuelCardGroup.WeekSpent.ToString("N2") + " л";
                    e.FormattingApplied = true;
                    return;
                }

                if (column == colMonthSpent)
                {
                    e.Value = fuelCardGroup.MonthSpent.ToString("N2") + " л";
                    e.FormattingApplied = true;
                    return;
                }

                if (column == colLastRefuelAt)
                {
                    // A missing last refuel date shows as a dash instead of an empty cell.
                    e.Value = fuelCardGroup.LastRefuelAt.HasValue
                        ? fuelCardGroup.LastRefuelAt.Value.ToString("dd.MM.yyyy HH:mm")
                        : "—";
                    e.FormattingApplied = true;
                    return;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A left double-click on a data row opens properties through PerformClick, which follows
        /// the menu item's Enabled state set in SelectionChanged.
        /// </summary>
        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex == -1)
                return;

            propertiesMenuItem.PerformClick();
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                deleteMenuItem.PerformClick();
        }

        /// <summary>
        /// Lock button and row menu states follow the selection: Properties needs exactly one row,
        /// Delete needs at least one, and both need edit rights.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            var selected = dataGridView.GetSelectedRowsData<FuelCardGroup>();

            var state = GetLockButtonState(selected);
            ApplyLockButtonState(state);

            propertiesMenuItem.Enabled = (selected.Count == 1 && _permissions.FuelCardsEdit);
            deleteMenuItem.Enabled = (selected.Count > 0 && _permissions.FuelCardsEdit);
        }

        #endregion Обработка событий - DataGridView

        /// <summary>
        /// Checks run in order. No selection, no rights or more than one row gives Disabled. Card
        /// counts (0,0) give Disabled, (3,0) Lock, (0,2) Unlock and (3,2) Normalize.
        /// </summary>
        private LockButtonState GetLockButtonState(IList<FuelCardGroup> rows)
        {
            if (rows == null || rows.Count == 0)
                return LockButtonState.Disabled;

            if (!_permissions.FuelCardsEdit)
                return LockButtonState.Disabled;

            if (rows.Count != 1)
                return LockButtonState.Disabled;

            var group = rows[0];

            if (group.CardsActive == 0 && group.CardsBlocked == 0)
                return LockButtonState.Disabled;

            if (group.CardsActive > 0 && group.CardsBlocked == 0)
                return LockButtonState.Lock;

            if (group.CardsBlocked > 0 && group.CardsActive == 0)
                return LockButtonState.Unlock;

            return LockButtonState.Normalize;
        }

        /// <summary>
        /// Each state sets image, text and Enabled together. Disabled and any other value show the
        /// lock image with the button disabled.
        /// </summary>
        private void ApplyLockButtonState(LockButtonState state)
        {
            switch (state)
            {
                case LockButtonState.Lock:
                    toggleLockButton.Image = Properties.Resources.lock_16;
                    toggleLockButton.Text = "Заблокировать все карты";
                    toggleLockButton.Enabled = true;
                    break;

                case LockButtonState.Unlock:
                    toggleLockButton.Image = Properties.Resources.unlock_16;
                    toggleLockButton.Text = "Разблокировать все карты";
                    toggleLockButton.Enabled = true;
                    break;

                case LockButtonState.Normalize:
                    toggleLockButton.Image = Properties.Resources.merge;
                    toggleLockButton.Text = "Привести к одному состоянию…";
                    toggleLockButton.Enabled = true;
                    break;

                default:
                    toggleLockButton.Image = Properties.Resources.lock_16;
                    toggleLockButton.Text = "Блокировать";
                    toggleLockButton.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// One value for each case of GetLockButtonState. The same card-count cases choose the
        /// action in toggleLockButton_Click.
        /// </summary>
        private enum LockButtonState
        {
            Disabled,
            Lock,
            Unlock,
            Normalize,
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposing components also disposes the two context menus created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private IContainer components;
        private ToolStrip toolStrip;
        private CueToolStripTextBox filterTextBox;
        private ToolStripButton clearFilterButton;
        private ToolStripSeparator actionsSeparator;
        private ToolStripButton createGroupButton;
        private ToolStripButton toggleLockButton;
        private ToolStripSeparator exportSeparator;
        private ToolStripButton exportButton;
        private ToolStripLabel statusLabel;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colCardsActive;
        private DataGridViewTextBoxColumn colCardsBlocked;
        private DataGridViewTextBoxColumn colWeekSpent;
        private DataGridViewTextBoxColumn colMonthSpent;
        private DataGridViewTextBoxColumn colLastRefuelAt;
        private ContextMenuStrip headerMenu;
        private ContextMenuStrip rowMenu;
        private ToolStripMenuItem propertiesMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// All event handlers, including Load, KeyDown and FormClosing, are connected here.
        /// KeyPreview lets the form see keys before the grid does.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolStrip = new ToolStrip();
            filterTextBox = new CueToolStripTextBox();
            clearFilterButton = new ToolStripButton();
            actionsSeparator = new ToolStripSeparator();
            createGroupButton = new ToolStripButton();
            toggleLockButton = new ToolStripButton();
            exportSeparator = new ToolStripSeparator();
            exportButton = new ToolStripButton();
            statusLabel = new ToolStripLabel();
            dataGridView = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colCardsActive = new DataGridViewTextBoxColumn();
            colCardsBlocked = new DataGridViewTextBoxColumn();
            colWeekSpent = new DataGridViewTextBoxColumn();
            colMonthSpent = new DataGridViewTextBoxColumn();
            colLastRefuelAt = new DataGridViewTextBoxColumn();
            headerMenu = new ContextMenuStrip(components);
            rowMenu = new ContextMenuStrip(components);
            propertiesMenuItem = new ToolStripMenuItem();
            deleteMenuItem = new ToolStripMenuItem();
            saveFileDialog = new SaveFileDialog();
            toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            rowMenu.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.Items.AddRange(new ToolStripItem[] {
            filterTextBox,
            clearFilterButton,
            actionsSeparator,
            createGroupButton,
            toggleLockButton,
            exportSeparator,
            exportButton,
            statusLabel});
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(884, 25);
            toolStrip.TabIndex = 42;
            toolStrip.Text = "toolStrip1";
            // 
            // filterTextBox
            // 
            filterTextBox.AutoSize = false;
            filterTextBox.CueBanner = "Поиск";
            filterTextBox.Font = new Font("Segoe UI", 9F);
            filterTextBox.Name = "filterTextBox";
            filterTextBox.Size = new Size(300, 25);
            filterTextBox.TextChanged += filterTextBox_TextChanged;
            // 
            // clearFilterButton
            // 
            clearFilterButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            clearFilterButton.Enabled = false;
            clearFilterButton.Image = Properties.Resources.filter_delete;
            clearFilterButton.ImageTransparentColor = Color.Magenta;
            clearFilterButton.Name = "clearFilterButton";
            clearFilterButton.Size = new Size(23, 22);
            clearFilterButton.Text = "Очистить фильтр";
            clearFilterButton.Click += clearFilterButton_Click;
            // 
            // actionsSeparator
            // 
            actionsSeparator.Name = "actionsSeparator";
            actionsSeparator.Size = new Size(6, 25);
            // 
            // createGroupButton
            // 
            createGroupButton.Image = Properties.Resources.fuel_card_groups_add;
            createGroupButton.ImageTransparentColor = Color.Magenta;
            createGroupButton.Name = "createGroupButton";
            createGroupButton.Size = new Size(111, 22);
            createGroupButton.Text = "Создать группу";
            createGroupButton.Click += createGroupButton_Click;
            // 
            // toggleLockButton
            // 
            toggleLockButton.Enabled = false;
            toggleLockButton.Image = Properties.Resources.lock_16;
            toggleLockButton.ImageTransparentColor = Color.Magenta;
            toggleLockButton.Name = "toggleLockButton";
            toggleLockButton.Size = new Size(168, 22);
            toggleLockButton.Text = "Заблокировать все карты";
            toggleLockButton.Click += toggleLockButton_Click;
            // 
            // exportSeparator
            // 
            exportSeparator.Name = "exportSeparator";
            exportSeparator.Size = new Size(6, 25);
            // 
            // exportButton
            // 
            exportButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            exportButton.Image = Properties.Resources.export_excel;
            exportButton.ImageTransparentColor = Color.Magenta;
            exportButton.Name = "exportButton";
            exportButton.Size = new Size(23, 22);
            exportButton.Text = "Экспорт в Excel";
            exportButton.Click += exportButton_Click;
            // 
            // statusLabel
            // 
            statusLabel.Alignment = ToolStripItemAlignment.Right;
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(64, 22);
            statusLabel.Text = "Загрузка…";
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToOrderColumns = true;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            colName,
            colCardsActive,
            colCardsBlocked,
            colWeekSpent,
            colMonthSpent,
            colLastRefuelAt});
            dataGridView.Location = new Point(12, 28);
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(860, 521);
            dataGridView.TabIndex = 43;
            dataGridView.CellContextMenuStripNeeded += dataGridView_CellContextMenuStripNeeded;
            dataGridView.CellFormatting += dataGridView_CellFormatting;
            dataGridView.CellMouseDoubleClick += dataGridView_CellMouseDoubleClick;
            dataGridView.CellMouseDown += dataGridView_CellMouseDown;
            dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            dataGridView.KeyDown += dataGridView_KeyDown;
            // 
            // colName
            // 
            colName.DataPropertyName = "Name";
            colName.HeaderText = "Группа";
            colName.MinimumWidth = 200;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.Width = 200;
            // 
            // colCardsActive
            // 
            colCardsActive.DataPropertyName = "CardsActive";
            colCardsActive.HeaderText = "Активные";
            colCardsActive.Name = "colCardsActive";
            colCardsActive.ReadOnly = true;
            colCardsActive.Width = 80;
            // 
            // colCardsBlocked
            // 
            colCardsBlocked.DataPropertyName = "CardsBlocked";
            colCardsBlocked.HeaderText = "Блокированные";
            colCardsBlocked.Name = "colCardsBlocked";
            colCardsBlocked.ReadOnly = true;
            // 
            // colWeekSpent
            // 
            colWeekSpent.DataPropertyName = "WeekSpent";
            colWeekSpent.HeaderText = "Неделя, л";
            colWeekSpent.Name = "colWeekSpent";
            colWeekSpent.ReadOnly = true;
            // 
            // colMonthSpent
            // 
            colMonthSpent.DataPropertyName = "MonthSpent";
            colMonthSpent.HeaderText = "Месяц, л";
            colMonthSpent.Name = "colMonthSpent";
            colMonthSpent.ReadOnly = true;
            colMonthSpent.Width = 110;
            // 
            // colLastRefuelAt
            // 
            colLastRefuelAt.DataPropertyName = "LastRefuelAt";
            colLastRefuelAt.HeaderText = "Последняя заправка";
            colLastRefuelAt.Name = "colLastRefuelAt";
            colLastRefuelAt.ReadOnly = true;
            colLastRefuelAt.Width = 140;
            // 
            // headerMenu
            // 
            headerMenu.Name = "cmsHeader";
            headerMenu.Size = new Size(61, 4);
            headerMenu.Opening += headerMenu_Opening;
            // 
            // rowMenu
            // 
            rowMenu.Items.AddRange(new ToolStripItem[] {
            propertiesMenuItem,
            deleteMenuItem});
            rowMenu.Name = "contextMenuStrip";
            rowMenu.Size = new Size(126, 48);
            // 
            // propertiesMenuItem
            // 
            propertiesMenuItem.Image = Properties.Resources.gear;
            propertiesMenuItem.Name = "propertiesMenuItem";
            propertiesMenuItem.Size = new Size(125, 22);
            propertiesMenuItem.Text = "Свойства";
            propertiesMenuItem.Click += propertiesMenuItem_Click;
            // 
            // deleteMenuItem
            // 
            deleteMenuItem.Name = "deleteMenuItem";
            deleteMenuItem.Size = new Size(125, 22);
            deleteMenuItem.Text = "Удалить";
            deleteMenuItem.Click += deleteMenuItem_Click;
            // 
            // saveFileDialog
            // 
            saveFileDialog.DefaultExt = "xls";
            saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
            // 
            // FormFuelCardGroups
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(884, 561);
            Controls.Add(dataGridView);
            Controls.Add(toolStrip);
            KeyPreview = true;
            MinimizeBox = false;
            MinimumSize = new Size(900, 600);
            Name = "FuelCardGroupsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Группы топливных карт";
            FormClosing += FormFuelCardGroups_FormClosing;
            Load += FormFuelCardGroups_Load;
            KeyDown += FormFuelCardGroups_KeyDown;
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            rowMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion Designer

        #endregion Windows Form Designer generated code
    }
}
