/*
 * Shows the fuel-card list in a read-only grid, filters and sorts it in memory, and runs create,
 * edit, bulk-edit, lock and delete commands on the cards. On load, saved grid settings are
 * applied, LoadView fetches equipment, drivers, groups, policies and card snapshots into _lookups
 * and _rows, and UpdateView builds the bound list from _rows. Each command handler awaits its
 * write through _fuelCardCommands before it patches the rows and redraws, so a failed command
 * leaves the local rows untouched. Selection changes decide which actions are enabled from the
 * edit permission and the selected rows' provider and lock state. Column layout is saved under one
 * user-settings key when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Helpers;
using Dalrilin.UI.Mappers.FuelCards;
using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Administration
{
    public class FuelCardsForm : Form
    {
        private readonly IUiAggregateService _uiService;
        private readonly IAccountACL _permissions;
        private readonly Dalrilin.Domain.Repository.IFuelCardCommands _fuelCardCommands;
        private readonly Dalrilin.Domain.Repository.IFuelCardQueries _fuelCardQueries;
        /// <summary>
        /// Layout captured before any saved settings are applied, so it holds the designer layout;
        /// "Сбросить вид" restores it.
        /// </summary>
        private GridSettings _defaultSettings;
        /// <summary>
        /// The load currently in progress, kept so that overlapping callers share one fetch instead
        /// of starting another.
        /// </summary>
        private Task _loadTask;
        /// <summary>
        /// Built on each successful load and passed to the row mapper and the edit forms; it is
        /// null until the first load completes.
        /// </summary>
        private FuelCardLookupsIndex _lookups;

        public FuelCardsForm(IUiAggregateService uiService)
        {
            _uiService = uiService;
            _permissions = uiService.ACL.AccountACL;
            _fuelCardCommands = uiService.FuelCardCommands;
            _fuelCardQueries = uiService.FuelCardQueries;
            // The column fields are created here, so both Init calls below depend on running after
            // it.
            InitializeComponent();
            dataGridView.ShowCellContextMenusOnMono();
            InitGridColumns();
            // Runs after InitializeComponent, which had set each Name to the field name; these
            // keys replace those names from here on.
            InitGridKeys();

            toolStrip.Renderer = new ToolstripRenderer();
            // Without this the grid would add a column for every public property of FuelCardRow;
            // only the designer columns are shown, bound through DataPropertyName.
            dataGridView.AutoGenerateColumns = false;
        }

        #region Инициализация грида

        /// <summary>
        /// Header text is centered; text columns align left, numeric columns right and date columns
        /// center, which also holds for the strings that CellFormatting produces.
        /// </summary>
        private void InitGridColumns()
        {
            dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colNumber.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colStatus.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colGroup.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colEquipment.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colDriver.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colLimits.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colWeekRemaining.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colMonthRemaining.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colLastRefuelAt.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colProvider.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colOverrideDelta.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colWeekSpent.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colMonthSpent.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colDescription.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colCreatedAt.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        private void InitGridKeys()
        {
            colNumber.Name = "card_number";
            colStatus.Name = "status";
            colGroup.Name = "group_name";
            colEquipment.Name = "equipment";
            colDriver.Name = "driver";
            colLimits.Name = "policy_name";
            colWeekRemaining.Name = "week_remaining";
            colMonthRemaining.Name = "month_remaining";
            colLastRefuelAt.Name = "last_refuel_at";
            colProvider.Name = "provider";
            colOverrideDelta.Name = "override_delta";
            colWeekSpent.Name = "week_spent";
            colMonthSpent.Name = "month_spent";
            colDescription.Name = "description";
            colCreatedAt.Name = "created_at";
        }

        #endregion

        #region Загрузка формы и данных

        /// <summary>
        /// LoadViewSettings runs first so _defaultSettings captures the designer layout before
        /// saved settings change it. LoadViewCore catches its own errors, so UpdateView still runs
        /// after a failed load and binds whatever _rows holds, which is empty on first open.
        /// </summary>
        private async void FormFuelCards_Load(object sender, EventArgs e)
        {
            LoadViewSettings();
            await LoadView();
            UpdateView();
        }

        private void FormFuelCards_FormClosing(object sender, FormClosingEventArgs e)
        {
            // PersistViewSettings swallows its own failures, so a settings error never blocks
            // closing.
            PersistViewSettings(dataGridView.CaptureSettings());
            Owner?.Activate();
        }

        /// <summary>
        /// KeyPreview is set in the designer, so these keys reach the form even while the grid has
        /// focus.
        /// </summary>
        private async void FormFuelCards_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Setting DialogResult on a modally shown form closes it.
                        DialogResult = DialogResult.Cancel;
                        break;
                    case Keys.F5:
                        await LoadView();
                        // F5 drops an active filter. Clearing the text raises TextChanged, which
                        // already rebuilds the view, so UpdateView is called directly only when no
                        // filter was set.
                        if (clearFilterButton.Enabled)
                        {
                            clearFilterButton.PerformClick();
                        }
                        else
                        {
                            UpdateView();
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pressing F5 twice during a slow load returns the first task to the second caller, so
        /// both awaits resume after one fetch.
        /// </summary>
        private Task LoadView()
        {
            if (_loadTask != null && !_loadTask.IsCompleted)
            {
                return _loadTask;
            }

            _loadTask = LoadViewCore();
            return _loadTask;
        }

        /// <summary>
        /// The toolbar and grid stay disabled until the fetch ends. Equipment and drivers are read
        /// without TaskRunner, so any work they do happens on the UI thread; groups, policies and
        /// snapshots are fetched one after another off it.
        /// </summary>
        private async Task LoadViewCore()
        {
            toolStrip.Enabled = false;
            dataGridView.Enabled = false;
            try
            {
                IEnumerable<Equipment> equipments = _uiService.EquipmentUnitOfWork.EquipmentRepository.GetAll();
                IEnumerable<Driver> drivers = _uiService.DriverUnitOfWork.DriverRepository.GetAll();
                List<FuelCardGroup> groups = await TaskRunner.Run(() => _uiService.FuelCardGroupsRepository.GetAll());
                List<FuelPolicy> policies = await TaskRunner.Run(() => _uiService.FuelPoliciesRepository.GetAll());
                List<FuelCardSnapshot> snapshots = await TaskRunner.Run(() => _fuelCardQueries.GetAll());
                // The form may have been closed during the awaits; returning here avoids touching
                // disposed controls.
                if (IsDisposed || !IsHandleCreated)
                {
                    return;
                }
                _lookups = FuelCardLookupsIndex.Create(groups.ToArray(), policies.ToArray(), equipments.ToArray(), drivers.ToArray());
                // _rows is replaced wholesale, so rows added or changed locally before this point
                // are superseded by server data.
                _rows = snapshots.Select(snapshot => FuelCardRowMapper.ToRow(snapshot, _lookups)).ToList();
                toolStrip.Enabled = true;
                dataGridView.Enabled = true;
                // Only this button depends on the permission here; the other edit actions are
                // gated on selection changes.
                createCardButton.Enabled = _permissions.FuelCardsEdit;
            }
            catch (Exception ex)
            {
                this.ShowError(Text, ex);
            }
        }

        /// <summary>
        /// A null query shows every row. Otherwise the Filter extension matches each row only
        /// against the visible columns, so hiding a column removes it from the search. Rows are
        /// ordered by provider type, then card number, and the result is a new list of the same row
        /// objects as _rows.
        /// </summary>
        private void UpdateView(string query = null)
        {
            IList<DataGridViewColumn> columns = dataGridView.GetVisibleColumns();
            BindingList<FuelCardRow> dataSource = _rows
                .Where(row => query == null || query.Filter(row, columns))
                .OrderBy(row => row.ProviderType)
                .ThenBy(row => row.Number)
                .ToSortableBindingList();

            // Built before the list is bound, because binding triggers CellFormatting, which reads
            // this index.
            RebuildDuplicateEquipmentIndex(dataSource);
            UpdateStatus(dataSource, !string.IsNullOrEmpty(query));
            dataGridView.DataSource = dataSource;
        }

        /// <summary>
        /// Marks equipment ids held by more than one of the given rows. The first sighting goes
        /// into seen and each later one into the result; rows without equipment are skipped.
        /// Example: ids 5, 7, 5, null, 5 give {5}. Because the filtered list is passed, a duplicate
        /// hidden by the filter is not highlighted.
        /// </summary>
        private void RebuildDuplicateEquipmentIndex(BindingList<FuelCardRow> rows)
        {
            _equipmentIdsWithDuplicates.Clear();
            HashSet<Int32> seen = new HashSet<Int32>();
            foreach (FuelCardRow row in rows)
            {
                if (!row.EquipmentId.HasValue)
                {
                    continue;
                }

                Int32 equipmentId = row.EquipmentId.Value;
                if (!seen.Add(equipmentId))
                {
                    _equipmentIdsWithDuplicates.Add(equipmentId);
                }
            }
        }

        /// <summary>
        /// The total of all loaded rows is passed only when a filter is active. Example: 120
        /// loaded, filter shows 8 of which 2 are locked, giving displayed 8, total 120 and
        /// "активных: 6".
        /// </summary>
        private void UpdateStatus(IList<FuelCardRow> rows, Boolean isFiltered)
        {
            Int32 totalCount = _rows?.Count ?? 0;
            // A null or empty list shows zero rows and zero active cards.
            if (rows is null || rows.Count == 0)
            {
                statusLabel.Text = StatusTextFormatter.FormatMetric("Карт", 0, isFiltered ? totalCount : (Int32?)null, "активных: 0");
                return;
            }

            Int32 displayedCount = rows.Count;
            Int32 activeCount = rows.Count(r => !r.IsLocked);
            statusLabel.Text = StatusTextFormatter.FormatMetric("Карт", displayedCount, isFiltered ? totalCount : (Int32?)null, $"активных: {activeCount}");
        }

        #endregion

        #region Панель инструментов

        /// <summary>
        /// Every change of the text rebuilds the view. The clear button is enabled only while the
        /// normalized query is non-empty, and F5 and create use that state to detect an active
        /// filter.
        /// </summary>
        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            String query = filterTextBox.TextBox?.Text?.Comparable();
            clearFilterButton.Enabled = query.IsNotEmpty();
            UpdateView(query);
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            if (filterTextBox.TextBox is null)
            {
                return;
            }
            // Assigning the text raises TextChanged, which rebuilds the view unfiltered.
            filterTextBox.Text = String.Empty;
            clearFilterButton.Enabled = false;
        }

        /// <summary>
        /// The button is disabled for the whole dialog and command so a second click cannot start
        /// another create.
        /// </summary>
        private async void createCardButton_Click(object sender, EventArgs e)
        {
            try
            {
                createCardButton.Enabled = false;
                using FuelCardEditForm form = new FuelCardEditForm(_uiService, _lookups) { IsCardNumberUnique = number => _rows.All(row => row.Number != number) };
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The row is added only after Create returns, and it is mapped from the card the
                // command returns.
                FuelCard card = await TaskRunner.Run(() => _fuelCardCommands.Create(form.Result.ToNewFuelCard()));
                _rows.Add(FuelCardRowMapper.ToRow(card, _lookups));
                // The filter is cleared so the new card is not hidden by it; clearing already
                // rebuilds the view.
                if (clearFilterButton.Enabled)
                {
                    clearFilterButton.PerformClick();
                }
                else
                {
                    UpdateView();
                }
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
            finally
            {
                createCardButton.Enabled = true;
            }
        }

        /// <summary>
        /// Works only with the edit permission and when every selected row is EasyFuel; otherwise
        /// it returns and the finally block restores the button. All unlocked rows get blocked, all
        /// locked rows get unblocked, and a mixed selection asks which way to bring them to one
        /// state.
        /// </summary>
        private async void toggleLockButton_Click(object sender, EventArgs e)
        {
            try
            {
                toggleLockButton.Enabled = false;
                IList<FuelCardRow> rows = dataGridView.GetSelectedRowsData<FuelCardRow>();
                if (rows.Count == 0 || !_permissions.FuelCardsEdit)
                {
                    return;
                }
                List<FuelCardRow> easyFuelRows = rows.Where(r => r.IsEasyFuel).ToList();
                // The counts match only when every selected row is EasyFuel, so past this point
                // the two lists hold the same rows.
                if (easyFuelRows.Count != rows.Count)
                {
                    return;
                }
                // Taken once so the server and the local rows get the same block time.
                DateTime now = DateTime.Now;
                if (easyFuelRows.All(r => !r.IsLocked))
                {
                    await TaskRunner.Run(() => _fuelCardCommands.SetBlock(rows.Select(r => r.Id).ToArray(), now, null));
                    foreach (FuelCardRow row in rows)
                    {
                        ApplyBlockToRow(row, now, null);
                    }
                }
                else if (easyFuelRows.All(r => r.IsLocked))
                {
                    await TaskRunner.Run(() => _fuelCardCommands.SetBlock(rows.Select(r => r.Id).ToArray(), null, null));
                    foreach (FuelCardRow row in rows)
                    {
                        ApplyBlockToRow(row, null, null);
                    }
                }
                else
                {
                    // Example: 3 active and 2 blocked cards open the dialog with (3, 2); Yes sends
                    // only the 3 active ids to be blocked, No sends only the 2 blocked ids to be
                    // unblocked, and any other result changes nothing.
                    List<FuelCardRow> activeCards = rows.Where(r => !r.IsLocked).ToList();
                    List<FuelCardRow> blockedCards = rows.Where(r => r.IsLocked).ToList();
                    using NormalizeLockDialog dialog = new NormalizeLockDialog(activeCards.Count, blockedCards.Count);
                    switch (dialog.ShowDialog(this))
                    {
                        case DialogResult.Yes:
                            await TaskRunner.Run(() => _fuelCardCommands.SetBlock(activeCards.Select(c => c.Id).ToArray(), now, null));
                            foreach (FuelCardRow row in rows)
                            {
                                ApplyBlockToRow(row, now, null);
                            }
                            break;
                        case DialogResult.No:
                            await TaskRunner.Run(() => _fuelCardCommands.SetBlock(blockedCards.Select(c => c.Id).ToArray(), null, null));
                            foreach (FuelCardRow row in rows)
                            {
                                ApplyBlockToRow(row, null, null);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
            finally
            {
                // The handler disabled the button at its start, so the button state is recomputed
                // here from the current selection on every path. The grid is repainted because the
                // rows' lock state may have changed, and so may the status's active count.
                dataGridView.Refresh();
                UpdateStatus(dataGridView.DataSource as IList<FuelCardRow>, clearFilterButton.Enabled);
                IList<FuelCardRow> selectedRows = dataGridView.GetSelectedRowsData<FuelCardRow>();
                LockButtonState state = GetLockButtonState(selectedRows);
                ApplyLockButtonState(state);
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // Default name is built from the current local time in the yyyy-MM-dd_HH-mm pattern;
            // the dialog's DefaultExt supplies the extension.
            saveFileDialog.FileName = $"fuel_cards_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // The export is built from the grid itself, with the form title passed along.
                dataGridView.BuildExcelSheet(saveFileDialog.FileName, Text);
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
        }

        #endregion

        #region Контекстные меню

        /// <summary>
        /// A right click on an unselected data cell makes its row the only selection, so the
        /// context menu acts on the row under the cursor. A click inside an existing selection
        /// keeps it, so menu actions apply to all selected rows. Index -1 means a header.
        /// </summary>
        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex != -1 && e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                DataGridViewCell cell = (sender as DataGridView)?[e.ColumnIndex, e.RowIndex];
                if (cell != null && !cell.Selected)
                {
                    cell.DataGridView.ClearSelection();
                    cell.DataGridView.CurrentCell = cell;
                    cell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Row-header cells get no menu, column headers get the column chooser, and data cells get
        /// the row menu only with the edit permission.
        /// </summary>
        private void dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                return;
            }
            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = headerMenu;
                return;
            }
            if (_permissions.FuelCardsEdit)
            {
                e.ContextMenuStrip = rowMenu;
            }
        }

        /// <summary>
        /// A multi-row selection goes to the bulk usage-rules editor, and only when every row is
        /// EasyFuel; a single row opens the full editor. On any failure the error is shown, the
        /// data is reloaded and the current filter is reapplied, so the grid shows server state
        /// again.
        /// </summary>
        private async void propertiesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_permissions.FuelCardsEdit || dataGridView.SelectedRows.Count == 0)
                {
                    return;
                }
                IList<FuelCardRow> rows = dataGridView.GetSelectedRowsData<FuelCardRow>();
                if (rows.Count > 1)
                {
                    if (rows.Any(r => !r.IsEasyFuel))
                    {
                        return;
                    }
                    using FuelCardUsageRulesBulkEditForm bulkForm = new FuelCardUsageRulesBulkEditForm(_lookups);
                    if (bulkForm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // One patch is sent for all selected ids, then each local row is updated from
                    // the same result.
                    await TaskRunner.Run(() => _fuelCardCommands.SetUsageRules(rows.Select(r => r.Id).ToArray(), bulkForm.Result.ToPatch()));
                    foreach (FuelCardRow row in rows)
                    {
                        FuelCardRowMapper.ApplyTo(bulkForm.Result, row, _lookups);
                    }
                    // Refresh redraws the rows patched in place without rebuilding the bound list.
                    dataGridView.Refresh();
                    return;
                }
                FuelCardRow cardRow = rows.FirstOrDefault();
                if (cardRow is null)
                {
                    return;
                }
                using FuelCardEditForm form = new FuelCardEditForm(_uiService, _lookups, cardRow.ToEditValues())
                {
                    IsCardNumberUnique = number => !_rows.Any(row => row.Id != cardRow.Id && row.Number == number)
                };
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                FuelCard card = cardRow.ToUpdatedFuelCard(form.Result);
                await TaskRunner.Run(() => _fuelCardCommands.Update(card));
                FuelCardRowMapper.ApplyTo(form.Result, cardRow, _lookups);
                // A changed number keeps the row at its old sorted position until the next
                // UpdateView.
                dataGridView.Refresh();
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
                try
                {
                    await LoadView();
                    String query = filterTextBox.TextBox?.Text?.Comparable();
                    UpdateView(query);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with the count and the matching word form, deletes on the server,
        /// then removes the same row objects from _rows and reapplies the current filter. If the
        /// command fails, _rows is unchanged and the view is rebuilt from it.
        /// </summary>
        private async void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_permissions.FuelCardsEdit || dataGridView.SelectedRows.Count == 0)
                {
                    return;
                }
                IList<FuelCardRow> rows = dataGridView.GetSelectedRowsData<FuelCardRow>();
                String menuText = (sender as ToolStripItem)?.Text;
                String grammaticalNumber = rows.Count.GrammaticalNumber("карту", "карты", "карт");
                String content = $"Вы действительно хотите удалить {rows.Count} {grammaticalNumber}?";
                if (this.ShowDeleteDialog(menuText, content) != DialogResult.OK)
                {
                    return;
                }
                await TaskRunner.Run(() => _fuelCardCommands.Delete(rows.Select(g => g.Id).ToArray()));
                foreach (FuelCardRow row in rows)
                {
                    _rows.Remove(row);
                }
                String query = filterTextBox.TextBox?.Text?.Comparable();
                UpdateView(query);
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
                String query = filterTextBox.TextBox?.Text?.Comparable();
                UpdateView(query);
            }
        }

        #endregion

        #region Настройки грида

        /// <summary>
        /// Defaults are captured before applying saved settings. When no entry exists under the
        /// key, the designer layout stays.
        /// </summary>
        private void LoadViewSettings()
        {
            _defaultSettings = dataGridView.CaptureSettings();
            UserProperties properties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
            if (properties.Ui.Grids.TryGetValue("fuel-cards:list", out var gridSettings))
            {
                dataGridView.ApplySettings(gridSettings);
            }
        }

        /// <summary>
        /// Reads the whole user properties, replaces only this grid's entry and writes all of it
        /// back. Any failure is ignored.
        /// </summary>
        private void PersistViewSettings(GridSettings gridSettings)
        {
            try
            {
                UserProperties properties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
                properties.Ui.Grids["fuel-cards:list"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(properties);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the defaults before applying them, so the reset survives the next open even if the
        /// form is not closed normally.
        /// </summary>
        private void ResetViewSettings()
        {
            PersistViewSettings(_defaultSettings);
            dataGridView.ApplySettings(_defaultSettings);
        }

        /// <summary>
        /// Rebuilds the menu on every opening with one check item per column in display order,
        /// hidden columns included, followed by "show all" and "reset view". When only one column
        /// is visible its item is disabled so the grid can never lose all its columns.
        /// </summary>
        private void headerMenu_Opening(object sender, CancelEventArgs e)
        {
            if (sender is not ContextMenuStrip menu)
            {
                return;
            }
            menu.Items.Clear();
            List<DataGridViewColumn> columns = dataGridView.Columns.OfType<DataGridViewColumn>().OrderBy(column => column.DisplayIndex).ToList();
            Int32 visibleColumnCount = columns.Count(c => c.Visible);
            foreach (DataGridViewColumn column in columns)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(column.HeaderText)
                {
                    CheckOnClick = true,
                    Checked = column.Visible,
                    Tag = column,
                };
                if (column.Visible && visibleColumnCount <= 1)
                {
                    item.Enabled = false;
                }
                item.CheckedChanged += (o, _) =>
                {
                    if (o is not ToolStripMenuItem menuItem || menuItem.Tag is not DataGridViewColumn columnItem)
                    {
                        return;
                    }
                    // Counts the columns again at click time, because visibility may have changed
                    // since the menu was built. Re-checking the item raises CheckedChanged again,
                    // and that second pass only sets Visible to true.
                    if (!menuItem.Checked && dataGridView.Columns.OfType<DataGridViewColumn>().Count(c => c.Visible) <= 1)
                    {
                        menuItem.Checked = true;
                        return;
                    }
                    columnItem.Visible = menuItem.Checked;
                };
                menu.Items.Add(item);
            }
            menu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem showAllItem = new ToolStripMenuItem("Показать все колонки");
            showAllItem.Click += (_, __) =>
            {
                foreach (DataGridViewColumn column in columns)
                {
                    column.Visible = true;
                }
            };
            menu.Items.Add(showAllItem);
            ToolStripMenuItem resetItem = new ToolStripMenuItem("Сбросить вид");
            resetItem.Click += (_, __) =>
            {
                ResetViewSettings();
            };
            menu.Items.Add(resetItem);
        }

        #endregion

        #region Форматирование мест

        // Цвет окраса строк и ячеек с приоритетом 1
        private static readonly Color CriticalForeColor = Color.Red;

        // Цвет окраса строк и ячеек с приоритетом 2
        private static readonly Color OverrideForeColor = Color.Blue;

        // Цвет окраса строк и ячеек с привлечением внимания (например, возможное дублирование настроенных карт)
        private static readonly Color AttentionBackColor = Color.LightYellow;

        /// <summary>
        /// Runs for each cell as it is painted, including after each Refresh. Each branch that
        /// writes a value sets FormattingApplied so the grid skips its own conversion. Any
        /// exception is swallowed so painting never fails.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                {
                    return;
                }

                DataGridView dataGridView = (DataGridView)sender;
                // Rows not bound to a FuelCardRow keep default formatting.
                FuelCardRow row = dataGridView.Rows[e.RowIndex].DataBoundItem as FuelCardRow;
                if (row is null)
                {
                    return;
                }

                DataGridViewColumn column = dataGridView.Columns[e.ColumnIndex];
                // Числовые лимиты
                if (column == colWeekRemaining)
                {
                    ApplyRemainingFormatting(row.WeekRemaining, e);
                    return;
                }
                if (column == colMonthRemaining)
                {
                    ApplyRemainingFormatting(row.MonthRemaining, e);
                    return;
                }
                if (column == colOverrideDelta)
                {
                    // The override column is always drawn in the override color, whatever the
                    // formatter returns.
                    e.Value = FuelOverrideFormatter.FormatCompact(row.OverrideDelta, row.OverrideExpiresAt);
                    e.CellStyle.ForeColor = OverrideForeColor;
                    e.FormattingApplied = true;
                    return;
                }
                if (column == colWeekSpent)
                {
                    // N2 uses the current culture's separators. Example: 1234.5 becomes "1,234.50
                    // л" under an English culture.
                    e.Value = row.WeekSpent.ToString("N2") + " л";
                    e.FormattingApplied = true;
                    return;
                }
                if (column == colMonthSpent)
                {
                    e.Value = row.MonthSpent.ToString("N2") + " л";
                    e.FormattingApplied = true;
                    return;
                }
                if (column == colLastRefuelAt)
                {
                    // A card with no refuel shows a dash instead of an empty cell.
                    e.Value = row.LastRefuelAt.HasValue ? row.LastRefuelAt.Value.ToString("dd.MM.yyyy HH:mm") : "—";
                    e.FormattingApplied = true;
                    return;
                }
                if (column == colCreatedAt)
                {
                    e.Value = row.CreatedAt.ToString("dd.MM.yyyy HH:mm");
                    e.FormattingApplied = true;
                    return;
                }
                // Only the background changes here; the value keeps its default formatting.
                if (column == colEquipment && row.EquipmentId.HasValue && _equipmentIdsWithDuplicates.Contains(row.EquipmentId.Value))
                {
                    e.CellStyle.BackColor = AttentionBackColor;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null limit shows ∞. Otherwise the value gets two decimals and litres, and zero or
        /// below turns red. Example: -3 shows "-3.00 л" in red; 0.01 stays default.
        /// </summary>
        private static void ApplyRemainingFormatting(Double? remaining, DataGridViewCellFormattingEventArgs e)
        {
            if (!remaining.HasValue)
            {
                e.Value = "∞";
                e.FormattingApplied = true;
                return;
            }
            Double value = remaining.Value;
            e.Value = value.ToString("N2") + " л";
            if (value <= 0)
            {
                e.CellStyle.ForeColor = CriticalForeColor;
            }
            e.FormattingApplied = true;
        }

        #endregion

        #region FormFuelCards

        /// <summary>
        /// PerformClick raises Click only while the item is enabled, so the selection-based enable
        /// state also gates double-click editing. Header rows and non-left buttons are ignored.
        /// </summary>
        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex == -1)
            {
                return;
            }
            propertiesMenuItem.PerformClick();
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Same enable gate as the menu item applies.
                deleteMenuItem.PerformClick();
            }
        }

        /// <summary>
        /// Recomputes the toolbar and row-menu actions each time the selection changes.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            IList<FuelCardRow> selectedRows = dataGridView.GetSelectedRowsData<FuelCardRow>();
            LockButtonState state = GetLockButtonState(selectedRows);
            ApplyLockButtonState(state);
            propertiesMenuItem.Enabled = CanOpenProperties(selectedRows);
            deleteMenuItem.Enabled = CanDelete(selectedRows);
        }

        /// <summary>
        /// Checks in order: empty selection, permission, all EasyFuel, then lock mix. Example: two
        /// EasyFuel rows with one locked give Normalize.
        /// </summary>
        private LockButtonState GetLockButtonState(IList<FuelCardRow> rows)
        {
            if (rows is null || rows.Count == 0)
            {
                return LockButtonState.Disabled;
            }
            if (!_permissions.FuelCardsEdit)
            {
                return LockButtonState.Disabled;
            }
            if (rows.Any(r => !r.IsEasyFuel))
            {
                return LockButtonState.Disabled;
            }
            if (rows.All(r => !r.IsLocked))
            {
                return LockButtonState.Lock;
            }
            if (rows.All(r => r.IsLocked))
            {
                return LockButtonState.Unlock;
            }
            return LockButtonState.Normalize;
        }

        private enum LockButtonState
        {
            Disabled,
            Lock,
            Unlock,
            Normalize,
        }

        /// <summary>
        /// Disabled resets the icon and text to the lock form as well as disabling the button.
        /// </summary>
        private void ApplyLockButtonState(LockButtonState state)
        {
            switch (state)
            {
                case LockButtonState.Lock:
                    toggleLockButton.Image = Resources.lock_16;
                    toggleLockButton.Text = "Блокировать";
                    toggleLockButton.Enabled = true;
                    break;
                case LockButtonState.Unlock:
                    toggleLockButton.Image = Resources.unlock_16;
                    toggleLockButton.Text = "Разблокировать";
                    toggleLockButton.Enabled = true;
                    break;
                case LockButtonState.Normalize:
                    toggleLockButton.Image = Resources.merge;
                    toggleLockButton.Text = "Привести к одному состоянию…";
                    toggleLockButton.Enabled = true;
                    break;
                default:
                    toggleLockButton.Image = Resources.lock_16;
                    toggleLockButton.Text = "Блокировать";
                    toggleLockButton.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Multiple rows are allowed only when all are EasyFuel, matching the bulk-edit path in
        /// propertiesMenuItem_Click.
        /// </summary>
        private bool CanOpenProperties(IList<FuelCardRow> rows)
        {
            if (rows is null || rows.Count == 0)
            {
                return false;
            }
            if (!_permissions.FuelCardsEdit)
            {
                return false;
            }
            if (rows.Count == 1)
            {
                return true;
            }
            return rows.All(r => r.IsEasyFuel);
        }

        private Boolean CanDelete(IList<FuelCardRow> rows)
        {
            return rows != null && rows.Count > 0 && _permissions.FuelCardsEdit;
        }

        /// <summary>
        /// Lock is the property bound to the status column, so it is recomputed with the two dates;
        /// callers Refresh the grid to show it.
        /// </summary>
        private static void ApplyBlockToRow(FuelCardRow row, DateTime? blockedAt, DateTime? blockedUntil)
        {
            row.BlockedAt = blockedAt;
            row.BlockedUntil = blockedUntil;
            row.Lock = FuelLockFormatter.ToDisplayText(blockedAt, blockedUntil);
        }

        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip;
        private CueToolStripTextBox filterTextBox;
        private System.Windows.Forms.ToolStripButton clearFilterButton;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator;
        private System.Windows.Forms.ToolStripButton createCardButton;
        private System.Windows.Forms.ToolStripButton toggleLockButton;
        private System.Windows.Forms.ToolStripSeparator exportSeparator;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripLabel statusLabel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEquipment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDriver;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLimits;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeekRemaining;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMonthRemaining;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastRefuelAt;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOverrideDelta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeekSpent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMonthSpent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCreatedAt;
        private System.Windows.Forms.ContextMenuStrip headerMenu;
        private System.Windows.Forms.ContextMenuStrip rowMenu;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;

        /// <summary>
        /// Rebuilt by UpdateView for the rows being bound and read by CellFormatting.
        /// </summary>
        private readonly HashSet<Int32> _equipmentIdsWithDuplicates = new HashSet<Int32>();
        /// <summary>
        /// All loaded cards, unfiltered. The bound list holds the same row objects, so in-place
        /// edits show in both, while adds and removals need UpdateView to reach the grid.
        /// </summary>
        private List<FuelCardRow> _rows = new List<FuelCardRow>();

        /// <summary>
        /// Disposes the designer container, which owns the two context menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview lets the form's KeyDown see keys first. The grid is read-only with full-row
        /// selection and no row headers; columns bind by DataPropertyName, with colStatus bound to
        /// Lock and colLimits to Policy, and six columns start hidden, which is what
        /// _defaultSettings captures.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.filterTextBox = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.clearFilterButton = new System.Windows.Forms.ToolStripButton();
            this.actionsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.createCardButton = new System.Windows.Forms.ToolStripButton();
            this.statusLabel = new System.Windows.Forms.ToolStripLabel();
            this.toggleLockButton = new System.Windows.Forms.ToolStripButton();
            this.exportSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEquipment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDriver = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLimits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeekRemaining = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMonthRemaining = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastRefuelAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProvider = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOverrideDelta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeekSpent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMonthSpent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCreatedAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rowMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.headerMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.rowMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterTextBox,
            this.clearFilterButton,
            this.actionsSeparator,
            this.createCardButton,
            this.statusLabel,
            this.toggleLockButton,
            this.exportSeparator,
            this.exportButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1214, 25);
            this.toolStrip.TabIndex = 41;
            this.toolStrip.Text = "toolStrip1";
            // 
            // filterTextBox
            // 
            this.filterTextBox.AutoSize = false;
            this.filterTextBox.CueBanner = "Поиск";
            this.filterTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Size = new System.Drawing.Size(300, 25);
            this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
            // 
            // clearFilterButton
            // 
            this.clearFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearFilterButton.Enabled = false;
            this.clearFilterButton.Image = global::Dalrilin.Properties.Resources.filter_delete;
            this.clearFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearFilterButton.Name = "clearFilterButton";
            this.clearFilterButton.Size = new System.Drawing.Size(23, 22);
            this.clearFilterButton.Text = "Очистить фильтр";
            this.clearFilterButton.Click += new System.EventHandler(this.clearFilterButton_Click);
            // 
            // actionsSeparator
            // 
            this.actionsSeparator.Name = "actionsSeparator";
            this.actionsSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // createCardButton
            // 
            this.createCardButton.Image = global::Dalrilin.Properties.Resources.identification_document_add;
            this.createCardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createCardButton.Name = "createCardButton";
            this.createCardButton.Size = new System.Drawing.Size(103, 22);
            this.createCardButton.Text = "Создать карту";
            this.createCardButton.Click += new System.EventHandler(this.createCardButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(64, 22);
            this.statusLabel.Text = "Загрузка…";
            // 
            // toggleLockButton
            // 
            this.toggleLockButton.Enabled = false;
            this.toggleLockButton.Image = global::Dalrilin.Properties.Resources.lock_16;
            this.toggleLockButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toggleLockButton.Name = "toggleLockButton";
            this.toggleLockButton.Size = new System.Drawing.Size(98, 22);
            this.toggleLockButton.Text = "Блокировать";
            this.toggleLockButton.Click += new System.EventHandler(this.toggleLockButton_Click);
            // 
            // exportSeparator
            // 
            this.exportSeparator.Name = "exportSeparator";
            this.exportSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = global::Dalrilin.Properties.Resources.export_excel;
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(23, 22);
            this.exportButton.Text = "Экспорт в Excel";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colStatus,
            this.colGroup,
            this.colEquipment,
            this.colDriver,
            this.colLimits,
            this.colWeekRemaining,
            this.colMonthRemaining,
            this.colLastRefuelAt,
            this.colProvider,
            this.colOverrideDelta,
            this.colWeekSpent,
            this.colMonthSpent,
            this.colDescription,
            this.colCreatedAt});
            this.dataGridView.Location = new System.Drawing.Point(12, 28);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(1190, 521);
            this.dataGridView.TabIndex = 42;
            this.dataGridView.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dataGridView_CellContextMenuStripNeeded);
            this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDoubleClick);
            this.dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // colNumber
            // 
            this.colNumber.DataPropertyName = "Number";
            this.colNumber.HeaderText = "Карта";
            this.colNumber.MinimumWidth = 90;
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 110;
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "Lock";
            this.colStatus.HeaderText = "Статус";
            this.colStatus.MinimumWidth = 140;
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.Width = 160;
            // 
            // colGroup
            // 
            this.colGroup.DataPropertyName = "Group";
            this.colGroup.HeaderText = "Группа";
            this.colGroup.MinimumWidth = 110;
            this.colGroup.Name = "colGroup";
            this.colGroup.ReadOnly = true;
            this.colGroup.Width = 130;
            // 
            // colEquipment
            // 
            this.colEquipment.DataPropertyName = "Equipment";
            this.colEquipment.HeaderText = "Техника";
            this.colEquipment.MinimumWidth = 140;
            this.colEquipment.Name = "colEquipment";
            this.colEquipment.ReadOnly = true;
            this.colEquipment.Width = 170;
            // 
            // colDriver
            // 
            this.colDriver.DataPropertyName = "Driver";
            this.colDriver.HeaderText = "Водитель";
            this.colDriver.MinimumWidth = 120;
            this.colDriver.Name = "colDriver";
            this.colDriver.ReadOnly = true;
            this.colDriver.Width = 140;
            // 
            // colLimits
            // 
            this.colLimits.DataPropertyName = "Policy";
            this.colLimits.HeaderText = "Лимиты";
            this.colLimits.MinimumWidth = 110;
            this.colLimits.Name = "colLimits";
            this.colLimits.ReadOnly = true;
            this.colLimits.Width = 130;
            // 
            // colWeekRemaining
            // 
            this.colWeekRemaining.DataPropertyName = "WeekRemaining";
            this.colWeekRemaining.HeaderText = "Неделя";
            this.colWeekRemaining.MinimumWidth = 80;
            this.colWeekRemaining.Name = "colWeekRemaining";
            this.colWeekRemaining.ReadOnly = true;
            this.colWeekRemaining.Width = 90;
            // 
            // colMonthRemaining
            // 
            this.colMonthRemaining.DataPropertyName = "MonthRemaining";
            this.colMonthRemaining.HeaderText = "Месяц";
            this.colMonthRemaining.MinimumWidth = 80;
            this.colMonthRemaining.Name = "colMonthRemaining";
            this.colMonthRemaining.ReadOnly = true;
            this.colMonthRemaining.Width = 90;
            // 
            // colLastRefuelAt
            // 
            this.colLastRefuelAt.DataPropertyName = "LastRefuelAt";
            this.colLastRefuelAt.HeaderText = "Последняя";
            this.colLastRefuelAt.MinimumWidth = 120;
            this.colLastRefuelAt.Name = "colLastRefuelAt";
            this.colLastRefuelAt.ReadOnly = true;
            this.colLastRefuelAt.Width = 140;
            // 
            // colProvider
            // 
            this.colProvider.DataPropertyName = "Provider";
            this.colProvider.HeaderText = "Тип";
            this.colProvider.MinimumWidth = 80;
            this.colProvider.Name = "colProvider";
            this.colProvider.ReadOnly = true;
            this.colProvider.Visible = false;
            this.colProvider.Width = 90;
            // 
            // colOverrideDelta
            // 
            this.colOverrideDelta.DataPropertyName = "OverrideDelta";
            this.colOverrideDelta.HeaderText = "Превышение";
            this.colOverrideDelta.MinimumWidth = 100;
            this.colOverrideDelta.Name = "colOverrideDelta";
            this.colOverrideDelta.ReadOnly = true;
            this.colOverrideDelta.Visible = false;
            this.colOverrideDelta.Width = 120;
            // 
            // colWeekSpent
            // 
            this.colWeekSpent.DataPropertyName = "WeekSpent";
            this.colWeekSpent.HeaderText = "Израсх. нед.";
            this.colWeekSpent.MinimumWidth = 95;
            this.colWeekSpent.Name = "colWeekSpent";
            this.colWeekSpent.ReadOnly = true;
            this.colWeekSpent.Visible = false;
            this.colWeekSpent.Width = 110;
            // 
            // colMonthSpent
            // 
            this.colMonthSpent.DataPropertyName = "MonthSpent";
            this.colMonthSpent.HeaderText = "Израсх. мес.";
            this.colMonthSpent.MinimumWidth = 95;
            this.colMonthSpent.Name = "colMonthSpent";
            this.colMonthSpent.ReadOnly = true;
            this.colMonthSpent.Visible = false;
            this.colMonthSpent.Width = 110;
            // 
            // colDescription
            // 
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.HeaderText = "Описание";
            this.colDescription.MinimumWidth = 150;
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Visible = false;
            this.colDescription.Width = 200;
            // 
            // colCreatedAt
            // 
            this.colCreatedAt.DataPropertyName = "CreatedAt";
            this.colCreatedAt.HeaderText = "Создана";
            this.colCreatedAt.MinimumWidth = 120;
            this.colCreatedAt.Name = "colCreatedAt";
            this.colCreatedAt.ReadOnly = true;
            this.colCreatedAt.Visible = false;
            this.colCreatedAt.Width = 140;
            // 
            // rowMenu
            // 
            this.rowMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesMenuItem,
            this.deleteMenuItem});
            this.rowMenu.Name = "contextMenuStrip";
            this.rowMenu.Size = new System.Drawing.Size(126, 48);
            // 
            // propertiesMenuItem
            // 
            this.propertiesMenuItem.Image = global::Dalrilin.Properties.Resources.gear;
            this.propertiesMenuItem.Name = "propertiesMenuItem";
            this.propertiesMenuItem.Size = new System.Drawing.Size(125, 22);
            this.propertiesMenuItem.Text = "Свойства";
            this.propertiesMenuItem.Click += new System.EventHandler(this.propertiesMenuItem_Click);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(125, 22);
            this.deleteMenuItem.Text = "Удалить";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xls";
            this.saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
            // 
            // headerMenu
            // 
            this.headerMenu.Name = "cmsHeader";
            this.headerMenu.Size = new System.Drawing.Size(61, 4);
            this.headerMenu.Opening += new System.ComponentModel.CancelEventHandler(this.headerMenu_Opening);
            // 
            // FormFuelCards
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1214, 561);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "FuelCardsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Топливные карты";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFuelCards_FormClosing);
            this.Load += new System.EventHandler(this.FormFuelCards_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormFuelCards_KeyDown);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.rowMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Called directly, so the repository is read on the calling thread.
        /// </summary>
        private List<FuelCardGroup> GetGroups()
        {
            return _uiService.FuelCardGroupsRepository.GetAll();
        }

        private List<FuelPolicy> GetPolicies()
        {
            return _uiService.FuelPoliciesRepository.GetAll();
        }

        private List<FuelCardSnapshot> GetSnapshots()
        {
            return _fuelCardQueries.GetAll();
        }

        /// <summary>
        /// The result depends on the _lookups from the last completed load.
        /// </summary>
        private FuelCardRow CreateRow(FuelCardSnapshot snapshot)
        {
            return FuelCardRowMapper.ToRow(snapshot, _lookups);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive comparison against every loaded row, as the create dialog's
        /// predicate does.
        /// </summary>
        private bool IsCardNumberUnique(String number)
        {
            return _rows.All(row => row.Number != number);
        }
        #endregion
    }
}
