namespace Dalrilin.UI.Administration
{
    partial class FormEquipments
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewEquipments = new Aga.Controls.Tree.TreeViewAdv();
            this.treeColumnName = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnLabel = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnUID = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnPhone = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnVIN = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnReg = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnBrand = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnModel = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnColor = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnLockedAt = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnDescription = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnSettings = new Aga.Controls.Tree.TreeColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTextBoxName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxLabel = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxUID = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxPhone = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxVIN = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxReg = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxBrand = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxModel = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxColor = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxLockedAt = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxDescription = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.tSLabelInfo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tSTextBoxFilter = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.tSButtonRemoveFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonNewEquipment = new System.Windows.Forms.ToolStripButton();
            this.tSButtonNewGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonExport = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.treeColumnLastSeenAt = new Aga.Controls.Tree.TreeColumn();
            this.nodeTextBoxLastSeenAt = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewEquipments
            // 
            this.treeViewEquipments.AllowColumnReorder = true;
            this.treeViewEquipments.AllowDrop = true;
            this.treeViewEquipments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewEquipments.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewEquipments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewEquipments.Columns.Add(this.treeColumnName);
            this.treeViewEquipments.Columns.Add(this.treeColumnLabel);
            this.treeViewEquipments.Columns.Add(this.treeColumnUID);
            this.treeViewEquipments.Columns.Add(this.treeColumnPhone);
            this.treeViewEquipments.Columns.Add(this.treeColumnVIN);
            this.treeViewEquipments.Columns.Add(this.treeColumnReg);
            this.treeViewEquipments.Columns.Add(this.treeColumnBrand);
            this.treeViewEquipments.Columns.Add(this.treeColumnModel);
            this.treeViewEquipments.Columns.Add(this.treeColumnColor);
            this.treeViewEquipments.Columns.Add(this.treeColumnLockedAt);
            this.treeViewEquipments.Columns.Add(this.treeColumnLastSeenAt);
            this.treeViewEquipments.Columns.Add(this.treeColumnDescription);
            this.treeViewEquipments.Columns.Add(this.treeColumnSettings);
            this.treeViewEquipments.ContextMenuStrip = this.contextMenuStrip;
            this.treeViewEquipments.DefaultToolTipProvider = null;
            this.treeViewEquipments.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewEquipments.FullRowSelect = true;
            this.treeViewEquipments.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewEquipments.Location = new System.Drawing.Point(12, 28);
            this.treeViewEquipments.Model = null;
            this.treeViewEquipments.Name = "treeViewEquipments";
            this.treeViewEquipments.NodeControls.Add(this.nodeIcon);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxName);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxLabel);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxUID);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxPhone);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxVIN);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxReg);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxBrand);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxModel);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxColor);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxLockedAt);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxLastSeenAt);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBoxDescription);
            this.treeViewEquipments.SelectedNode = null;
            this.treeViewEquipments.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeViewEquipments.Size = new System.Drawing.Size(860, 521);
            this.treeViewEquipments.TabIndex = 0;
            this.treeViewEquipments.UseColumns = true;
            this.treeViewEquipments.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewEquipments_ItemDrag);
            this.treeViewEquipments.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewEquipments_NodeMouseDoubleClick);
            this.treeViewEquipments.ColumnClicked += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.treeViewEquipments_ColumnClicked);
            this.treeViewEquipments.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Collapsed);
            this.treeViewEquipments.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Expanded);
            this.treeViewEquipments.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewEquipments_DragDrop);
            this.treeViewEquipments.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewEquipments_DragEnter);
            this.treeViewEquipments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewEquipments_KeyDown);
            // 
            // treeColumnName
            // 
            this.treeColumnName.Header = "Наименование";
            this.treeColumnName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnName.TooltipText = null;
            this.treeColumnName.Width = 200;
            // 
            // treeColumnLabel
            // 
            this.treeColumnLabel.Header = "Ярлык";
            this.treeColumnLabel.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnLabel.TooltipText = null;
            this.treeColumnLabel.Width = 100;
            // 
            // treeColumnUID
            // 
            this.treeColumnUID.Header = "UID";
            this.treeColumnUID.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnUID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnUID.TooltipText = null;
            this.treeColumnUID.Width = 150;
            // 
            // treeColumnPhone
            // 
            this.treeColumnPhone.Header = "Телефон";
            this.treeColumnPhone.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnPhone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnPhone.TooltipText = null;
            this.treeColumnPhone.Width = 150;
            // 
            // treeColumnVIN
            // 
            this.treeColumnVIN.Header = "VIN";
            this.treeColumnVIN.IsVisible = false;
            this.treeColumnVIN.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnVIN.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnVIN.TooltipText = null;
            this.treeColumnVIN.Width = 150;
            // 
            // treeColumnReg
            // 
            this.treeColumnReg.Header = "Гос. Номер";
            this.treeColumnReg.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnReg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnReg.TooltipText = null;
            this.treeColumnReg.Width = 100;
            // 
            // treeColumnBrand
            // 
            this.treeColumnBrand.Header = "Марка";
            this.treeColumnBrand.IsVisible = false;
            this.treeColumnBrand.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnBrand.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnBrand.TooltipText = null;
            this.treeColumnBrand.Width = 100;
            // 
            // treeColumnModel
            // 
            this.treeColumnModel.Header = "Модель";
            this.treeColumnModel.IsVisible = false;
            this.treeColumnModel.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnModel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnModel.TooltipText = null;
            this.treeColumnModel.Width = 100;
            // 
            // treeColumnColor
            // 
            this.treeColumnColor.Header = "Цвет";
            this.treeColumnColor.IsVisible = false;
            this.treeColumnColor.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnColor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnColor.TooltipText = null;
            this.treeColumnColor.Width = 100;
            // 
            // treeColumnLockedAt
            // 
            this.treeColumnLockedAt.Header = "Блокировка";
            this.treeColumnLockedAt.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnLockedAt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnLockedAt.TooltipText = null;
            this.treeColumnLockedAt.Width = 100;
            // 
            // treeColumnDescription
            // 
            this.treeColumnDescription.Header = "Описание";
            this.treeColumnDescription.IsVisible = false;
            this.treeColumnDescription.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnDescription.TooltipText = null;
            this.treeColumnDescription.Width = 300;
            // 
            // treeColumnSettings
            // 
            this.treeColumnSettings.Header = "⋮";
            this.treeColumnSettings.MaxColumnWidth = 20;
            this.treeColumnSettings.MinColumnWidth = 20;
            this.treeColumnSettings.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnSettings.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnSettings.TooltipText = null;
            this.treeColumnSettings.Width = 20;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemProperties,
            this.tSMenuItemDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(126, 48);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tSMenuItemProperties
            // 
            this.tSMenuItemProperties.Image = global::Dalrilin.Properties.Resources.gear;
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
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Image";
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = this.treeColumnName;
            this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBoxName
            // 
            this.nodeTextBoxName.DataPropertyName = "Text";
            this.nodeTextBoxName.IncrementalSearchEnabled = true;
            this.nodeTextBoxName.LeftMargin = 3;
            this.nodeTextBoxName.ParentColumn = this.treeColumnName;
            this.nodeTextBoxName.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxLabel
            // 
            this.nodeTextBoxLabel.DataPropertyName = "Label";
            this.nodeTextBoxLabel.IncrementalSearchEnabled = true;
            this.nodeTextBoxLabel.LeftMargin = 3;
            this.nodeTextBoxLabel.ParentColumn = this.treeColumnLabel;
            this.nodeTextBoxLabel.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxUID
            // 
            this.nodeTextBoxUID.DataPropertyName = "UID";
            this.nodeTextBoxUID.IncrementalSearchEnabled = true;
            this.nodeTextBoxUID.LeftMargin = 3;
            this.nodeTextBoxUID.ParentColumn = this.treeColumnUID;
            this.nodeTextBoxUID.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxPhone
            // 
            this.nodeTextBoxPhone.DataPropertyName = "Phone";
            this.nodeTextBoxPhone.IncrementalSearchEnabled = true;
            this.nodeTextBoxPhone.LeftMargin = 3;
            this.nodeTextBoxPhone.ParentColumn = this.treeColumnPhone;
            this.nodeTextBoxPhone.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxVIN
            // 
            this.nodeTextBoxVIN.DataPropertyName = "VIN";
            this.nodeTextBoxVIN.IncrementalSearchEnabled = true;
            this.nodeTextBoxVIN.LeftMargin = 3;
            this.nodeTextBoxVIN.ParentColumn = this.treeColumnVIN;
            this.nodeTextBoxVIN.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxReg
            // 
            this.nodeTextBoxReg.DataPropertyName = "Registration";
            this.nodeTextBoxReg.IncrementalSearchEnabled = true;
            this.nodeTextBoxReg.LeftMargin = 3;
            this.nodeTextBoxReg.ParentColumn = this.treeColumnReg;
            this.nodeTextBoxReg.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxBrand
            // 
            this.nodeTextBoxBrand.DataPropertyName = "Brand";
            this.nodeTextBoxBrand.IncrementalSearchEnabled = true;
            this.nodeTextBoxBrand.LeftMargin = 3;
            this.nodeTextBoxBrand.ParentColumn = this.treeColumnBrand;
            this.nodeTextBoxBrand.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxModel
            // 
            this.nodeTextBoxModel.DataPropertyName = "Model";
            this.nodeTextBoxModel.IncrementalSearchEnabled = true;
            this.nodeTextBoxModel.LeftMargin = 3;
            this.nodeTextBoxModel.ParentColumn = this.treeColumnModel;
            this.nodeTextBoxModel.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxColor
            // 
            this.nodeTextBoxColor.DataPropertyName = "Color";
            this.nodeTextBoxColor.IncrementalSearchEnabled = true;
            this.nodeTextBoxColor.LeftMargin = 3;
            this.nodeTextBoxColor.ParentColumn = this.treeColumnColor;
            this.nodeTextBoxColor.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxLockedAt
            // 
            this.nodeTextBoxLockedAt.DataPropertyName = "LockedAt";
            this.nodeTextBoxLockedAt.IncrementalSearchEnabled = true;
            this.nodeTextBoxLockedAt.LeftMargin = 3;
            this.nodeTextBoxLockedAt.ParentColumn = this.treeColumnLockedAt;
            this.nodeTextBoxLockedAt.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxDescription
            // 
            this.nodeTextBoxDescription.DataPropertyName = "Description";
            this.nodeTextBoxDescription.IncrementalSearchEnabled = true;
            this.nodeTextBoxDescription.LeftMargin = 3;
            this.nodeTextBoxDescription.ParentColumn = this.treeColumnDescription;
            this.nodeTextBoxDescription.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.tSLabelInfo,
            this.toolStripSeparator1,
            this.tSTextBoxFilter,
            this.tSButtonRemoveFilter,
            this.toolStripSeparator2,
            this.tSButtonNewEquipment,
            this.tSButtonNewGroup,
            this.toolStripSeparator3,
            this.tSButtonExport});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(884, 25);
            this.toolStrip.TabIndex = 1;
            // 
            // tSButtonExpandCollapse
            // 
            this.tSButtonExpandCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonExpandCollapse.Image = global::Dalrilin.Properties.Resources.toggle_expand;
            this.tSButtonExpandCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
            this.tSButtonExpandCollapse.Size = new System.Drawing.Size(23, 22);
            this.tSButtonExpandCollapse.Tag = "";
            this.tSButtonExpandCollapse.Click += new System.EventHandler(this.tSButtonExpandCollapse_Click);
            // 
            // tSLabelInfo
            // 
            this.tSLabelInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSLabelInfo.Name = "tSLabelInfo";
            this.tSLabelInfo.Size = new System.Drawing.Size(84, 22);
            this.tSLabelInfo.Text = "Объектов: н/д";
            this.tSLabelInfo.ToolTipText = "всего/активных/блокированных";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tSTextBoxFilter
            // 
            this.tSTextBoxFilter.AutoSize = false;
            this.tSTextBoxFilter.CueBanner = "Поиск";
            this.tSTextBoxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tSTextBoxFilter.Name = "tSTextBoxFilter";
            this.tSTextBoxFilter.Size = new System.Drawing.Size(300, 25);
            this.tSTextBoxFilter.TextChanged += new System.EventHandler(this.tSTextBoxFilter_TextChanged);
            // 
            // tSButtonRemoveFilter
            // 
            this.tSButtonRemoveFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonRemoveFilter.Enabled = false;
            this.tSButtonRemoveFilter.Image = global::Dalrilin.Properties.Resources.filter_delete;
            this.tSButtonRemoveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
            this.tSButtonRemoveFilter.Size = new System.Drawing.Size(23, 22);
            this.tSButtonRemoveFilter.Text = "Отключить отбор";
            this.tSButtonRemoveFilter.Click += new System.EventHandler(this.tSButtonRemoveFilter_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonNewEquipment
            // 
            this.tSButtonNewEquipment.Image = global::Dalrilin.Properties.Resources.lorry_add;
            this.tSButtonNewEquipment.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonNewEquipment.Name = "tSButtonNewEquipment";
            this.tSButtonNewEquipment.Size = new System.Drawing.Size(111, 22);
            this.tSButtonNewEquipment.Text = "Создать объект";
            this.tSButtonNewEquipment.Click += new System.EventHandler(this.tSButtonNewEquipment_Click);
            // 
            // tSButtonNewGroup
            // 
            this.tSButtonNewGroup.Image = global::Dalrilin.Properties.Resources.group_add_16x16;
            this.tSButtonNewGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonNewGroup.Name = "tSButtonNewGroup";
            this.tSButtonNewGroup.Size = new System.Drawing.Size(111, 22);
            this.tSButtonNewGroup.Text = "Создать группу";
            this.tSButtonNewGroup.Click += new System.EventHandler(this.tSButtonNewGroup_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonExport
            // 
            this.tSButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonExport.Image = global::Dalrilin.Properties.Resources.export_excel;
            this.tSButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonExport.Name = "tSButtonExport";
            this.tSButtonExport.Size = new System.Drawing.Size(23, 22);
            this.tSButtonExport.Text = "Сохранить в Excel";
            this.tSButtonExport.Click += new System.EventHandler(this.tSButtonExport_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xls";
            this.saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
            // 
            // treeColumnLastSeenAt
            // 
            this.treeColumnLastSeenAt.Header = "Последнее сообщение";
            this.treeColumnLastSeenAt.IsVisible = false;
            this.treeColumnLastSeenAt.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnLastSeenAt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnLastSeenAt.TooltipText = null;
            this.treeColumnLastSeenAt.Width = 150;
            // 
            // nodeTextBoxLastSeenAt
            // 
            this.nodeTextBoxLastSeenAt.DataPropertyName = "LastSeenAt";
            this.nodeTextBoxLastSeenAt.IncrementalSearchEnabled = true;
            this.nodeTextBoxLastSeenAt.LeftMargin = 3;
            this.nodeTextBoxLastSeenAt.ParentColumn = this.treeColumnLastSeenAt;
            this.nodeTextBoxLastSeenAt.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // FormEquipments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.treeViewEquipments);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "FormEquipments";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Объекты";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEquipments_FormClosing);
            this.Load += new System.EventHandler(this.FormEquipments_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEquipments_KeyDown);
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Dalrilin.UI.Controls.CueToolStripTextBox tSTextBoxFilter;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tSButtonNewEquipment;
        private System.Windows.Forms.ToolStripButton tSButtonNewGroup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tSButtonExport;
        private System.Windows.Forms.ToolStripLabel tSLabelInfo;

        private Aga.Controls.Tree.TreeViewAdv treeViewEquipments;
        private Aga.Controls.Tree.TreeColumn treeColumnName;
        private Aga.Controls.Tree.TreeColumn treeColumnLabel;
        private Aga.Controls.Tree.TreeColumn treeColumnUID;
        private Aga.Controls.Tree.TreeColumn treeColumnPhone;
        private Aga.Controls.Tree.TreeColumn treeColumnReg;
        private Aga.Controls.Tree.TreeColumn treeColumnLockedAt;
        private Aga.Controls.Tree.TreeColumn treeColumnBrand;
        private Aga.Controls.Tree.TreeColumn treeColumnModel;
        private Aga.Controls.Tree.TreeColumn treeColumnSettings;
        private Aga.Controls.Tree.TreeColumn treeColumnVIN;
        private Aga.Controls.Tree.TreeColumn treeColumnDescription;
        private Aga.Controls.Tree.TreeColumn treeColumnLastSeenAt;
        private Aga.Controls.Tree.TreeColumn treeColumnColor;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxName;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxLabel;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxReg;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxUID;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxPhone;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxBrand;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxModel;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxLockedAt;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxVIN;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxDescription;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxColor;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxLastSeenAt;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDelete;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
