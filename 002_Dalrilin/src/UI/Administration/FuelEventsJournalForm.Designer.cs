namespace Dalrilin.UI.Administration
{
    partial class FuelEventsJournalForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FuelEventsJournalForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.filterTextBox = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.clearFilterButton = new System.Windows.Forms.ToolStripButton();
            this.actionsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.periodButton = new System.Windows.Forms.ToolStripButton();
            this.exportSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.statusLabel = new System.Windows.Forms.ToolStripLabel();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colEventTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCardNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEquipment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDriverCard = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDriver = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProduct = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEventKind = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotalizer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.periodButton,
            this.exportSeparator,
            this.statusLabel,
            this.exportButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1284, 25);
            this.toolStrip.TabIndex = 40;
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
            // periodButton
            // 
            this.periodButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.periodButton.Image = ((System.Drawing.Image)(resources.GetObject("periodButton.Image")));
            this.periodButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.periodButton.Name = "periodButton";
            this.periodButton.Size = new System.Drawing.Size(198, 22);
            this.periodButton.Text = "2023-01-30 00:00 - 2023-02-06 00:00";
            this.periodButton.Click += new System.EventHandler(this.periodButton_Click);
            // 
            // exportSeparator
            // 
            this.exportSeparator.Name = "exportSeparator";
            this.exportSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // statusLabel
            // 
            this.statusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(64, 22);
            this.statusLabel.Text = "Загрузка…";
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
            this.colEventTime,
            this.colGroup,
            this.colCardNumber,
            this.colEquipment,
            this.colDriverCard,
            this.colDriver,
            this.colStation,
            this.colProduct,
            this.colVolume,
            this.colEventKind,
            this.colAddress,
            this.colPrice,
            this.colAmount,
            this.colTotalizer,
            this.colStopReason});
            this.dataGridView.Location = new System.Drawing.Point(12, 28);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(1260, 671);
            this.dataGridView.TabIndex = 41;
            this.dataGridView.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dataGridView_CellContextMenuStripNeeded);
            this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDoubleClick);
            this.dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // colEventTime
            // 
            this.colEventTime.DataPropertyName = "Time";
            this.colEventTime.HeaderText = "Время";
            this.colEventTime.MinimumWidth = 14;
            this.colEventTime.Name = "colEventTime";
            this.colEventTime.ReadOnly = true;
            this.colEventTime.Width = 150;
            // 
            // colGroup
            // 
            this.colGroup.DataPropertyName = "Group";
            this.colGroup.HeaderText = "Группа";
            this.colGroup.MinimumWidth = 110;
            this.colGroup.Name = "colGroup";
            this.colGroup.ReadOnly = true;
            this.colGroup.Width = 140;
            // 
            // colCardNumber
            // 
            this.colCardNumber.DataPropertyName = "CardNumber";
            this.colCardNumber.HeaderText = "Карта";
            this.colCardNumber.MinimumWidth = 90;
            this.colCardNumber.Name = "colCardNumber";
            this.colCardNumber.ReadOnly = true;
            // 
            // colEquipment
            // 
            this.colEquipment.DataPropertyName = "Equipment";
            this.colEquipment.HeaderText = "Техника";
            this.colEquipment.MinimumWidth = 140;
            this.colEquipment.Name = "colEquipment";
            this.colEquipment.ReadOnly = true;
            this.colEquipment.Width = 200;
            // 
            // colDriverCard
            // 
            this.colDriverCard.DataPropertyName = "DriverCard";
            this.colDriverCard.HeaderText = "Карта водителя";
            this.colDriverCard.MinimumWidth = 90;
            this.colDriverCard.Name = "colDriverCard";
            this.colDriverCard.ReadOnly = true;
            this.colDriverCard.Width = 110;
            // 
            // colDriver
            // 
            this.colDriver.DataPropertyName = "Driver";
            this.colDriver.HeaderText = "Водитель";
            this.colDriver.MinimumWidth = 120;
            this.colDriver.Name = "colDriver";
            this.colDriver.ReadOnly = true;
            this.colDriver.Width = 150;
            // 
            // colStation
            // 
            this.colStation.DataPropertyName = "Station";
            this.colStation.HeaderText = "АЗС";
            this.colStation.MinimumWidth = 120;
            this.colStation.Name = "colStation";
            this.colStation.ReadOnly = true;
            this.colStation.Width = 170;
            // 
            // colProduct
            // 
            this.colProduct.DataPropertyName = "Product";
            this.colProduct.HeaderText = "Топливо";
            this.colProduct.MinimumWidth = 80;
            this.colProduct.Name = "colProduct";
            this.colProduct.ReadOnly = true;
            this.colProduct.Width = 90;
            // 
            // colVolume
            // 
            this.colVolume.DataPropertyName = "Volume";
            this.colVolume.HeaderText = "Объем";
            this.colVolume.MinimumWidth = 70;
            this.colVolume.Name = "colVolume";
            this.colVolume.ReadOnly = true;
            this.colVolume.Width = 80;
            // 
            // colEventKind
            // 
            this.colEventKind.DataPropertyName = "KindText";
            this.colEventKind.HeaderText = "Тип";
            this.colEventKind.MinimumWidth = 80;
            this.colEventKind.Name = "colEventKind";
            this.colEventKind.ReadOnly = true;
            this.colEventKind.Visible = false;
            // 
            // colAddress
            // 
            this.colAddress.DataPropertyName = "Address";
            this.colAddress.HeaderText = "Адрес";
            this.colAddress.MinimumWidth = 160;
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            this.colAddress.Visible = false;
            this.colAddress.Width = 300;
            // 
            // colPrice
            // 
            this.colPrice.DataPropertyName = "Price";
            this.colPrice.HeaderText = "Цена";
            this.colPrice.MinimumWidth = 70;
            this.colPrice.Name = "colPrice";
            this.colPrice.ReadOnly = true;
            this.colPrice.Visible = false;
            this.colPrice.Width = 80;
            // 
            // colAmount
            // 
            this.colAmount.DataPropertyName = "Amount";
            this.colAmount.HeaderText = "Стоимость";
            this.colAmount.MinimumWidth = 80;
            this.colAmount.Name = "colAmount";
            this.colAmount.ReadOnly = true;
            this.colAmount.Visible = false;
            this.colAmount.Width = 90;
            // 
            // colTotalizer
            // 
            this.colTotalizer.DataPropertyName = "Totalizer";
            this.colTotalizer.HeaderText = "Тотализатор";
            this.colTotalizer.MinimumWidth = 90;
            this.colTotalizer.Name = "colTotalizer";
            this.colTotalizer.ReadOnly = true;
            this.colTotalizer.Visible = false;
            this.colTotalizer.Width = 110;
            // 
            // colStopReason
            // 
            this.colStopReason.DataPropertyName = "StopReasonText";
            this.colStopReason.HeaderText = "Причина остановки";
            this.colStopReason.MinimumWidth = 100;
            this.colStopReason.Name = "colStopReason";
            this.colStopReason.ReadOnly = true;
            this.colStopReason.Visible = false;
            this.colStopReason.Width = 140;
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
            // FuelEventsJournalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1284, 711);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1250, 700);
            this.Name = "FuelEventsJournalForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Журнал заправок";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FuelEventsJournalForm_FormClosing);
            this.Load += new System.EventHandler(this.FuelEventsJournalForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FuelEventsJournalForm_KeyDown);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.rowMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private Dalrilin.UI.Controls.CueToolStripTextBox filterTextBox;
        private System.Windows.Forms.ToolStripButton clearFilterButton;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator;
        private System.Windows.Forms.ToolStripButton periodButton;
        private System.Windows.Forms.ToolStripSeparator exportSeparator;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripLabel statusLabel;
        private System.Windows.Forms.ContextMenuStrip headerMenu;
        private System.Windows.Forms.ContextMenuStrip rowMenu;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEventTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCardNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEquipment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDriverCard;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDriver;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProduct;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVolume;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEventKind;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotalizer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopReason;
    }
}
