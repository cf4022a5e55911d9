/*
 * Shows refuelling events for a chosen time window in a grid, and exports the grid to Excel. Users
 * with the right permission can also edit or delete events, or import them from a CSV file.
 * Loading runs on a BackgroundWorker: DoWork fetches events and fuel cards and pairs each event
 * with its card, then RunWorkerCompleted stores the result in _rows and rebuilds the grid through
 * UpdateView, which applies the search filter and totals. The _loaded flag is cleared while a
 * load, edit, delete or import is under way; F5 and form closing check it, and each change ends by
 * setting it again or by starting a fresh load. Import, edit and delete are offered only when the
 * equipment ACL grants EventsRegister.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Exceptions;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using Dalrilin.UI.Controls;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Window over refuel events. Rows are held in _rows, and every persistent change goes through
    /// the refuel event repository before the grid is repainted or reloaded.
    /// </summary>
    public class FormFuelTransactions : Form
    {
        /// <summary>
        /// Background for cells that need attention: the site cell when the event has no provider,
        /// and the volume cell when its status is "anomalous".
        /// </summary>
        private readonly Color _attentionColor = Color.Khaki;
        /// <summary>
        /// Background for a card number cell whose number matched no known fuel card.
        /// </summary>
        private readonly Color _inactiveColor = Color.Gainsboro;

        private readonly IUiAggregateService _uiAggregateService;
        private readonly IEquipmentACL _equipmentACL;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IDriverRepository _driverRepository;
        private readonly IFuelCardRepository _fuelCardRepository;
        private readonly IRefuelEventRepository _refuelEventRepository;
        /// <summary>
        /// Runs the load in DoWork. Calling RunWorkerAsync while it is still busy throws
        /// InvalidOperationException, which is why F5 checks _loaded first.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Volatile because DoWork writes it on a worker thread while UI handlers read it; false
        /// means a load or change is under way.
        /// </summary>
        private volatile bool _loaded;

        /// <summary>
        /// The default window is one day, from today's midnight to the next midnight; the period
        /// dialog replaces both bounds.
        /// </summary>
        private DateTime _from = DateTime.Today;
        private DateTime _till = DateTime.Today.AddDays(1);

        /// <summary>
        /// Rows from the last successful load, later shrunk by deletes. It is null until a first
        /// load succeeds, and UpdateView assumes it is set.
        /// </summary>
        private List<FuelTransactionRow> _rows;

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton tSButtonRemoveFilter;
        private ToolStripSeparator toolStripSeparator1;
        private DataGridView dataGridView;
        private ToolStripButton tSButtonImport;
        private OpenFileDialog openFileDialog;
        private ToolStripLabel tSLabelInfo;
        private ContextMenuStrip cmsRow;
        private ToolStripMenuItem tSMenuItemProperties;
        private ToolStripMenuItem tSMenuItemDelete;
        private CueToolStripTextBox tSTextBoxFilter;
        private ToolStripButton tSButtonPeriod;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tSButtonExport;
        private SaveFileDialog saveFileDialog;
        private ContextMenuStrip cmsHeader;
        private DataGridViewTextBoxColumn ColumnTime;
        private DataGridViewTextBoxColumn ColumnCardNumber;
        private DataGridViewTextBoxColumn ColumnEquipment;
        private DataGridViewTextBoxColumn ColumnIdentCard;
        private DataGridViewTextBoxColumn ColumnDriver;
        private DataGridViewTextBoxColumn ColumnSite;
        private DataGridViewTextBoxColumn ColumnProduct;
        private DataGridViewTextBoxColumn ColumnVolume;
        private DataGridViewTextBoxColumn ColumnTotalizer;
        private DataGridViewTextBoxColumn ColumnPrice;
        private DataGridViewTextBoxColumn ColumnAmount;
        private DataGridViewTextBoxColumn ColumnAddress;

        /// <summary>
        /// Caches the ACL and repositories from the aggregate service, then builds the controls.
        /// AutoGenerateColumns is switched off so only the designed columns, bound by
        /// DataPropertyName, appear.
        /// </summary>
        public FormFuelTransactions(IUiAggregateService uiAggregateService)
        {
            _uiAggregateService = uiAggregateService;
            _equipmentACL = uiAggregateService.ACL.EquipmentACL;
            _equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _driverRepository = uiAggregateService.DriverUnitOfWork.DriverRepository;
            _fuelCardRepository = uiAggregateService.FuelCardRepository;
            _refuelEventRepository = uiAggregateService.RefuelEventRepository;

            InitializeComponent();
            toolStrip.Renderer = new ToolstripRenderer();
            dataGridView.AutoGenerateColumns = false;

            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Import is enabled only with the EventsRegister right, and the first load starts as soon
        /// as the form loads.
        /// </summary>
        private void FormFuelTransactions_Load(object sender, EventArgs e)
        {
            tSButtonImport.Enabled = _equipmentACL.EventsRegister;
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Closing is refused while _loaded is false, so the form cannot go away during a load or a
        /// save. Once closing is allowed, the owning window is activated.
        /// </summary>
        private void FormFuelTransactions_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_loaded)
            {
                Owner?.Activate();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// F5 reloads the current period, but only when nothing is running, which also keeps
        /// RunWorkerAsync from being called on a busy worker.
        /// </summary>
        private void FormFuelTransactions_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && _loaded)
            {
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so control changes are marshalled through Invoke. The period
        /// caption is set and the toolbar and grid are disabled before the repository calls.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _loaded = false;
            Invoke(new Action(() =>
            {
                tSButtonPeriod.Text = $@"{_from:g} - {_till:g}";
                toolStrip.Enabled = false;
                dataGridView.Enabled = false;
            }));

            // All cards are fetched once and matched by number for each event; an event whose card
            // number has no match gets a null card.
            var cards = _fuelCardRepository.GetAll();

            var rows = new List<FuelTransactionRow>();
            foreach (var refuelingEvent in _refuelEventRepository.Get(_from, _till))
            {
                var card = cards.FirstOrDefault(c => c.Number == refuelingEvent.Details.CardNumber);
                var row = new FuelTransactionRow(refuelingEvent, card);
                rows.Add(row);
            }
            // The list is handed to RunWorkerCompleted through e.Result rather than assigned here,
            // so _rows is only touched on the UI thread.
            e.Result = rows;
        }

        /// <summary>
        /// Runs on the UI thread. On success the new rows replace _rows and the current filter text
        /// is reapplied. On failure the toolbar and grid stay usable only if an earlier load left
        /// rows, and the error is shown. Either way _loaded is set, so F5 and closing work again.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                toolStrip.Enabled = true;
                dataGridView.Enabled = true;
                _rows = e.Result as List<FuelTransactionRow>;
                UpdateView(tSTextBoxFilter.TextBox?.Text?.Comparable());
            }
            else
            {
                toolStrip.Enabled = _rows != null;
                dataGridView.Enabled = _rows != null;
                this.ShowError(Text, e.Error);
            }
            _loaded = true;
        }

        /// <summary>
        /// Filters _rows against the visible columns (a null query keeps every row), sorts by time
        /// and binds a sortable list. The label shows the count and summed volume: rows of 10, 20.5
        /// and 5 litres give "Количество: 3; Объём: 35.5 л", with the current culture's decimal
        /// separator.
        /// </summary>
        private void UpdateView(string query = null)
        {
            var columns = dataGridView.GetVisibleColumns();
            var rows = _rows.Where(row => query?.Filter(row, columns) ?? true).OrderBy(row => row.Time).ToSortableBindingList();
            dataGridView.DataSource = rows;
            tSLabelInfo.Text = $@"Количество: {rows.Count}; Объём: {rows.Sum(row => row.Volume)} л";
        }

        /// <summary>
        /// Opens the period dialog with MaxSelectionCount set to 92. A cancelled dialog or a
        /// missing bound leaves the period as it is; otherwise both bounds are replaced and a
        /// reload starts.
        /// </summary>
        private void tSButtonPeriod_Click(object sender, EventArgs e)
        {
            using (var form = new FormPeriod(false))
            {
                form.MaxSelectionCount = 92;
                if (form.ShowDialog(this) != DialogResult.OK || form.From == null || form.Till == null)
                {
                    return;
                }
                _from = form.From.Value;
                _till = form.Till.Value;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        private void tSButtonExport_Click(object sender, EventArgs e)
        {
            // Suggests a file name stamped with the current time to the minute; the dialog's
            // default extension is xls.
            saveFileDialog.FileName = $@"fuel_transactions_{DateTime.Now:yyyy-MM-dd_HH-mm}";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // Any failure while writing is reported under the clicked item's text instead of
                // propagating.
                dataGridView.BuildExcelSheet(saveFileDialog.FileName, "sheet");
            }
            catch (Exception exception)
            {
                this.ShowError((sender as ToolStripItem)?.Text, exception);
            }
        }

        /// <summary>
        /// Every keystroke re-filters the loaded rows in memory without a reload. The clear-filter
        /// button is enabled only while the normalised text has non-blank content.
        /// </summary>
        private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            var filter = tSTextBoxFilter.TextBox?.Text?.Comparable();
            tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(filter);
            UpdateView(filter);
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which rebuilds the view; the button is also
        /// disabled here directly.
        /// </summary>
        private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
        {
            if (tSTextBoxFilter.TextBox == null)
            {
                return;
            }
            tSTextBoxFilter.Text = string.Empty;
            tSButtonRemoveFilter.Enabled = false;
        }

        /// <summary>
        /// A right click on an unselected cell moves the selection to that cell, so the context
        /// menu's actions apply to the row under the pointer rather than to the earlier selection.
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

        /// <summary>
        /// Row-header cells (column -1) get no menu. The column-header row gets the column
        /// visibility menu, and data cells get the edit/delete menu only with the EventsRegister
        /// right.
        /// </summary>
        private void dataGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                return;
            }
            if (e.RowIndex == -1)
            {
                e.ContextMenuStrip = cmsHeader;
            }
            else if (_equipmentACL.EventsRegister)
            {
                e.ContextMenuStrip = cmsRow;
            }
        }

        /// <summary>
        /// Rebuilds the header menu each time it opens, with one checkable item per column in
        /// display order, so reordered or hidden columns are reflected.
        /// </summary>
        private void cmsHeader_Opening(object sender, CancelEventArgs e)
        {
            if (!(sender is ContextMenuStrip menu))
            {
                return;
            }
            menu.Items.Clear();
            var columns = dataGridView.Columns.OfType<DataGridViewColumn>().OrderBy(column => column.DisplayIndex).ToList();
            foreach (DataGridViewColumn column in columns)
            {
                var menuItem = new ToolStripMenuItem(column.HeaderText)
                {
                    CheckOnClick = true,
                    Checked = column.Visible,
                    Enabled = columns.Count > 1,
                    Tag = column
                };
                // Each item keeps its column in Tag, and toggling the check shows or hides that
                // column. Because UpdateView filters on visible columns, the next filter change
                // searches only the columns still shown.
                menuItem.CheckedChanged += delegate (object o, EventArgs args)
                {
                    if (!(o is ToolStripMenuItem item))
                    {
                        return;
                    }
                    if (item.Tag is DataGridViewColumn c)
                    {
                        c.Visible = item.Checked;
                    }
                };
                menu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Edits the selected events through the refuelling dialog. With several rows the dialog
        /// opens without an event, and equipment, driver and time tolerance are applied to each
        /// row. With a single row the dialog opens on that row's event and also sets the
        /// description.
        /// </summary>
        private async void tSMenuItemProperties_Click(object sender, EventArgs e)
        {
            if (!_equipmentACL.EventsRegister || dataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            var operation = (sender as ToolStripItem)?.Text;
            var rows = dataGridView.GetSelectedRowsData<FuelTransactionRow>();
            if (rows.Count > 1)
            {
                using (var form = new FormRegisterRefueling(_uiAggregateService))
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    try
                    {
                        // Changes are written into the row objects first, then each event is saved
                        // in turn on a task. Refresh repaints from the changed objects without a
                        // reload.
                        _loaded = false;
                        var equipment = _equipmentRepository.GetById(form.EquipmentId);
                        var driver = _driverRepository.GetById(form.DriverId);
                        foreach (var row in rows)
                        {
                            row.Event.Equipment = equipment;
                            row.Event.Driver = driver;
                            row.Event.Details.TimeTolerance = form.TimeTolerance.Value;
                            await Task.Factory.StartNew(() =>
                            {
                                _refuelEventRepository.Edit(row.Event);
                            });
                        }
                        dataGridView.Refresh();
                        _loaded = true;
                    }
                    catch (Exception exception)
                    {
                        // A failed save leaves the in-memory rows already changed, so a reload
                        // replaces them with the repository's state; _loaded stays false until
                        // that load completes.
                        this.ShowError(operation, exception);
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            else
            {
                // Reached for one selected row; the null check covers a selection that yields no
                // bound row.
                var row = rows.FirstOrDefault();
                if (row == null)
                {
                    return;
                }
                using (var form = new FormRegisterRefueling(_uiAggregateService, row.Event))
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    try
                    {
                        _loaded = false;
                        row.Event.Equipment = _equipmentRepository.GetById(form.EquipmentId);
                        row.Event.Driver = _driverRepository.GetById(form.DriverId);
                        row.Event.Details.TimeTolerance = form.TimeTolerance.Value;
                        row.Event.Details.Description = form.Description;
                        await Task.Factory.StartNew(() =>
                        {
                            _refuelEventRepository.Edit(row.Event);
                        });
                        dataGridView.Refresh();
                        _loaded = true;
                    }
                    catch (Exception exception)
                    {
                        this.ShowError(operation, exception);
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation showing the count, then deletes each selected event in the
        /// repository one after another. It then removes those rows from _rows and rebuilds the
        /// view without a reload.
        /// </summary>
        private async void tSMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (!_equipmentACL.EventsRegister || dataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            var rows = dataGridView.GetSelectedRowsData<FuelTransactionRow>();
            var operation = (sender as ToolStripItem)?.Text;
            // Picks one of the three given noun forms to agree with the count in the confirmation
            // text.
            var grammaticalNumber = rows.Count.GrammaticalNumber("заправку", "заправки", "заправок");
            var message = $@"Вы действительно хотите удалить {rows.Count} {grammaticalNumber}?";
            if (this.ShowDialog(operation, message) != DialogResult.OK)
            {
                return;
            }
            try
            {
                _loaded = false;
                foreach (var row in rows)
                {
                    await Task.Factory.StartNew(() =>
                    {
                        _refuelEventRepository.Delete(row.Event);
                    });
                }

                foreach (var row in rows)
                {
                    _rows.Remove(row);
                }
                // An active filter is cleared by clicking its button, whose TextChanged path
                // rebuilds the view; otherwise the view is rebuilt directly.
                if (tSButtonRemoveFilter.Enabled)
                {
                    tSButtonRemoveFilter.PerformClick();
                }
                else
                {
                    UpdateView();
                }
                _loaded = true;
            }
            catch (Exception exception)
            {
                // If any delete fails, a full reload brings the grid and _rows back in line with
                // the repository.
                this.ShowError(operation, exception);
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Header cells are skipped. Each data cell gets at most one highlight, chosen by the first
        /// matching rule: the site column without a provider, the volume column with status
        /// "anomalous", or the card column whose number is non-empty but matched no fuel card.
        /// Handled stops default painting after the cell is drawn with the new background.
        /// </summary>
        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }
            var row = (FuelTransactionRow)dataGridView.Rows[e.RowIndex].DataBoundItem;
            if (row.Event.Details.Provider == null && e.ColumnIndex == ColumnSite.Index)
            {
                e.CellStyle.BackColor = _attentionColor;
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                e.Handled = true;
            }
            else if (row.Event.Details.Status == "anomalous" && e.ColumnIndex == ColumnVolume.Index)
            {
                e.CellStyle.BackColor = _attentionColor;
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                e.Handled = true;
            }
            else if (row.CardNumber.IsNotEmpty() && row.Card == null && e.ColumnIndex == ColumnCardNumber.Index)
            {
                e.CellStyle.BackColor = _inactiveColor;
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A left double click runs the same path as the Properties menu item, including its
        /// permission and selection checks.
        /// </summary>
        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                tSMenuItemProperties.PerformClick();
            }
        }

        /// <summary>
        /// The Delete key reuses the Delete menu item with its permission check and confirmation.
        /// </summary>
        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                tSMenuItemDelete.PerformClick();
            }
        }

        /// <summary>
        /// Imports a CSV of transactions, keeping only those whose card is bound to equipment. Each
        /// becomes a refuel event for that equipment unless the equipment already has an event at
        /// exactly the same time. A reload follows whether the import succeeds or fails.
        /// </summary>
        private async void tSButtonImport_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            var fileName = openFileDialog.FileName;
            // Only the exact extension ".csv" continues; anything else returns without a message
            // and before _loaded or the toolbar are touched.
            if (Path.GetExtension(fileName) != ".csv")
            {
                return;
            }
            _loaded = false;
            toolStrip.Enabled = false;
            try
            {
                // Reader errors, such as a missing column or an unparsable value, land in the
                // catch below.
                var readerResult = FuelTransactionsReader(fileName);
                // Only cards bound to equipment count, each reduced to a card number and equipment
                // id pair.
                var cards = _fuelCardRepository.GetAll().Where(fuelCard => fuelCard.Equipment != null)
                            .Select(fuelCard => new {EquipmentId = fuelCard.Equipment.Id, fuelCard.Number}).ToList();
                // Existing events are fetched once, for the span between the earliest and latest
                // imported times, so duplicates can be checked in memory. The reader always
                // returns at least one transaction, so Min and Max have input.
                var fromTime = readerResult.Min(transaction => transaction.Time);
                var tillTime = readerResult.Max(transaction => transaction.Time);
                var refuelingEvents = await Task.Factory.StartNew(
                    () => _refuelEventRepository.Get(fromTime, tillTime));

                var transactions = readerResult.Where(tr => cards.Any(it => it.Number == tr.Card));
                foreach (var transactionsGroup in transactions.GroupBy(tr => tr.Card))
                {
                    // Example: card "A" bound to equipment 7 has transactions at 10:00 and 12:00,
                    // and equipment 7 already holds an event at 10:00; only the 12:00 event is
                    // added.
                    var equipmentId = cards.First(it => it.Number == transactionsGroup.Key).EquipmentId;
                    var equipmentRefuelingEvents = refuelingEvents.Where(transaction =>
                        transaction.Equipment != null && transaction.Equipment.Id == equipmentId).ToList();
                    foreach (var transaction in transactionsGroup)
                    {
                        // Imported events carry only volume, card number and address in their
                        // details, plus equipment and time on the event.
                        var details = new RefuelDetails
                        {
                            Volume = (double) transaction.Volume,
                            CardNumber = transaction.Card,
                            Address = transaction.Address
                        };
                        var refuelingEvent = new RefuelEvent
                        {
                            Equipment = _equipmentRepository.GetById(equipmentId), 
                            Time = transaction.Time, 
                            Details = details
                        };
                        // The duplicate check is exact time equality per equipment, so a
                        // difference of one second counts as a new event.
                        var exists = equipmentRefuelingEvents.FirstOrDefault(tr => tr.Time == transaction.Time);
                        if (exists == null)
                        {
                            await Task.Factory.StartNew(() => { _refuelEventRepository.Add(refuelingEvent); });
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                var operation = (sender as ToolStripItem)?.Text;
                this.ShowError(operation, exception);
            }
            finally
            {
                // The reload sets _loaded again and normally re-enables the toolbar, both switched
                // off above.
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Parses the CSV into transactions. Lines are read as Windows-1251, blank lines are
        /// dropped and each line is re-encoded. The first line is the header, and at least one data
        /// line must follow.
        /// </summary>
        private static List<FuelTransaction> FuelTransactionsReader(string fileName)
        {
            var result = new List<FuelTransaction>();
            var srcEncoding = System.Text.Encoding.GetEncoding(1251);
            var rows = fileName.WriteSafeReadAllLines(srcEncoding).Where(l => !string.IsNullOrWhiteSpace(l))
                               .Select(l => System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(srcEncoding,System.Text.Encoding.UTF8, srcEncoding.GetBytes(l)))).ToArray();
            if (rows.Length < 2)
            {
                throw new BatchUpdateException("Импортируемый файл не содержит данных");
            }
            // Fields are split on ";" with empty fields kept. Every line, header included, must
            // have the header's field count, otherwise the whole file is rejected.
            var separator = new[] {";"};
            var headerRow = rows.First().Split(separator, StringSplitOptions.None);
            if (rows.Any(l => l.Split(separator, StringSplitOptions.None).Length != headerRow.Length))
            {
                throw new BatchUpdateException("Не совпадение количества полей заголовка и содержимого");
            }
            // Columns are located by name after Comparable normalisation, so their order in the
            // file is free. A header normalising to card;time;volume gives cardIndex 0, timeIndex
            // 1, volumeIndex 2 and addressIndex -1. Time, card and volume are required; address is
            // optional.
            var timeIndex = headerRow.ToList().FindIndex(c => c.Comparable() == "time");
            var cardIndex = headerRow.ToList().FindIndex(c => c.Comparable() == "card");
            var volumeIndex = headerRow.ToList().FindIndex(c => c.Comparable() == "volume");
            var addressIndex = headerRow.ToList().FindIndex(c => c.Comparable() == "address");
            if (timeIndex == -1 || cardIndex == -1 || volumeIndex == -1)
            {
                throw new BatchUpdateException("Импортируемый файл не содержит необходимых полей:" + 
                    Environment.NewLine + "  - минимальный набор: time; card; volume" + 
                    Environment.NewLine + "  - полный набор: time; card; volume; address");
            }
            foreach (var row in rows.Skip(1))
            {
                var values = row.Split(separator, StringSplitOptions.None);
                var timeText = values[timeIndex];
                // DateTime.Parse and decimal.Parse use the current culture. A bad value throws and
                // aborts the import before any event is added.
                var time = DateTime.Parse(timeText);
                var card = values[cardIndex].Trim();
                var volumeText = values[volumeIndex];
                var volume = decimal.Parse(volumeText);
                // Without an address column Address stays null; card and address values are
                // trimmed.
                var address = addressIndex == -1 ? null : values[addressIndex].Trim();
                result.Add(new FuelTransaction() {Time = time, Card = card, Volume = volume, Address = address});
            }
            return result;
        }

        /// <summary>
        /// Disposes the components container, which holds the two context menus.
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
        /// Builds the toolbar, grid, menus and dialogs and wires every event handler. Columns bind
        /// to row properties by DataPropertyName; totalizer, price, amount and address start hidden
        /// and can be shown from the header menu. KeyPreview lets the form's KeyDown see F5 first,
        /// and the period caption set here is replaced on the first load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FormFuelTransactions));
            var headerCellStyle = new DataGridViewCellStyle();
            var timeCellStyle = new DataGridViewCellStyle();
            var productCellStyle = new DataGridViewCellStyle();
            var volumeCellStyle = new DataGridViewCellStyle();
            var totalizerCellStyle = new DataGridViewCellStyle();
            var priceCellStyle = new DataGridViewCellStyle();
            var amountCellStyle = new DataGridViewCellStyle();
            this.toolStrip = new ToolStrip();
            this.tSTextBoxFilter = new CueToolStripTextBox();
            this.tSButtonRemoveFilter = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tSButtonPeriod = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tSButtonImport = new ToolStripButton();
            this.tSLabelInfo = new ToolStripLabel();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tSButtonExport = new ToolStripButton();
            this.dataGridView = new DataGridView();
            this.cmsRow = new ContextMenuStrip(this.components);
            this.tSMenuItemProperties = new ToolStripMenuItem();
            this.tSMenuItemDelete = new ToolStripMenuItem();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.cmsHeader = new ContextMenuStrip(this.components);
            this.ColumnTime = new DataGridViewTextBoxColumn();
            this.ColumnCardNumber = new DataGridViewTextBoxColumn();
            this.ColumnEquipment = new DataGridViewTextBoxColumn();
            this.ColumnIdentCard = new DataGridViewTextBoxColumn();
            this.ColumnDriver = new DataGridViewTextBoxColumn();
            this.ColumnSite = new DataGridViewTextBoxColumn();
            this.ColumnProduct = new DataGridViewTextBoxColumn();
            this.ColumnVolume = new DataGridViewTextBoxColumn();
            this.ColumnTotalizer = new DataGridViewTextBoxColumn();
            this.ColumnPrice = new DataGridViewTextBoxColumn();
            this.ColumnAmount = new DataGridViewTextBoxColumn();
            this.ColumnAddress = new DataGridViewTextBoxColumn();
            this.toolStrip.SuspendLayout();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            this.cmsRow.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[]
            {
                this.tSTextBoxFilter,
                this.tSButtonRemoveFilter,
                this.toolStripSeparator1,
                this.tSButtonPeriod,
                this.toolStripSeparator2,
                this.tSButtonImport,
                this.tSLabelInfo,
                this.toolStripSeparator3,
                this.tSButtonExport
            });
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(1184, 25);
            this.toolStrip.TabIndex = 40;
            this.toolStrip.Text = "toolStrip1";
            // 
            // tSTextBoxFilter
            // 
            this.tSTextBoxFilter.AutoSize = false;
            this.tSTextBoxFilter.CueBanner = "Поиск";
            this.tSTextBoxFilter.Font = new Font("Segoe UI", 9F);
            this.tSTextBoxFilter.Name = "tSTextBoxFilter";
            this.tSTextBoxFilter.Size = new Size(300, 25);
            this.tSTextBoxFilter.TextChanged += new EventHandler(this.tSTextBoxFilter_TextChanged);
            // 
            // tSButtonRemoveFilter
            // 
            this.tSButtonRemoveFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tSButtonRemoveFilter.Enabled = false;
            this.tSButtonRemoveFilter.Image = Resources.filter_delete;
            this.tSButtonRemoveFilter.ImageTransparentColor = Color.Magenta;
            this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
            this.tSButtonRemoveFilter.Size = new Size(23, 22);
            this.tSButtonRemoveFilter.Text = "Отключить отбор";
            this.tSButtonRemoveFilter.Click += new EventHandler(this.tSButtonRemoveFilter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tSButtonPeriod
            // 
            this.tSButtonPeriod.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tSButtonPeriod.Image = (Image)resources.GetObject("tSButtonPeriod.Image");
            this.tSButtonPeriod.ImageTransparentColor = Color.Magenta;
            this.tSButtonPeriod.Name = "tSButtonPeriod";
            this.tSButtonPeriod.Size = new Size(198, 22);
            this.tSButtonPeriod.Text = "2023-01-30 00:00 - 2023-02-06 00:00";
            this.tSButtonPeriod.Click += new EventHandler(this.tSButtonPeriod_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // tSButtonImport
            // 
            this.tSButtonImport.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tSButtonImport.Image = (Image)resources.GetObject("tSButtonImport.Image");
            this.tSButtonImport.ImageTransparentColor = Color.Magenta;
            this.tSButtonImport.Name = "tSButtonImport";
            this.tSButtonImport.Size = new Size(108, 22);
            this.tSButtonImport.Text = "Импорт заправок";
            this.tSButtonImport.ToolTipText = resources.GetString("tSButtonImport.ToolTipText");
            this.tSButtonImport.Click += new EventHandler(this.tSButtonImport_Click);
            // 
            // tSLabelInfo
            // 
            this.tSLabelInfo.Alignment = ToolStripItemAlignment.Right;
            this.tSLabelInfo.Name = "tSLabelInfo";
            this.tSLabelInfo.Size = new Size(62, 22);
            this.tSLabelInfo.Text = "Всего: н/д";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // tSButtonExport
            // 
            this.tSButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tSButtonExport.Image = Resources.export_excel;
            this.tSButtonExport.ImageTransparentColor = Color.Magenta;
            this.tSButtonExport.Name = "tSButtonExport";
            this.tSButtonExport.Size = new Size(23, 22);
            this.tSButtonExport.Text = "Сохранить в Excel";
            this.tSButtonExport.Click += new EventHandler(this.tSButtonExport_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                this.ColumnTime,
                this.ColumnCardNumber,
                this.ColumnEquipment,
                this.ColumnIdentCard,
                this.ColumnDriver,
                this.ColumnSite,
                this.ColumnProduct,
                this.ColumnVolume,
                this.ColumnTotalizer,
                this.ColumnPrice,
                this.ColumnAmount,
                this.ColumnAddress
            });
            this.dataGridView.Location = new Point(12, 28);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(1160, 521);
            this.dataGridView.TabIndex = 41;
            this.dataGridView.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(this.dataGridView_CellContextMenuStripNeeded);
            this.dataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDoubleClick);
            this.dataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView_CellPainting);
            this.dataGridView.KeyDown += new KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // cmsRow
            // 
            this.cmsRow.Items.AddRange(new ToolStripItem[]
            {
                this.tSMenuItemProperties,
                this.tSMenuItemDelete
            });
            this.cmsRow.Name = "contextMenuStrip";
            this.cmsRow.Size = new Size(126, 48);
            // 
            // tSMenuItemProperties
            // 
            this.tSMenuItemProperties.Image = Resources.gear;
            this.tSMenuItemProperties.Name = "tSMenuItemProperties";
            this.tSMenuItemProperties.Size = new Size(125, 22);
            this.tSMenuItemProperties.Text = "Свойства";
            this.tSMenuItemProperties.Click += new EventHandler(this.tSMenuItemProperties_Click);
            // 
            // tSMenuItemDelete
            // 
            this.tSMenuItemDelete.Name = "tSMenuItemDelete";
            this.tSMenuItemDelete.Size = new Size(125, 22);
            this.tSMenuItemDelete.Text = "Удалить";
            this.tSMenuItemDelete.Click += new EventHandler(this.tSMenuItemDelete_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "csv";
            this.openFileDialog.Filter = "Текст CSV|*.csv|Все файлы|*.*";
            this.openFileDialog.Title = "Загрузить файл";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xls";
            this.saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
            // 
            // cmsHeader
            // 
            this.cmsHeader.Name = "cmsHeader";
            this.cmsHeader.Size = new Size(61, 4);
            this.cmsHeader.Opening += new CancelEventHandler(this.cmsHeader_Opening);
            // 
            // ColumnTime
            // 
            this.ColumnTime.DataPropertyName = "Time";
            timeCellStyle.Format = "dd MMMM yyyy г. HH:mm";
            timeCellStyle.NullValue = null;
            this.ColumnTime.DefaultCellStyle = timeCellStyle;
            this.ColumnTime.HeaderText = "Время";
            this.ColumnTime.Name = "ColumnTime";
            this.ColumnTime.ReadOnly = true;
            this.ColumnTime.Width = 150;
            // 
            // ColumnCardNumber
            // 
            this.ColumnCardNumber.DataPropertyName = "CardNumber";
            this.ColumnCardNumber.HeaderText = "Карта";
            this.ColumnCardNumber.Name = "ColumnCardNumber";
            this.ColumnCardNumber.ReadOnly = true;
            this.ColumnCardNumber.Width = 125;
            // 
            // ColumnEquipment
            // 
            this.ColumnEquipment.DataPropertyName = "Equipment";
            this.ColumnEquipment.HeaderText = "Объект";
            this.ColumnEquipment.Name = "ColumnEquipment";
            this.ColumnEquipment.ReadOnly = true;
            this.ColumnEquipment.Width = 150;
            // 
            // ColumnIdentCard
            // 
            this.ColumnIdentCard.DataPropertyName = "IdentCard";
            this.ColumnIdentCard.HeaderText = "Карта 2";
            this.ColumnIdentCard.Name = "ColumnIdentCard";
            this.ColumnIdentCard.ReadOnly = true;
            this.ColumnIdentCard.Width = 125;
            // 
            // ColumnDriver
            // 
            this.ColumnDriver.DataPropertyName = "Driver";
            this.ColumnDriver.HeaderText = "Водитель";
            this.ColumnDriver.Name = "ColumnDriver";
            this.ColumnDriver.ReadOnly = true;
            this.ColumnDriver.Width = 150;
            // 
            // ColumnSite
            // 
            this.ColumnSite.DataPropertyName = "Site";
            this.ColumnSite.HeaderText = "АЗС";
            this.ColumnSite.Name = "ColumnSite";
            this.ColumnSite.ReadOnly = true;
            this.ColumnSite.Width = 150;
            // 
            // ColumnProduct
            // 
            this.ColumnProduct.DataPropertyName = "Product";
            productCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.ColumnProduct.DefaultCellStyle = productCellStyle;
            this.ColumnProduct.HeaderText = "Топливо";
            this.ColumnProduct.Name = "ColumnProduct";
            this.ColumnProduct.ReadOnly = true;
            // 
            // ColumnVolume
            // 
            this.ColumnVolume.DataPropertyName = "Volume";
            volumeCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            volumeCellStyle.Format = "N2";
            volumeCellStyle.NullValue = null;
            this.ColumnVolume.DefaultCellStyle = volumeCellStyle;
            this.ColumnVolume.HeaderText = "Объем";
            this.ColumnVolume.Name = "ColumnVolume";
            this.ColumnVolume.ReadOnly = true;
            this.ColumnVolume.Width = 75;
            // 
            // ColumnTotalizer
            // 
            this.ColumnTotalizer.DataPropertyName = "Totalizer";
            totalizerCellStyle.Format = "N2";
            totalizerCellStyle.NullValue = null;
            this.ColumnTotalizer.DefaultCellStyle = totalizerCellStyle;
            this.ColumnTotalizer.HeaderText = "Суммарник";
            this.ColumnTotalizer.Name = "ColumnTotalizer";
            this.ColumnTotalizer.ReadOnly = true;
            this.ColumnTotalizer.Visible = false;
            // 
            // ColumnPrice
            // 
            this.ColumnPrice.DataPropertyName = "Price";
            priceCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            priceCellStyle.Format = "C2";
            priceCellStyle.NullValue = null;
            this.ColumnPrice.DefaultCellStyle = priceCellStyle;
            this.ColumnPrice.HeaderText = "Цена";
            this.ColumnPrice.Name = "ColumnPrice";
            this.ColumnPrice.ReadOnly = true;
            this.ColumnPrice.Visible = false;
            this.ColumnPrice.Width = 75;
            // 
            // ColumnAmount
            // 
            this.ColumnAmount.DataPropertyName = "Amount";
            amountCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            amountCellStyle.Format = "C2";
            amountCellStyle.NullValue = null;
            this.ColumnAmount.DefaultCellStyle = amountCellStyle;
            this.ColumnAmount.HeaderText = "Стоимость";
            this.ColumnAmount.Name = "ColumnAmount";
            this.ColumnAmount.ReadOnly = true;
            this.ColumnAmount.Visible = false;
            // 
            // ColumnAddress
            // 
            this.ColumnAddress.DataPropertyName = "Address";
            this.ColumnAddress.HeaderText = "Адрес";
            this.ColumnAddress.Name = "ColumnAddress";
            this.ColumnAddress.ReadOnly = true;
            this.ColumnAddress.Visible = false;
            this.ColumnAddress.Width = 300;
            // 
            // FormFuelTransactions
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1184, 561);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip);
            this.KeyPreview = true;
            this.MinimumSize = new Size(1200, 600);
            this.Name = "FormFuelTransactions";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Учет заправок";
            this.FormClosing += new FormClosingEventHandler(this.FormFuelTransactions_FormClosing);
            this.Load += new EventHandler(this.FormFuelTransactions_Load);
            this.KeyDown += new KeyEventHandler(this.FormFuelTransactions_KeyDown);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((ISupportInitialize)this.dataGridView).EndInit();
            this.cmsRow.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
