/*
 * Shows fuel limit policies in a filterable grid and lets a user with the fuel-card edit right
 * create, edit and delete them. The repository is read once into an in-memory list, and every
 * later view (filtering, re-sorting, edits, deletes) is rebuilt from that list rather than fetched
 * again. Create, edit and delete call the repository on a background task first and then patch the
 * same list, so the grid and the store stay in step without a reload. Grid layout is captured
 * before saved settings are applied at load, written back on close, and can be reset from the
 * column header menu.
 */
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Mappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Dalrilin.UI.Administration
{
    public class FuelPoliciesForm : Form
    {
        private readonly IUiAggregateService _uiService;
        private readonly IAccountACL _permissions;
        private readonly IFuelPoliciesRepository _fuelPoliciesRepository;
        /// <summary>
        /// Layout captured before any saved settings are applied, so a reset returns to the layout
        /// built by the designer code.
        /// </summary>
        private GridSettings _defaultSettings;
        /// <summary>
        /// Most recent fetch; LoadView hands it back while it is still running so overlapping
        /// refreshes share one repository call.
        /// </summary>
        private Task _loadTask;
        /// <summary>
        /// Master list of every policy; the grid only ever shows a filtered, sorted copy of it, and
        /// create, edit and delete mutate it directly.
        /// </summary>
        private List<FuelPolicy> _rows = new List<FuelPolicy>();

        public FuelPoliciesForm(IUiAggregateService uiService)
        {
            _uiService = uiService;
            _permissions = uiService.ACL.AccountACL;
            _fuelPoliciesRepository = uiService.FuelPoliciesRepository;

            InitializeComponent();
            // Fields are copied from the service before InitializeComponent, so event handlers
            // wired there can use them.
            dataGridView.ShowCellContextMenusOnMono();

            InitGridColumns();
            InitGridKeys();

            toolStrip.Renderer = new ToolstripRenderer();
            // Without this, binding a list would append a column for every public property next to
            // the designer columns.
            dataGridView.AutoGenerateColumns = false;
        }

        private void InitGridColumns()
        {
            dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colName.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colMaxPerTx.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colWeekLimit.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colMonthLimit.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colAllowedDays.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colAllowedHours.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colCardsCount.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Runs after InitializeComponent, so these names replace the designer-assigned ones for
        /// every later lookup by column name.
        /// </summary>
        private void InitGridKeys()
        {
            colName.Name = "policy_name";
            colMaxPerTx.Name = "limit_per_tx";
            colWeekLimit.Name = "limit_week";
            colMonthLimit.Name = "limit_month";
            colAllowedDays.Name = "allow_days";
            colAllowedHours.Name = "allow_hours";
            colCardsCount.Name = "cards_count";
        }

        private async void FormFuelPolicies_Load(object sender, EventArgs e)
        {
            // Settings go on before the first bind so saved visibility and order are already in
            // place when rows appear.
            LoadViewSettings();
            await LoadView();
            UpdateView();
        }

        private void FormFuelPolicies_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Whatever the user did to widths, order and visibility is saved, and
            // PersistViewSettings swallows any failure so closing is never blocked.
            PersistViewSettings(dataGridView.CaptureSettings());
            Owner?.Activate();
        }

        private async void FormFuelPolicies_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Closes the form only when it was opened with ShowDialog; KeyPreview lets
                        // the form see the key even when the grid has focus.
                        DialogResult = DialogResult.Cancel;
                        break;

                    case Keys.F5:
                        await LoadView();
                        // Clicking clear empties the filter text, and the TextChanged handler then
                        // rebuilds the grid; otherwise no event would fire, so the view is rebuilt
                        // directly.
                        if (clearFilterButton.Enabled) clearFilterButton.PerformClick();
                        else UpdateView();
                        break;
                }
            }
            catch
            {
            }
        }

        private Task LoadView()
        {
            // A second F5 while a fetch is in flight awaits the same task instead of starting
            // another.
            if (_loadTask != null && !_loadTask.IsCompleted)
                return _loadTask;

            _loadTask = LoadViewCore();
            return _loadTask;
        }

        private async Task LoadViewCore()
        {
            // Both stay disabled until a fetch succeeds; a failed fetch is reported and leaves
            // them disabled.
            toolStrip.Enabled = false;
            dataGridView.Enabled = false;
            try
            {
                var rows = await TaskRunner.Run(() => _fuelPoliciesRepository.GetAll());
                // The form may have been closed while the fetch ran; its controls must not be
                // touched then.
                if (IsDisposed || !IsHandleCreated) return;

                _rows = rows;
                toolStrip.Enabled = true;
                dataGridView.Enabled = true;
                // The toolstrip is re-enabled as a whole, so the create button is narrowed back to
                // the edit right afterwards.
                createPolicyButton.Enabled = _permissions.FuelCardsEdit;
            }
            catch (Exception ex)
            {
                // On failure _rows keeps its previous contents.
                this.ShowError(Text, ex);
            }
        }

        private void UpdateView(string query = null)
        {
            var columns = dataGridView.GetVisibleColumns();
            // A null query keeps every row; otherwise only columns currently visible are handed to
            // Filter, so hidden columns cannot produce a match.
            var filteredRows = _rows
                .Where(row => query == null || query.Filter(row, columns))
                .OrderBy(row => row.Name)
                .ToSortableBindingList();
            dataGridView.DataSource = filteredRows;
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            // If the hosted TextBox is missing the query is null and the full list is shown.
            var query = filterTextBox.TextBox?.Text?.Comparable();

            clearFilterButton.Enabled = query.IsNotEmpty();
            UpdateView(query);
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            if (filterTextBox.TextBox == null) return;

            // Assigning the text raises TextChanged, which disables nothing by itself; the button
            // is turned off here and the view is rebuilt by that handler.
            filterTextBox.Text = string.Empty;
            clearFilterButton.Enabled = false;
        }

        private async void createPolicyButton_Click(object sender, EventArgs e)
        {
            createPolicyButton.Enabled = false;
            try
            {
                var form = new FuelPolicyEditForm
                {
                    IsPolicyNameUnique = name =>
                    {
                        // Names are compared through Comparable on both sides, so the dialog
                        // rejects a name that matches an existing one in that form.
                        var key = name.Comparable();
                        return _rows.All(row => row.Name.Comparable() != key);
                    }
                };

                using (form)
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;

                    var created = await TaskRunner.Run(() =>
                        _fuelPoliciesRepository.Create(FuelPolicyMapper.ToNewFuelPolicy(form.Result)));
                    // The entity returned by the repository is added rather than the dialog
                    // values, so the list holds whatever the store assigned, such as its Id.
                    _rows.Add(created);

                    if (clearFilterButton.Enabled) clearFilterButton.PerformClick();
                    else UpdateView();
                }
            }
            catch (Exception ex)
            {
                var title = (sender as ToolStripItem)?.Text;
                this.ShowError(title, ex);
            }
            finally
            {
                // Also runs when the dialog is cancelled, because the return above still passes
                // through finally.
                createPolicyButton.Enabled = true;
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // The suggested name carries the current local time in yyyy-MM-dd_HH-mm form; the
            // dialog adds the xls extension set as its default.
            saveFileDialog.FileName = $"fuel_policies_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;

            try
            {
                // The sheet is built from the grid itself, so it reflects the current filter,
                // column order and visibility.
                dataGridView.BuildExcelSheet(saveFileDialog.FileName, Text);
            }
            catch (Exception ex)
            {
                var title = (sender as ToolStripItem)?.Text;
                this.ShowError(title, ex);
            }
        }

        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Index -1 is a header cell (row header or column header), which never gets selection
            // treatment.
            if (e.ColumnIndex == -1)
                return;
            if (e.RowIndex == -1)
                return;
            if (e.Button != MouseButtons.Right)
                return;

            // A right click would otherwise open the row menu over a different, previously
            // selected row; selecting the clicked cell first makes the menu act on it.
            var cell = (sender as DataGridView)?[e.ColumnIndex, e.RowIndex];
            if (cell != null && !cell.Selected)
            {
                cell.DataGridView.ClearSelection();
                cell.DataGridView.CurrentCell = cell;
                cell.Selected = true;
            }
        }

        private void dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;

            // Column headers get the column chooser regardless of rights; data rows get the edit
            // menu only with the fuel-card edit right.
            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = headerMenu;
                return;
            }

            if (_permissions.FuelCardsEdit)
                e.ContextMenuStrip = rowMenu;
        }

        private async void propertiesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_permissions.FuelCardsEdit) return;

                // Editing is defined for exactly one row; with several selected nothing happens.
                if (dataGridView.SelectedRows.Count != 1) return;
                var rows = dataGridView.GetSelectedRowsData<FuelPolicy>();

                var policy = rows[0];
                if (policy == null) return;

                using (var form = new FuelPolicyEditForm(policy.ToValues()))
                {
                    form.IsPolicyNameUnique = name =>
                    {
                        var key = name.Comparable();
                        // The policy's own Id is excluded, so saving with an unchanged name passes
                        // the check.
                        return !_rows.Any(row => row.Id != policy.Id && row.Name.Comparable() == key);
                    };
                    if (form.ShowDialog(this) != DialogResult.OK) return;

                    // The bound object is changed in place before the store is updated, and
                    // Refresh repaints it since the list itself did not change.
                    form.Result.ApplyTo(policy);
                    await TaskRunner.Run(new Action(() => _fuelPoliciesRepository.Update(policy)));
                    dataGridView.Refresh();
                }
            }
            catch (Exception ex)
            {
                var title = (sender as ToolStripItem)?.Text;
                this.ShowError(title, ex);
                try
                {
                    // The in-memory policy already carries the rejected edits, so the list is
                    // re-fetched to match the store; errors from that attempt are dropped because
                    // one has just been shown.
                    await LoadView();
                    UpdateView(filterTextBox.TextBox?.Text?.Comparable());
                }
                catch
                {
                }
            }
        }

        private async void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_permissions.FuelCardsEdit) return;
                if (dataGridView.SelectedRows.Count == 0) return;

                var rows = dataGridView.GetSelectedRowsData<FuelPolicy>();
                var title = (sender as ToolStripItem)?.Text;
                // Three Russian word forms are passed, and GrammaticalNumber picks one from the
                // count for the confirmation text.
                var numberOfRows = rows.Count.GrammaticalNumber("политику", "политики", "политик");
                var message = $"Вы действительно хотите удалить {rows.Count} {numberOfRows}?";
                if (this.ShowDeleteDialog(title, message) != DialogResult.OK) return;

                // All selected Ids go to the repository in one call; the local list is pruned only
                // after it returns.
                await TaskRunner.Run(() => _fuelPoliciesRepository.Delete(rows.Select(g => g.Id).ToArray()));
                foreach (var item in rows)
                    _rows.Remove(item);

                UpdateView(filterTextBox.TextBox?.Text?.Comparable());
            }
            catch (Exception ex)
            {
                var title = (sender as ToolStripItem)?.Text;
                this.ShowError(title, ex);
                // Redrawn after a failure so the grid again matches _rows.
                UpdateView(filterTextBox.TextBox?.Text?.Comparable());
            }
        }

        private void LoadViewSettings()
        {
            _defaultSettings = dataGridView.CaptureSettings();
            var userProperties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
            // The same key is used by PersistViewSettings; without a saved entry the grid keeps
            // its default layout.
            if (userProperties.Ui.Grids.TryGetValue("fuel-policies:list", out var gridSettings))
                dataGridView.ApplySettings(gridSettings);
        }

        private void PersistViewSettings(GridSettings gridSettings)
        {
            try
            {
                var userProperties = _uiService.EquipmentMarkerAggregateService.UserSettings.Get();
                userProperties.Ui.Grids["fuel-policies:list"] = gridSettings;
                _uiService.EquipmentMarkerAggregateService.UserSettings.Set(userProperties);
            }
            catch
            {
            }
        }

        private void ResetViewSettings()
        {
            // Stored first so the reset survives the save on close, then applied to the live grid.
            PersistViewSettings(_defaultSettings);
            dataGridView.ApplySettings(_defaultSettings);
        }

        private void headerMenu_Opening(object sender, CancelEventArgs e)
        {
            if (!(sender is ContextMenuStrip s)) return;
            // The menu is rebuilt on every opening so its checks match current column visibility.
            s.Items.Clear();

            var columns = dataGridView.Columns.OfType<DataGridViewColumn>()
                .OrderBy(column => column.DisplayIndex)
                .ToList();
            // Counted once per opening: with exactly one visible column, that column's item is
            // disabled so it cannot be hidden.
            var visible = columns.Count(c => c.Visible);
            foreach (var column in columns)
            {
                var item = new ToolStripMenuItem(column.HeaderText)
                {
                    CheckOnClick = true,
                    Checked = column.Visible,
                    Tag = column
                };

                if (column.Visible && visible <= 1)
                    item.Enabled = false;

                item.CheckedChanged += (o, _) =>
                {
                    if (!(o is ToolStripMenuItem m) || !(m.Tag is DataGridViewColumn target))
                        return;

                    // Recounts live visibility, since columns may have changed since opening. With
                    // two visible columns the count here is 2, so one may be hidden; with one, the
                    // item is re-checked and nothing is hidden.
                    if (!m.Checked && dataGridView.Columns.OfType<DataGridViewColumn>().Count(c => c.Visible) <= 1)
                    {
                        m.Checked = true;
                        return;
                    }

                    target.Visible = m.Checked;
                };

                s.Items.Add(item);
            }

            s.Items.Add(new ToolStripSeparator());

            var showAllColumns = new ToolStripMenuItem("Показать все колонки");
            showAllColumns.Click += (_, __) =>
            {
                // Uses the list captured at opening, which holds every grid column.
                foreach (var column in columns)
                    column.Visible = true;
            };
            s.Items.Add(showAllColumns);

            var reset = new ToolStripMenuItem("Сбросить вид");
            reset.Click += (_, __) => ResetViewSettings();
            s.Items.Add(reset);
        }

        /// <summary>
        /// Replaces the raw bound values of the limit, day and hour columns with display text; name
        /// and card count keep default formatting.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                    return;

                var view = (DataGridView)sender;
                var policy = view.Rows[e.RowIndex].DataBoundItem as FuelPolicy;
                if (policy == null)
                    return;

                var column = view.Columns[e.ColumnIndex];

                if (ReferenceEquals(column, colMaxPerTx))
                {
                    // A null limit means no limit and is shown as ∞; otherwise N0 gives whole
                    // litres with group separators for the current culture, so 12500 shows as
                    // 12,500 under an English culture.
                    e.Value = policy.MaxLitersPerTx?.ToString("N0") ?? "∞";
                    e.FormattingApplied = true;
                }
                else if (ReferenceEquals(column, colWeekLimit))
                {
                    e.Value = policy.WeekLiters?.ToString("N0") ?? "∞";
                    e.FormattingApplied = true;
                }
                else if (ReferenceEquals(column, colMonthLimit))
                {
                    e.Value = policy.MonthLiters?.ToString("N0") ?? "∞";
                    e.FormattingApplied = true;
                }
                else if (ReferenceEquals(column, colAllowedDays))
                {
                    e.Value = AllowedDaysFormatter.ToDisplayText(policy.AllowDays);
                    e.FormattingApplied = true;
                }
                else if (ReferenceEquals(column, colAllowedHours))
                {
                    e.Value = AllowedHoursFormatter.ToDisplayText(policy.AllowHours);
                    e.FormattingApplied = true;
                }
            }
            catch
            {
            }
        }

        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // A double click on a column header must not open the properties of whatever row
            // happens to be selected.
            if (e.RowIndex == -1) return;

            // Routed through the menu item so the permission and single-selection checks in its
            // handler apply.
            propertiesMenuItem.PerformClick();
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                deleteMenuItem.PerformClick();
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            var rows = dataGridView.GetSelectedRowsData<FuelPolicy>();
            // Keeps the row menu in line with what its handlers accept: properties for exactly one
            // row, delete for one or more, both only with the edit right.
            propertiesMenuItem.Enabled = rows.Count == 1 && _permissions.FuelCardsEdit;
            deleteMenuItem.Enabled = rows.Count > 0 && _permissions.FuelCardsEdit;
        }

        /// <summary>
        /// Holds both context menus so Dispose releases them with the form.
        /// </summary>
        private IContainer components;
        private ToolStrip toolStrip;
        private CueToolStripTextBox filterTextBox;
        private ToolStripButton clearFilterButton;
        private ToolStripSeparator actionsSeparator;
        private ToolStripButton createPolicyButton;
        private ToolStripSeparator exportSeparator;
        private ToolStripButton exportButton;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colMaxPerTx;
        private DataGridViewTextBoxColumn colWeekLimit;
        private DataGridViewTextBoxColumn colMonthLimit;
        private DataGridViewTextBoxColumn colAllowedDays;
        private DataGridViewTextBoxColumn colAllowedHours;
        private DataGridViewTextBoxColumn colCardsCount;
        private ContextMenuStrip headerMenu;
        private ContextMenuStrip rowMenu;
        private ToolStripMenuItem propertiesMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private SaveFileDialog saveFileDialog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, their layout and event wiring, and runs before any field that
        /// depends on these controls is touched.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolStrip = new ToolStrip();
            filterTextBox = new CueToolStripTextBox();
            clearFilterButton = new ToolStripButton();
            actionsSeparator = new ToolStripSeparator();
            createPolicyButton = new ToolStripButton();
            exportSeparator = new ToolStripSeparator();
            exportButton = new ToolStripButton();
            rowMenu = new ContextMenuStrip(components);
            propertiesMenuItem = new ToolStripMenuItem();
            deleteMenuItem = new ToolStripMenuItem();
            headerMenu = new ContextMenuStrip(components);
            saveFileDialog = new SaveFileDialog();
            dataGridView = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colMaxPerTx = new DataGridViewTextBoxColumn();
            colWeekLimit = new DataGridViewTextBoxColumn();
            colMonthLimit = new DataGridViewTextBoxColumn();
            colAllowedDays = new DataGridViewTextBoxColumn();
            colAllowedHours = new DataGridViewTextBoxColumn();
            colCardsCount = new DataGridViewTextBoxColumn();
            toolStrip.SuspendLayout();
            rowMenu.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();

            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                filterTextBox,
                clearFilterButton,
                actionsSeparator,
                createPolicyButton,
                exportSeparator,
                exportButton
            });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(884, 25);
            toolStrip.TabIndex = 43;
            toolStrip.Text = "toolStrip1";

            filterTextBox.AutoSize = false;
            filterTextBox.CueBanner = "Поиск";
            filterTextBox.Font = new Font("Segoe UI", 9f);
            filterTextBox.Name = "filterTextBox";
            filterTextBox.Size = new Size(300, 25);
            filterTextBox.TextChanged += filterTextBox_TextChanged;

            clearFilterButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            clearFilterButton.Enabled = false;
            clearFilterButton.Image = Resources.filter_delete;
            clearFilterButton.ImageTransparentColor = Color.Magenta;
            clearFilterButton.Name = "clearFilterButton";
            clearFilterButton.Size = new Size(23, 22);
            clearFilterButton.Text = "Очистить фильтр";
            clearFilterButton.Click += clearFilterButton_Click;

            actionsSeparator.Name = "actionsSeparator";
            actionsSeparator.Size = new Size(6, 25);

            createPolicyButton.Image = Resources.fuel_policy_add;
            createPolicyButton.ImageTransparentColor = Color.Magenta;
            createPolicyButton.Name = "createPolicyButton";
            createPolicyButton.Size = new Size(125, 22);
            createPolicyButton.Text = "Создать политику";
            createPolicyButton.Click += createPolicyButton_Click;

            exportSeparator.Name = "exportSeparator";
            exportSeparator.Size = new Size(6, 25);

            exportButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            exportButton.Image = Resources.export_excel;
            exportButton.ImageTransparentColor = Color.Magenta;
            exportButton.Name = "exportButton";
            exportButton.Size = new Size(23, 22);
            exportButton.Text = "Экспорт в Excel";
            exportButton.Click += exportButton_Click;

            rowMenu.Items.AddRange(new ToolStripItem[]
            {
                propertiesMenuItem,
                deleteMenuItem
            });
            rowMenu.Name = "rowMenu";
            rowMenu.Size = new Size(126, 48);

            propertiesMenuItem.Image = Resources.gear;
            propertiesMenuItem.Name = "propertiesMenuItem";
            propertiesMenuItem.Size = new Size(125, 22);
            propertiesMenuItem.Text = "Свойства";
            propertiesMenuItem.Click += propertiesMenuItem_Click;

            deleteMenuItem.Name = "deleteMenuItem";
            deleteMenuItem.Size = new Size(125, 22);
            deleteMenuItem.Text = "Удалить";
            deleteMenuItem.Click += deleteMenuItem_Click;

            headerMenu.Name = "headerMenu";
            headerMenu.Size = new Size(61, 4);
            headerMenu.Opening += headerMenu_Opening;

            saveFileDialog.DefaultExt = "xls";
            saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";

            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToOrderColumns = true;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                colName,
                colMaxPerTx,
                colWeekLimit,
                colMonthLimit,
                colAllowedDays,
                colAllowedHours,
                colCardsCount
            });
            dataGridView.Location = new Point(12, 28);
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(860, 521);
            dataGridView.TabIndex = 46;
            dataGridView.CellContextMenuStripNeeded += dataGridView_CellContextMenuStripNeeded;
            dataGridView.CellFormatting += dataGridView_CellFormatting;
            dataGridView.CellMouseDoubleClick += dataGridView_CellMouseDoubleClick;
            dataGridView.CellMouseDown += dataGridView_CellMouseDown;
            dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            dataGridView.KeyDown += dataGridView_KeyDown;

            colName.DataPropertyName = "Name";
            colName.HeaderText = "Политика";
            colName.MinimumWidth = 200;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.Width = 200;

            colMaxPerTx.DataPropertyName = "MaxLitersPerTx";
            colMaxPerTx.HeaderText = "За раз, л";
            colMaxPerTx.Name = "colMaxPerTx";
            colMaxPerTx.ReadOnly = true;
            colMaxPerTx.Width = 90;

            colWeekLimit.DataPropertyName = "WeekLiters";
            colWeekLimit.HeaderText = "Неделя, л";
            colWeekLimit.Name = "colWeekLimit";
            colWeekLimit.ReadOnly = true;
            colWeekLimit.Width = 90;

            colMonthLimit.DataPropertyName = "MonthLiters";
            colMonthLimit.HeaderText = "Месяц, л";
            colMonthLimit.Name = "colMonthLimit";
            colMonthLimit.ReadOnly = true;
            colMonthLimit.Width = 90;

            colAllowedDays.DataPropertyName = "AllowDays";
            colAllowedDays.HeaderText = "Дни";
            colAllowedDays.Name = "colAllowedDays";
            colAllowedDays.ReadOnly = true;
            colAllowedDays.Width = 90;

            colAllowedHours.DataPropertyName = "AllowHours";
            colAllowedHours.HeaderText = "Часы";
            colAllowedHours.Name = "colAllowedHours";
            colAllowedHours.ReadOnly = true;

            colCardsCount.DataPropertyName = "CardsCount";
            colCardsCount.HeaderText = "Карт";
            colCardsCount.Name = "colCardsCount";
            colCardsCount.ReadOnly = true;
            colCardsCount.Width = 70;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(884, 561);
            Controls.Add(dataGridView);
            Controls.Add(toolStrip);
            KeyPreview = true;
            MinimizeBox = false;
            MinimumSize = new Size(900, 600);
            Name = "FuelPoliciesForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Политики лимитов";
            FormClosing += FormFuelPolicies_FormClosing;
            Load += FormFuelPolicies_Load;
            KeyDown += FormFuelPolicies_KeyDown;

            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            rowMenu.ResumeLayout(false);
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
