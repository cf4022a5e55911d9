/*
 * A window that lists fuel cards and lets the user search, create, edit, delete and export them to
 * Excel. The full list is loaded once by a background worker into _rows; every view refresh
 * filters and sorts that in-memory list and binds a fresh copy to the grid. Create, edit and
 * delete save through the repository on a pool thread, then patch _rows locally, and if a save
 * fails they reload everything from the repository. The volatile _loaded flag is cleared while
 * loading or saving, and the closing handler refuses to close the form until it is set again.
 */
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalrilin.UI.Administration
{
	public class FormFuelCards : Form
	{
		#region Поля

		private readonly IUiAggregateService _uiAggregateService;

		private readonly IAccountACL _accountACL;

		private readonly IFuelCardRepository _fuelCardRepository;

		private readonly IEquipmentRepository _equipmentRepository;

		private readonly IDriverRepository _driverRepository;

		/// <summary>
		/// Background for "Объект" cells whose equipment is shared by more than one card in the
		/// currently bound list.
		/// </summary>
		private readonly Color _attentionColor = Color.Khaki;

		/// <summary>
		/// Runs the initial load and every reload after a failed save; its completion handler is
		/// the only place that replaces _rows.
		/// </summary>
		private readonly BackgroundWorker _backgroundWorker;

		/// <summary>
		/// Признак того, что загрузка строк таблицы завершена.
		/// </summary>
		private volatile bool _loaded;

		/// <summary>
		/// Полный список строк таблицы.
		/// </summary>
		private List<FuelCard> _rows;

		private System.ComponentModel.IContainer components = null;
		private ToolStrip toolStrip;
		private ToolStripButton tSButtonRemoveFilter;
		private ToolStripSeparator tSSeparatorCreate;
		private DataGridView dataGridView;
		private ToolStripButton tSButtonCreateCard;
		private ToolStripLabel tSLabelInfo;
		private ContextMenuStrip cmsRow;
		private ToolStripMenuItem tSMenuItemProperties;
		private ToolStripMenuItem tSMenuItemDelete;

		private UI.Controls.CueToolStripTextBox tSTextBoxFilter;
		private ToolStripSeparator tSSeparatorExport;
		private ToolStripButton tSButtonExport;
		private SaveFileDialog saveFileDialog;
		private DataGridViewTextBoxColumn ColumnNumber;
		private DataGridViewTextBoxColumn ColumnProvider;
		private DataGridViewTextBoxColumn ColumnEquipment;
		private DataGridViewTextBoxColumn ColumnDriver;
		private DataGridViewTextBoxColumn ColumnLastRefuelingTime;
		private DataGridViewTextBoxColumn ColumnDescription;

		#endregion Поля

		#region Конструкторы

		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		public FormFuelCards(IUiAggregateService uiAggregateService)
		{
			_uiAggregateService = uiAggregateService;
			_accountACL = uiAggregateService.ACL.AccountACL;
			_fuelCardRepository = uiAggregateService.FuelCardRepository;
			_equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
			_driverRepository = uiAggregateService.DriverUnitOfWork.DriverRepository;

			InitializeComponent();

			toolStrip.Renderer = new ToolstripRenderer();

			// Only the designer columns are shown, each bound to a FuelCard property through its
			// DataPropertyName.
			dataGridView.AutoGenerateColumns = false;

			_backgroundWorker = new BackgroundWorker();
			_backgroundWorker.DoWork += _backgroundWorker_DoWork;
			_backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
		}

		#endregion Конструкторы

		#region Методы (события, обработчики)

		/// <summary>
		/// Событие происходит перед отображением формы.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Аргументы события, возникающего при загрузке формы.</param>
		private void FormFuelCards_Load(object sender, EventArgs e)
		{
			// Creating cards requires the FuelCardsEdit permission; the edit and delete paths
			// check the same flag again themselves.
			tSButtonCreateCard.Enabled = _accountACL.FuelCardsEdit;
			_backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Событие происходит перед закрытием формы.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Аргументы события, возникающего перед закрытием формы.</param>
		private void FormFuelCards_FormClosing(object sender, FormClosingEventArgs e)
		{
			// While a load or save is in progress, closing is cancelled; once done, focus returns
			// to the owning window.
			if (_loaded)
			{
				Owner?.Activate();
				return;
			}

			e.Cancel = true;
		}

		/// <summary>
		/// Событие происходит при нажатии клавиши, когда форма находится в фокусе.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Аргументы события, возникающие при нажатии клавиш, когда форма находится в фокусе.</param>
		private void FormFuelCards_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is set, so Escape reaches the form first; setting DialogResult closes a
			// modal form, still subject to the _loaded check in FormClosing.
			if (e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		private bool IsUniqueCardNumber(string cardNumber) => cardNumber.IsNotEmpty() && _rows.All(row => row.Number != cardNumber);
		private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread, so the controls are disabled through Invoke on the UI
			// thread.
			_loaded = false;

			// Заблокировать панель инструментов и таблицу на время загрузки.
			Invoke(new Action(() =>
			{
				toolStrip.Enabled = false;
				dataGridView.Enabled = false;
			}));

			// The list becomes e.Result and is picked up in RunWorkerCompleted on the UI thread.
			e.Result = _fuelCardRepository.GetAll();
		}

		private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Вывести результат загрузки данных в таблицу.
			if (e.Error == null)
			{
				toolStrip.Enabled = true;
				dataGridView.Enabled = true;

				// On error the toolbar and grid stay disabled and _rows keeps its previous value.
				_rows = e.Result as List<FuelCard>;
				UpdateView();
			}
			else
			{
				// Вывести на экран информацию об ошибке.
				this.ShowError(Text, e.Error);
			}

			// Set in both branches so the form can be closed even after a failed load.
			_loaded = true;
		}

		private void UpdateView(string query = null)
		{
			// The query is checked through Filter against the visible columns only.
			var columns = dataGridView.GetVisibleColumns();

			// A null query keeps every row; the result is ordered by Provider, then Number, and
			// wrapped in a new sortable list so header sorting works. For example, if 3 of 10
			// cards match, the label shows "Всего: 3".
			var boundList = _rows
				.Where(row => query switch
				{
					{} _query => _query.Filter(row, columns),
					null => true
				})
				.OrderBy(row => row.Provider)
				.ThenBy(row => row.Number)
				.ToSortableBindingList();

			dataGridView.DataSource = boundList;
			tSLabelInfo.Text = string.Format("Всего: {0}", boundList.Count);
		}

		#region Обработчики событий панели инструментов

		private void tSTextBoxFilter_TextChanged(object sender, EventArgs e)
		{
			// The remove button is enabled only when the normalized query has a non-blank
			// character; the query itself is passed on as is.
			string query = tSTextBoxFilter.TextBox?.Text?.Comparable();
			tSButtonRemoveFilter.Enabled = !string.IsNullOrWhiteSpace(query);
			UpdateView(query);
		}

		private void tSButtonRemoveFilter_Click(object sender, EventArgs e)
		{
			if (tSTextBoxFilter.TextBox == null)
			{
				return;
			}

			// Clearing the text raises TextChanged, which rebuilds the view without a filter.
			tSTextBoxFilter.Text = string.Empty;
			tSButtonRemoveFilter.Enabled = false;
		}

		private async void tSButtonCreateCard_Click(object sender, EventArgs e)
		{
			// Uniqueness is checked against all loaded cards, not only the filtered ones; an empty
			// number is rejected.
			using var formFuelCardProperties = new FormFuelCardProperties(_uiAggregateService)
			{
				IsUniqueCardNumber = cardNumber => cardNumber.IsNotEmpty() && _rows.All(row => row.Number != cardNumber)
			};
			if (formFuelCardProperties.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// Equipment and driver are fetched by the ids chosen in the dialog.
			var fuelCard = new FuelCard
			{
				Number = formFuelCardProperties.CardNumber,
				Equipment = _equipmentRepository.GetById(formFuelCardProperties.EquipmentId),
				Driver = _driverRepository.GetById(formFuelCardProperties.DriverId),
				Description = formFuelCardProperties.Description
			};

			try
			{
				// _loaded is cleared so the form cannot close mid-save; after the await the code
				// resumes on the UI thread, so _rows and the grid can be touched.
				_loaded = false;
				await Task.Factory.StartNew(() => _fuelCardRepository.Add(fuelCard));
				_rows.Add(fuelCard);

				// With a filter active, clearing it rebuilds the view through TextChanged so the
				// new card is visible; otherwise the view is rebuilt directly.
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
			catch (Exception error)
			{
				// Вывести на экран информацию об ошибке.
				string caption = (sender as ToolStripItem)?.Text;
				// _loaded stays false here until the reload started below completes and sets it.
				this.ShowError(caption, error);

				// Загрузить данные в таблицу.
				_backgroundWorker.RunWorkerAsync();
			}
		}

		private void tSButtonExport_Click(object sender, EventArgs e)
		{
			// Подготовить экземпляры необходимых диалоговых окон.
			saveFileDialog.FileName = string.Format("fuel_cards_{0:yyyy-MM-dd_HH-mm}", DateTime.Now);
			if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// Выгрузить все данные в Excel-файл.
			try
			{
				// The export reads the grid, so it reflects the current filter, sort and visible
				// columns.
				dataGridView.BuildExcelSheet(saveFileDialog.FileName, this.Text);
			}
			catch (Exception error)
			{
				string caption = (sender as ToolStripItem)?.Text;
				this.ShowError(caption, error);
			}
		}

		#endregion Обработчики событий панели инструментов

		#region Обработчики событий dataGridView

		private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Если клик за пределами таблицы, то ничего не делать.
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
			{
				return;
			}

			// A right-click on an unselected cell moves the selection to that row so the context
			// menu acts on it; right-clicking an already selected cell keeps a multi-row
			// selection.
			if (e.Button == MouseButtons.Right)
			{
				DataGridViewCell cell = (sender as DataGridView)?[e.ColumnIndex, e.RowIndex];
				if (cell is not null && !cell.Selected)
				{
					// Снять выделение с других.
					cell.DataGridView.ClearSelection();
					cell.DataGridView.CurrentCell = cell;

					// Выделить текущий.
					cell.Selected = true;
				}
			}
		}

		private void dataGridView_CellContextMenuStripNeeded(object sender,
			DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			// Если клик за пределами таблицы, то ничего не делать.
			if (e.ColumnIndex == -1)
			{
				return;
			}

			// The row menu appears only on data rows and only with edit permission.
			if (e.RowIndex != -1 && _accountACL.FuelCardsEdit)
			{
				e.ContextMenuStrip = cmsRow;
			}
		}

		#endregion Обработчики событий dataGridView

		#region Обработчики событий cmsRow (свойства)

		private async void tSMenuItemProperties_Click(object sender, EventArgs e)
		{
			// Also reached by double-click through PerformClick, so permission and selection are
			// checked here.
			if (!_accountACL.FuelCardsEdit || dataGridView.SelectedRows.Count == 0)
			{
				return;
			}

			var rows = dataGridView.GetSelectedRowsData<FuelCard>();
			// Editing works on exactly one card; a multi-row selection does nothing.
			if (rows.Count > 1)
			{
				return;
			}

			var fuelCard = rows.FirstOrDefault();
			if (fuelCard is null)
			{
				return;
			}

			// The card's own Id is excluded, so keeping its current number passes the check.
			using var formFuelCardProperties = new FormFuelCardProperties(_uiAggregateService, fuelCard)
			{
				IsUniqueCardNumber = cardNumber =>
					cardNumber.IsNotEmpty() &&
					!_rows.Any(row => row.Id != fuelCard.Id && row.Number == cardNumber)
			};
			if (formFuelCardProperties.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// The object in _rows is changed before saving; if Edit fails, the reload replaces
			// _rows with repository data.
			fuelCard.Number = formFuelCardProperties.CardNumber;
			fuelCard.Equipment = _equipmentRepository.GetById(formFuelCardProperties.EquipmentId);
			fuelCard.Driver = _driverRepository.GetById(formFuelCardProperties.DriverId);
			fuelCard.Description = formFuelCardProperties.Description;

			try
			{
				_loaded = false;
				await Task.Factory.StartNew(() => _fuelCardRepository.Edit(fuelCard));
				// The bound object was changed in place, so a repaint is enough; the list is not
				// re-sorted or re-filtered.
				dataGridView.Refresh();
				_loaded = true;
			}
			catch (Exception error)
			{
				// Вывести на экран информацию об ошибке.
				string caption = (sender as ToolStripItem)?.Text;
				this.ShowError(caption, error);

				// Загрузить данные в таблицу.
				_backgroundWorker.RunWorkerAsync();
			}
		}

		#endregion Обработчики событий cmsRow (свойства)

		#region Обработчики событий cmsRow (удалить)

		private async void tSMenuItemDelete_Click(object sender, EventArgs e)
		{
			// Нет выделенных строк.
			if (!_accountACL.FuelCardsEdit || dataGridView.SelectedRows.Count == 0)
			{
				return;
			}

			var selectedRows = dataGridView.GetSelectedRowsData<FuelCard>();
			string caption = (sender as ToolStripItem)?.Text;

			// Запросить подтверждение на удаление.
			string gramCard = selectedRows.Count.GrammaticalNumber("карту", "карты", "карт");
			string message = $"Вы действительно хотите удалить {selectedRows.Count} {gramCard}?";
			if (this.ShowDialog(caption, message) != DialogResult.OK)
			{
				return;
			}

			// Удалить.
			try
			{
				_loaded = false;
				// Cards are deleted one at a time; if one fails, the earlier ones are already
				// deleted but none have been removed from _rows, and the reload resynchronizes.
				foreach (var row in selectedRows)
				{
					await Task.Factory.StartNew(() => _fuelCardRepository.Delete(row));
				}
				foreach (var row in selectedRows)
				{
					_rows.Remove(row);
				}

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
			catch (Exception error)
			{
				// Вывести на экран информацию об ошибке.
				this.ShowError(caption, error);

				// Загрузить данные в таблицу.
				_backgroundWorker.RunWorkerAsync();
			}
		}

		#endregion Обработчики событий cmsRow (удалить)

		private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Заголовки строк и столбцов не обрабатывать.
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
			{
				return;
			}

			// Если отображается не колонка "Объект", то ничего не делать.
			if (e.ColumnIndex != ColumnEquipment.Index)
			{
				return;
			}

			var fuelCard = (FuelCard)dataGridView.Rows[e.RowIndex].DataBoundItem;
			// Only cards with equipment are checked, and only against the bound (filtered) list.
			// For example, two visible cards with the same equipment Id are both painted, but if a
			// filter hides one, the other is not.
			if (fuelCard.Equipment?.Id != null &&
				dataGridView.DataSource is SortableBindingList<FuelCard> boundsList &&
				boundsList.Count(row => row.Equipment?.Id == fuelCard.Equipment?.Id) > 1)
			{
				// Отметить ячейку закраской.
				e.CellStyle.BackColor = _attentionColor;
				// The cell is painted with the changed style, and Handled stops the grid from
				// drawing over it.
				e.Paint(e.CellBounds, DataGridViewPaintParts.All);
				e.Handled = true;
			}
		}

		private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// The menu item's handler applies the permission and single-row checks.
			if (e.Button == MouseButtons.Left)
			{
				tSMenuItemProperties.PerformClick();
			}
		}

		private void dataGridView_KeyDown(object sender, KeyEventArgs e)
		{
			// Goes through the menu handler so the confirmation prompt is always shown.
			if (e.KeyCode == Keys.Delete)
			{
				tSMenuItemDelete.PerformClick();
			}
		}

		#endregion Методы (события, обработчики)

		#region Методы (Visual Studio)

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">Признак удаления управляемых ресурсов.</param>
		protected override void Dispose(bool disposing)
		{
			// The components container owns cmsRow, so it is released here along with the form.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Инициализировать компоненты формы (с помощью конструктора форм Visual Studio).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			this.toolStrip = new ToolStrip();
			this.tSTextBoxFilter = new UI.Controls.CueToolStripTextBox();
			this.tSButtonRemoveFilter = new ToolStripButton();
			this.tSSeparatorCreate = new ToolStripSeparator();
			this.tSButtonCreateCard = new ToolStripButton();
			this.tSLabelInfo = new ToolStripLabel();
			this.tSSeparatorExport = new ToolStripSeparator();
			this.tSButtonExport = new ToolStripButton();
			this.dataGridView = new DataGridView();
			this.cmsRow = new ContextMenuStrip(this.components);
			this.tSMenuItemProperties = new ToolStripMenuItem();
			this.tSMenuItemDelete = new ToolStripMenuItem();
			this.saveFileDialog = new SaveFileDialog();
			this.ColumnNumber = new DataGridViewTextBoxColumn();
			this.ColumnProvider = new DataGridViewTextBoxColumn();
			this.ColumnEquipment = new DataGridViewTextBoxColumn();
			this.ColumnDriver = new DataGridViewTextBoxColumn();
			this.ColumnLastRefuelingTime = new DataGridViewTextBoxColumn();
			this.ColumnDescription = new DataGridViewTextBoxColumn();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.cmsRow.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
			this.tSTextBoxFilter,
			this.tSButtonRemoveFilter,
			this.tSSeparatorCreate,
			this.tSButtonCreateCard,
			this.tSLabelInfo,
			this.tSSeparatorExport,
			this.tSButtonExport});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(884, 25);
			this.toolStrip.TabIndex = 41;
			this.toolStrip.Text = "toolStrip1";
			// 
			// tSTextBoxFilter
			// 
			this.tSTextBoxFilter.AutoSize = false;
			this.tSTextBoxFilter.CueBanner = "Поиск";
			this.tSTextBoxFilter.Name = "tSTextBoxFilter";
			this.tSTextBoxFilter.Size = new System.Drawing.Size(300, 25);
			this.tSTextBoxFilter.TextChanged += new System.EventHandler(this.tSTextBoxFilter_TextChanged);
			// 
			// tSButtonRemoveFilter
			// 
			this.tSButtonRemoveFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tSButtonRemoveFilter.Enabled = false;
			this.tSButtonRemoveFilter.Image = (System.Drawing.Image)(Resources.filter_delete);
			this.tSButtonRemoveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
			this.tSButtonRemoveFilter.Size = new System.Drawing.Size(23, 22);
			this.tSButtonRemoveFilter.Text = "Отключить отбор";
			this.tSButtonRemoveFilter.Click += new System.EventHandler(this.tSButtonRemoveFilter_Click);
			// 
			// tSSeparatorCreate
			// 
			this.tSSeparatorCreate.Name = "tSSeparatorCreate";
			this.tSSeparatorCreate.Size = new System.Drawing.Size(6, 25);
			// 
			// tSButtonCreateCard
			// 
			this.tSButtonCreateCard.Image = (System.Drawing.Image)(Resources.identification_document_add);
			this.tSButtonCreateCard.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSButtonCreateCard.Name = "tSButtonCreateCard";
			this.tSButtonCreateCard.Size = new System.Drawing.Size(103, 22);
			this.tSButtonCreateCard.Text = "Создать карту";
			this.tSButtonCreateCard.Click += new System.EventHandler(this.tSButtonCreateCard_Click);
			// 
			// tSLabelInfo
			// 
			this.tSLabelInfo.Alignment = ToolStripItemAlignment.Right;
			this.tSLabelInfo.Name = "tSLabelInfo";
			this.tSLabelInfo.Size = new System.Drawing.Size(62, 22);
			this.tSLabelInfo.Text = "Всего: н/д";
			// 
			// tSSeparatorExport
			// 
			this.tSSeparatorExport.Name = "tSSeparatorExport";
			this.tSSeparatorExport.Size = new System.Drawing.Size(6, 25);
			// 
			// tSButtonExport
			// 
			this.tSButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tSButtonExport.Image = (System.Drawing.Image)(Resources.export_excel);
			this.tSButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSButtonExport.Name = "tSButtonExport";
			this.tSButtonExport.Size = new System.Drawing.Size(23, 22);
			this.tSButtonExport.Text = "Сохранить в Excel";
			this.tSButtonExport.Click += new System.EventHandler(this.tSButtonExport_Click);
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToOrderColumns = true;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
			| AnchorStyles.Left)
			| AnchorStyles.Right)));
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
			this.ColumnNumber,
			this.ColumnProvider,
			this.ColumnEquipment,
			this.ColumnDriver,
			this.ColumnLastRefuelingTime,
			this.ColumnDescription});
			this.dataGridView.Location = new System.Drawing.Point(12, 28);
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(860, 521);
			this.dataGridView.TabIndex = 42;
			this.dataGridView.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(this.dataGridView_CellContextMenuStripNeeded);
			this.dataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDoubleClick);
			this.dataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
			this.dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView_CellPainting);
			this.dataGridView.KeyDown += new KeyEventHandler(this.dataGridView_KeyDown);
			// 
			// cmsRow
			// 
			this.cmsRow.Items.AddRange(new ToolStripItem[] {
			this.tSMenuItemProperties,
			this.tSMenuItemDelete});
			this.cmsRow.Name = "contextMenuStrip";
			this.cmsRow.Size = new System.Drawing.Size(126, 48);
			// 
			// tSMenuItemProperties
			// 
			this.tSMenuItemProperties.Image = (System.Drawing.Image)(Resources.gear);
			this.tSMenuItemProperties.Name = "tSMenuItemProperties";
			this.tSMenuItemProperties.Size = new System.Drawing.Size(125, 22);
			this.tSMenuItemProperties.Text = "Свойства";
			this.tSMenuItemProperties.Click += new System.EventHandler(this.tSMenuItemProperties_Click);
			// 
			// tSMenuItemDelete
			// 
			this.tSMenuItemDelete.Name = "tSMenuItemDelete";
			this.tSMenuItemDelete.Size = new System.Drawing.Size(125, 22);
			this.tSMenuItemDelete.Text = "Удалить";
			this.tSMenuItemDelete.Click += new System.EventHandler(this.tSMenuItemDelete_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "xls";
			this.saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
			// 
			// ColumnNumber
			// 
			this.ColumnNumber.DataPropertyName = "Number";
			this.ColumnNumber.HeaderText = "Номер";
			this.ColumnNumber.Name = "ColumnNumber";
			this.ColumnNumber.ReadOnly = true;
			this.ColumnNumber.Width = 150;
			// 
			// ColumnProvider
			// 
			this.ColumnProvider.DataPropertyName = "Provider";
			this.ColumnProvider.HeaderText = "Оператор";
			this.ColumnProvider.Name = "ColumnProvider";
			this.ColumnProvider.ReadOnly = true;
			this.ColumnProvider.Width = 150;
			// 
			// ColumnEquipment
			// 
			this.ColumnEquipment.DataPropertyName = "Equipment";
			this.ColumnEquipment.HeaderText = "Объект";
			this.ColumnEquipment.Name = "ColumnEquipment";
			this.ColumnEquipment.ReadOnly = true;
			this.ColumnEquipment.Width = 150;
			// 
			// ColumnDriver
			// 
			this.ColumnDriver.DataPropertyName = "Driver";
			this.ColumnDriver.HeaderText = "Водитель";
			this.ColumnDriver.Name = "ColumnDriver";
			this.ColumnDriver.ReadOnly = true;
			this.ColumnDriver.Width = 150;
			// 
			// ColumnLastRefuelingTime
			// 
			this.ColumnLastRefuelingTime.DataPropertyName = "LastRefuelingTime";
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.Format = "yyyy-MM-dd HH:mm";
			this.ColumnLastRefuelingTime.DefaultCellStyle = dataGridViewCellStyle2;
			this.ColumnLastRefuelingTime.HeaderText = "Последняя заправка";
			this.ColumnLastRefuelingTime.Name = "ColumnLastRefuelingTime";
			this.ColumnLastRefuelingTime.ReadOnly = true;
			this.ColumnLastRefuelingTime.Width = 150;
			// 
			// ColumnDescription
			// 
			this.ColumnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnDescription.DataPropertyName = "Description";
			this.ColumnDescription.HeaderText = "Описание";
			this.ColumnDescription.Name = "ColumnDescription";
			this.ColumnDescription.ReadOnly = true;
			// 
			// FormFuelCards
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(884, 561);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.toolStrip);
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(900, 600);
			this.Name = "FormFuelCards";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Топливные карты";
			this.FormClosing += new FormClosingEventHandler(this.FormFuelCards_FormClosing);
			this.Load += new System.EventHandler(this.FormFuelCards_Load);
			this.KeyDown += new KeyEventHandler(this.FormFuelCards_KeyDown);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.cmsRow.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Методы (Visual Studio)
	}
}
