/*
 * Shows fuel events for a chosen period in a read-only grid, where users can filter, export, edit
 * or delete them and pick which columns are visible. LoadView fetches card groups, card snapshots,
 * equipment, drivers and events, builds a lookup index and maps each event to a FuelEventRow.
 * UpdateView then filters and sorts those rows, binds them to the grid and refreshes the status
 * label. The edit and delete handlers write through the repository first and then patch the cached
 * rows, falling back to a reload or re-render when a call fails. Grid layout is read from user
 * settings on load and saved on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI.Mappers.FuelEvents;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Administration
{
    public partial class FuelEventsJournalForm : Form
    {
        private readonly IUiAggregateService        _uiService;
        private readonly IEquipmentACL              _permissions;
        private readonly IFuelEventsRepository      _fuelEventsRepository;

        private GridSettings _defaultSettings;
        /// <summary>
        /// The period defaults to today at midnight through tomorrow at midnight, until the user
        /// picks another one in the period dialog.
        /// </summary>
        private DateTime     _from  = DateTime.Today;
        private DateTime     _till  = DateTime.Today.AddDays(1);

        private Task          _loadTask;
        /// <summary>
        /// Replaced as a pair on every successful load, one row per event; edits look up the domain
        /// event in _fuelEvents by the row's Id.
        /// </summary>
        private List<FuelEvent>    _fuelEvents = new List<FuelEvent>();
        private List<FuelEventRow> _rows       = new List<FuelEventRow>();

        /// <summary>
        /// Rebuilt on each load and shared with the row mappers and the edit forms, so they resolve
        /// the same cards, equipment and drivers.
        /// </summary>
        private FuelEventLookupsIndex _lookups;

        public FuelEventsJournalForm(IUiAggregateService uiService)
        {
            _uiService            = uiService;
            _permissions          = uiService.ACL.EquipmentACL;
            _fuelEventsRepository = uiService.FuelEventsRepository;

            InitializeComponent();
            dataGridView.ShowCellContextMenusOnMono();

            // The cell styles and column names must be set after InitializeComponent has created
            // the columns.
            InitGridColumns();
            InitGridKeys();

            toolStrip.Renderer = new ToolstripRenderer();
            // With auto-generation off, binding fills only the designer columns, each matched to a
            // row property through its DataPropertyName.
            dataGridView.AutoGenerateColumns = false;
        }

        #region Event handlers

        private static readonly Color CriticalForeColor = Color.Red;
        private static readonly Color AttentionBackColor = Color.LightYellow;

        /// <summary>
        /// Text columns are left-aligned and numeric ones right-aligned with two decimals ("N2");
        /// times use a fixed day-first format whatever the culture.
        /// </summary>
        private void InitGridColumns()
        {
            dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            colEventTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colEventTime.DefaultCellStyle.Format = "dd.MM.yyyy HH:mm:ss";

            colGroup.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colCardNumber.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colEquipment.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colDriverCard.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colDriverCard.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            colDriver.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colStation.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colProduct.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            colVolume.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colVolume.DefaultCellStyle.Format = "N2";

            colEventKind.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colAddress.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            colPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colPrice.DefaultCellStyle.Format = "N2";

            colAmount.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colAmount.DefaultCellStyle.Format = "N2";

            colTotalizer.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colTotalizer.DefaultCellStyle.Format = "N2";

            colStopReason.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Overrides the designer's Name values, so any code that looks columns up by name sees
        /// these snake_case keys.
        /// </summary>
        private void InitGridKeys()
        {
            colEventTime.Name = "event_time";
            colGroup.Name = "group_name";
            colCardNumber.Name = "card_number";
            colEquipment.Name = "equipment";
            colDriverCard.Name = "driver_card";
            colDriver.Name = "driver";
            colStation.Name = "station";
            colProduct.Name = "product";
            colVolume.Name = "volume";
            colEventKind.Name = "event_kind";
            colAddress.Name = "address";
            colPrice.Name = "price";
            colAmount.Name = "amount";
            colTotalizer.Name = "totalizer";
            colStopReason.Name = "stop_reason";
        }

        private async void FuelEventsJournalForm_Load(object sender, EventArgs e)
        {
            // Runs before the first load so that saved column order, widths and visibility are
            // already applied when rows arrive.
            LoadViewSettings();

            // The "g" format gives the culture's short date and short time for both ends of the
            // period.
            periodButton.Text = $"{_from:g} - {_till:g}";

            try
            {
                await LoadView();
                UpdateView();
            }
            catch { /* the load has already reported its error */ }
        }

        private void FuelEventsJournalForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the current layout under the same key that LoadViewSettings reads.
            PersistViewSettings(dataGridView.CaptureSettings());
            Owner?.Activate();
        }

        private async void FuelEventsJournalForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // After a reload, an active filter is cleared through the clear button, whose
                    // text reset re-renders the grid through TextChanged. Without a filter the
                    // grid is re-rendered directly, so F5 always ends with an unfiltered view.
                    case Keys.F5:
                        await LoadView();

                        if (clearFilterButton.Enabled)
                            clearFilterButton.PerformClick();
                        else
                            UpdateView();
                        break;
                }
            }
            catch { /* ignore */ }
        }

        #endregion

        #region Data view logic

        /// <summary>
        /// Callers that arrive while a load is still running await that same task instead of
        /// starting a second fetch.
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
            // The toolbar and grid stay disabled for the whole fetch, so no filter, edit or period
            // change can act on half-loaded data.
            toolStrip.Enabled     = false;
            dataGridView.Enabled  = false;

            try
            {
                var fuelCards =
                    await TaskRunner.Run(() => _uiService.FuelCardGroupsRepository.GetAll());
                var fuelCardSnapshots =
                    await TaskRunner.Run(() => _uiService.FuelCardQueries.GetAll());
                var equipments =
                    _uiService.EquipmentUnitOfWork.EquipmentRepository.GetAll();
                var drivers =
                    _uiService.DriverUnitOfWork.DriverRepository.GetAll();
                var fuelEvents =
                    await TaskRunner.Run(() => _fuelEventsRepository.GetByPeriod(_from, _till));

                // The form may have been closed while the awaits were pending; returning here
                // leaves the cached data as it was.
                if (IsDisposed || !IsHandleCreated)
                    return;

                _lookups = FuelEventLookupsIndex.Create(fuelCards.ToArray(),
                                                        fuelCardSnapshots.ToArray(),
                                                        equipments.ToArray(),
                                                        drivers.ToArray());

                _fuelEvents = fuelEvents;
                _rows       = fuelEvents.Select(fuelEvent => FuelEventRowMapper.ToRow(fuelEvent, _lookups)).ToList();

                // The controls are enabled again only on this success path.
                toolStrip.Enabled     = true;
                dataGridView.Enabled  = true;
            }
            catch (Exception ex)
            {
                // The error is shown once here and then rethrown, so callers skip UpdateView and
                // only swallow the exception.
                if (!IsDisposed)
                    this.ShowError(Text, ex);
                throw;
            }
        }

        /// <summary>
        /// A null query keeps every row, and a non-null one is tested only against the visible
        /// columns. Matches are ordered by event time and bound as a new sortable list, which
        /// replaces the previous DataSource.
        /// </summary>
        private void UpdateView(string query = null)
        {
            var columns = dataGridView.GetVisibleColumns();
            var rows =
                _rows.Where(row => query == null || query.Filter(row, columns))
                     .OrderBy(row => row.Time)
                     .ToSortableBindingList();

            dataGridView.DataSource = rows;

            UpdateStatus(rows, !string.IsNullOrEmpty(query));
        }

        /// <summary>
        /// The total loaded count is passed only while filtering. With 120 rows loaded and 7
        /// matching, the label gets 7, the total 120 and the sum of the 7 volumes; without a filter
        /// the total argument is null.
        /// </summary>
        private void UpdateStatus(IList<FuelEventRow> rows, bool isFiltered)
        {
            var totalCount = _rows?.Count ?? 0;

            // An empty result still updates the label, with a count of 0 and a zero volume,
            // instead of keeping stale figures.
            if (rows == null || rows.Count == 0)
            {
                statusLabel.Text = Dalrilin.UI.Helpers.StatusTextFormatter.FormatMetric("Заправок", 0, isFiltered ? totalCount : (int?)null, "объём: 0 л");
                return;
            }

            var count = rows.Count;
            var volumeSum = rows.Sum(r => r.Volume);

            statusLabel.Text = Dalrilin.UI.Helpers.StatusTextFormatter.FormatMetric("Заправок", count, isFiltered ? totalCount : (int?)null, $"объём: {volumeSum:N2} л");
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            // The same normalized text feeds both the button state and the filter, so an empty box
            // disables the button and an unfiltered render follows.
            var query = filterTextBox.TextBox?.Text?.Comparable();

            clearFilterButton.Enabled = query.IsNotEmpty();
            UpdateView(query);
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            if (filterTextBox.TextBox == null)
                return;

            // Setting Text raises filterTextBox_TextChanged, and that event is what re-renders the
            // grid.
            filterTextBox.Text        = string.Empty;
            clearFilterButton.Enabled = false;
        }

        private async void periodButton_Click(object sender, EventArgs e)
        {
            // The dialog caps the selection count at 92.
            using (var form = new FormPeriod(false) { MaxSelectionCount = 92 })
            {
                // Cancelling, or a dialog result with either bound unset, leaves the current
                // period and data untouched.
                if (form.ShowDialog(this) != DialogResult.OK || form.From == null || form.Till == null)
                    return;

                _from = form.From.Value;
                _till = form.Till.Value;

                periodButton.Text = $"{_from:g} - {_till:g}";

                try
                {
                    await LoadView();
                    // The reload keeps the user's current filter text in effect for the new
                    // period.
                    UpdateView(filterTextBox.TextBox?.Text?.Comparable());
                }
                catch { /* the load has already reported its error */ }
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // The suggested name carries the current time to the minute, in the pattern
            // fuel_events_yyyy-MM-dd_HH-mm.
            saveFileDialog.FileName = $"fuel_events_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                // Exports what the grid holds, using the form title as the sheet caption.
                dataGridView.BuildExcelSheet(saveFileDialog.FileName, Text);
            }
            catch (Exception ex)
            {
                this.ShowError((sender as ToolStripItem)?.Text, ex);
            }
        }

        /// <summary>
        /// A right-click on a cell outside the selection makes that cell's row the only selected
        /// one, so the context menu acts on the row under the pointer. A right-click inside an
        /// existing multi-row selection keeps it.
        /// </summary>
        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex != -1 && e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                var cell = (sender as DataGridView)?[e.ColumnIndex, e.RowIndex];
                if (cell != null && !cell.Selected)
                {
                    cell.DataGridView.ClearSelection();
                    cell.DataGridView.CurrentCell = cell;
                    cell.Selected = true;
                }
            }
        }

        private void dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            // Cells in the row-header column get no menu, and the header row gets the column
            // chooser.
            if (e.ColumnIndex == -1)
                return;

            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = headerMenu;
                return;
            }

            // Data rows get the edit and delete menu only when the user holds the EventsRegister
            // permission.
            if (_permissions.EventsRegister)
                e.ContextMenuStrip = rowMenu;
        }

        private async void propertiesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission and selection are checked again because double-click reaches this
                // handler through PerformClick.
                if (_permissions.EventsRegister && dataGridView.SelectedRows.Count > 0)
                {
                    var rows = dataGridView.GetSelectedRowsData<FuelEventRow>();

                    // With several rows, only their bindings are edited in one repository call
                    // keyed by the row Ids. The cached rows are patched locally and the grid
                    // repainted, with no reload.
                    if (rows.Count > 1)
                    {
                        // Множественное редактирование
                        using (var form = new FuelEventBindingsBulkEditForm(_uiService, _lookups))
                        {
                            if (form.ShowDialog(this) != DialogResult.OK)
                                return;

                            await TaskRunner.Run(() => _fuelEventsRepository.BindingsEdit(rows.Select(r => r.Id).ToArray(),
                                                                                          FuelEventBindingsMapper.ToPatch(form.Result)));
                            foreach (var row in rows)
                                FuelEventRowMapper.ApplyTo(form.Result, row, _lookups);

                            dataGridView.Refresh();
                        }
                    }
                    else
                    {
                        // Редактиование одного события
                        var row = rows.FirstOrDefault();
                        if (row == null)
                            return;

                        // A single row is edited from values taken from its grid row, and the
                        // matching domain event is found by Id in _fuelEvents.
                        using (var form = new FuelEventEditForm(_uiService, _lookups, FuelEventEditValuesMapper.ToEditValues(row)))
                        {
                            if (form.ShowDialog(this) != DialogResult.OK)
                                return;

                            var fuelEvent = _fuelEvents.FirstOrDefault(ev => ev.Id == row.Id);
                            FuelEventMapper.ApplyTo(form.Result, fuelEvent);

                            // The repository update runs before the row is patched, so a failed
                            // save leaves the grid row showing its old values.
                            await TaskRunner.Run(() => _fuelEventsRepository.Update(fuelEvent));
                            FuelEventRowMapper.ApplyTo(form.Result, row, _lookups);

                            dataGridView.Refresh();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After any failure, the data is reloaded and the current filter reapplied so the
                // grid matches the repository again. A failed reload has already shown its own
                // error.
                this.ShowError((sender as ToolStripItem)?.Text, ex);

                try
                {
                    await LoadView();

                    var query = filterTextBox.TextBox?.Text?.Comparable();
                    UpdateView(query);
                }
                catch { /* ignore */ }
            }
        }

        private async void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_permissions.EventsRegister && dataGridView.SelectedRows.Count > 0)
                {
                    var rows = dataGridView.GetSelectedRowsData<FuelEventRow>();

                    var actionTitle = (sender as ToolStripItem)?.Text;
                    // The noun form is chosen from three variants according to the number of
                    // selected rows, so the confirmation agrees grammatically with the count.
                    var group       = rows.Count.GrammaticalNumber("заправку", "заправки", "заправок");
                    var message     = $"Вы действительно хотите удалить {rows.Count} {group}?";
                    if (this.ShowDeleteDialog(actionTitle, message) != DialogResult.OK)
                        return;

                    // Rows are removed from the cache only after the repository delete returns.
                    // _fuelEvents still holds the deleted events until the next load.
                    await TaskRunner.Run(() => _fuelEventsRepository.Delete(rows.Select(g => g.Id).ToArray()));
                    foreach (var row in rows)
                        _rows.Remove(row);

                    var query = filterTextBox.TextBox?.Text?.Comparable();
                    UpdateView(query);
                }
            }
            catch (Exception ex)
            {
                // On failure the cache is unchanged, and the grid is re-rendered with the current
                // filter without a reload.
                this.ShowError((sender as ToolStripItem)?.Text, ex);

                var query = filterTextBox.TextBox?.Text?.Comparable();
                UpdateView(query);
            }
        }

        #endregion

        #region View settings logic

        private void LoadViewSettings()
        {
            // Captured before saved settings are applied, so it holds the designer layout that
            // "Сбросить вид" later restores.
            _defaultSettings = dataGridView.CaptureSettings();

            var settings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
            if (settings.Ui.Grids.TryGetValue("fuel-events:journal", out var gridSettings))
                dataGridView.ApplySettings(gridSettings);
        }

        private void PersistViewSettings(GridSettings gridSettings)
        {
            // Failures to save are swallowed so that closing the form is never blocked by settings
            // storage.
            try
            {
                var userSettings = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
                userSettings.Ui.Grids["fuel-events:journal"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(userSettings);
            }
            catch { /* ignore */ }
        }

        /// <summary>
        /// The defaults are saved and then applied, so the reset also survives the next time the
        /// form opens.
        /// </summary>
        private void ResetViewSettings()
        {
            PersistViewSettings(_defaultSettings);
            dataGridView.ApplySettings(_defaultSettings);
        }

        #endregion

        #region View header menu

        private void headerMenu_Opening(object sender, CancelEventArgs e)
        {
            if (!(sender is ContextMenuStrip cms))
                return;

            // The menu is rebuilt on every opening, so it lists the current columns in their
            // current display order and visibility.
            cms.Items.Clear();

            var columns = dataGridView.Columns
                                      .OfType<DataGridViewColumn>()
                                      .OrderBy(column => column.DisplayIndex)
                                      .ToList();
            var columnsToShow = columns.Count(c => c.Visible);
            foreach (var column in columns)
            {
                var checkedMenu = new ToolStripMenuItem(column.HeaderText) { CheckOnClick = true, Checked = column.Visible, Tag = column };
                // The only visible column cannot be unchecked. With two visible columns, hiding
                // one leaves one, and the next opening shows that one disabled.
                if (column.Visible && columnsToShow <= 1)
                    checkedMenu.Enabled = false;

                checkedMenu.CheckedChanged += (o, _) =>
                {
                    if (!(o is ToolStripMenuItem menuItem) || !(menuItem.Tag is DataGridViewColumn fromColumn))
                        return;

                    // The live visible count is checked again when a box changes, and the check
                    // mark is restored instead of hiding the last visible column.
                    if (!menuItem.Checked && dataGridView.Columns.OfType<DataGridViewColumn>().Count(c => c.Visible) <= 1)
                    {
                        menuItem.Checked = true;
                        return;
                    }

                    fromColumn.Visible = menuItem.Checked;
                };
                cms.Items.Add(checkedMenu);
            }

            cms.Items.Add(new ToolStripSeparator());

            var resetColumns = new ToolStripMenuItem("Показать все колонки");
            resetColumns.Click += (_, __) =>
            {
                // Uses the column list captured when the menu opened, which holds every grid
                // column.
                foreach (var column in columns)
                    column.Visible = true;
            };
            cms.Items.Add(resetColumns);

            var resetViewSettings = new ToolStripMenuItem("Сбросить вид");
            resetViewSettings.Click += (_, __) => ResetViewSettings();
            cms.Items.Add(resetViewSettings);
        }

        #endregion

        #region Data grid events

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Header cells have negative indexes and get no special styling.
                if(e.RowIndex < 0 || e.ColumnIndex < 0)
                    return;

                var dataGridView = (DataGridView)sender;

                // Rows not bound to a FuelEventRow keep the default style.
                if (!(dataGridView.Rows[e.RowIndex].DataBoundItem is FuelEventRow row))
                    return;

                var column = dataGridView.Columns[e.ColumnIndex];

                // A missing fuel card marks the card cell and a missing ident card marks the
                // driver-card cell with a yellow background. An anomalous event shows its volume
                // in red; each check applies to a different column.
                if (ReferenceEquals(column, colCardNumber) && row.IsFuelCardMissing)
                {
                    e.CellStyle.BackColor = AttentionBackColor;

                    return;
                }

                if (ReferenceEquals(column, colDriverCard) && row.IsIdentCardMissing)
                {
                    e.CellStyle.BackColor = AttentionBackColor;

                    return;
                }

                if (ReferenceEquals(column, colVolume) && row.IsAnomalous)
                {
                    e.CellStyle.ForeColor = CriticalForeColor;
                }
            }
            catch { /* ignore */ }
        }

        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex == -1)
                return;

            // PerformClick does nothing while the menu item is disabled, so double-click follows
            // the same permission and selection rules as the menu.
            propertiesMenuItem.PerformClick();
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete goes through the menu item, so the same enabled state and confirmation dialog
            // apply.
            if (e.KeyCode == Keys.Delete)
                deleteMenuItem.PerformClick();
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Both menu items are enabled only when at least one row is selected and the user
            // holds the EventsRegister permission.
            var rows = dataGridView.GetSelectedRowsData<FuelEventRow>();
            propertiesMenuItem.Enabled = rows.Count > 0 && _permissions.EventsRegister;
            deleteMenuItem.Enabled     = rows.Count > 0 && _permissions.EventsRegister;
        }

        #endregion
    }
}
