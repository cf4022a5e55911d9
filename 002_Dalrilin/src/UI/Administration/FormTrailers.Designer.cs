namespace Dalrilin.UI.Administration
{
    partial class FormTrailers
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
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.tSLabelInfo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tSTextBoxFilter = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.tSButtonRemoveFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonNewTrailer = new System.Windows.Forms.ToolStripButton();
            this.tSButtonNewGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonExport = new System.Windows.Forms.ToolStripButton();
            this.treeViewTrailers = new Aga.Controls.Tree.TreeViewAdv();
            this.treeColumnName = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnCode = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnDescription = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnSettings = new Aga.Controls.Tree.TreeColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTextBoxName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxCode = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxDescription = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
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
            this.tSButtonNewTrailer,
            this.tSButtonNewGroup,
            this.toolStripSeparator3,
            this.tSButtonExport});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(884, 25);
            this.toolStrip.TabIndex = 3;
            this.toolStrip.Text = "toolStrip1";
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
            this.tSLabelInfo.Size = new System.Drawing.Size(87, 22);
            this.tSLabelInfo.Text = "Прицепов: н/д";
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
            // tSButtonNewTrailer
            // 
            this.tSButtonNewTrailer.Image = global::Dalrilin.Properties.Resources.trailer_add;
            this.tSButtonNewTrailer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonNewTrailer.Name = "tSButtonNewTrailer";
            this.tSButtonNewTrailer.Size = new System.Drawing.Size(114, 22);
            this.tSButtonNewTrailer.Text = "Создать прицеп";
            this.tSButtonNewTrailer.Click += new System.EventHandler(this.tSButtonNewTrailer_Click);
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
            // treeViewTrailers
            // 
            this.treeViewTrailers.AllowColumnReorder = true;
            this.treeViewTrailers.AllowDrop = true;
            this.treeViewTrailers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewTrailers.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewTrailers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewTrailers.Columns.Add(this.treeColumnName);
            this.treeViewTrailers.Columns.Add(this.treeColumnCode);
            this.treeViewTrailers.Columns.Add(this.treeColumnDescription);
            this.treeViewTrailers.Columns.Add(this.treeColumnSettings);
            this.treeViewTrailers.ContextMenuStrip = this.contextMenuStrip;
            this.treeViewTrailers.DefaultToolTipProvider = null;
            this.treeViewTrailers.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewTrailers.FullRowSelect = true;
            this.treeViewTrailers.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewTrailers.Location = new System.Drawing.Point(12, 28);
            this.treeViewTrailers.Model = null;
            this.treeViewTrailers.Name = "treeViewTrailers";
            this.treeViewTrailers.NodeControls.Add(this.nodeIcon);
            this.treeViewTrailers.NodeControls.Add(this.nodeTextBoxName);
            this.treeViewTrailers.NodeControls.Add(this.nodeTextBoxCode);
            this.treeViewTrailers.NodeControls.Add(this.nodeTextBoxDescription);
            this.treeViewTrailers.SelectedNode = null;
            this.treeViewTrailers.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeViewTrailers.Size = new System.Drawing.Size(860, 521);
            this.treeViewTrailers.TabIndex = 5;
            this.treeViewTrailers.UseColumns = true;
            this.treeViewTrailers.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewTrailers_ItemDrag);
            this.treeViewTrailers.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewTrailers_NodeMouseDoubleClick);
            this.treeViewTrailers.ColumnClicked += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.treeViewTrailers_ColumnClicked);
            this.treeViewTrailers.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewTrailers_Collapsed);
            this.treeViewTrailers.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewTrailers_Expanded);
            this.treeViewTrailers.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewTrailers_DragDrop);
            this.treeViewTrailers.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewTrailers_DragEnter);
            this.treeViewTrailers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewTrailers_KeyDown);
            // 
            // treeColumnName
            // 
            this.treeColumnName.Header = "Наименование";
            this.treeColumnName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnName.TooltipText = null;
            this.treeColumnName.Width = 200;
            // 
            // treeColumnCode
            // 
            this.treeColumnCode.Header = "Код";
            this.treeColumnCode.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnCode.TooltipText = null;
            this.treeColumnCode.Width = 150;
            // 
            // treeColumnDescription
            // 
            this.treeColumnDescription.Header = "Описание";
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
            // nodeTextBoxCode
            // 
            this.nodeTextBoxCode.DataPropertyName = "Code";
            this.nodeTextBoxCode.IncrementalSearchEnabled = true;
            this.nodeTextBoxCode.LeftMargin = 3;
            this.nodeTextBoxCode.ParentColumn = this.treeColumnCode;
            this.nodeTextBoxCode.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // nodeTextBoxDescription
            // 
            this.nodeTextBoxDescription.DataPropertyName = "Description";
            this.nodeTextBoxDescription.IncrementalSearchEnabled = true;
            this.nodeTextBoxDescription.LeftMargin = 3;
            this.nodeTextBoxDescription.ParentColumn = this.treeColumnDescription;
            this.nodeTextBoxDescription.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xls";
            this.saveFileDialog.Filter = "Excel 97-2003|*.xls|Все файлы|*.*";
            // 
            // FormTrailers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.treeViewTrailers);
            this.Controls.Add(this.toolStrip);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "FormTrailers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Прицепы";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTrailers_FormClosing);
            this.Load += new System.EventHandler(this.FormTrailers_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTrailers_KeyDown);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
        private System.Windows.Forms.ToolStripLabel tSLabelInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Dalrilin.UI.Controls.CueToolStripTextBox tSTextBoxFilter;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tSButtonNewTrailer;
        private System.Windows.Forms.ToolStripButton tSButtonNewGroup;
        private Aga.Controls.Tree.TreeViewAdv treeViewTrailers;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDelete;
        private Aga.Controls.Tree.TreeColumn treeColumnSettings;
        private Aga.Controls.Tree.TreeColumn treeColumnName;
        private Aga.Controls.Tree.TreeColumn treeColumnCode;
        private Aga.Controls.Tree.TreeColumn treeColumnDescription;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxName;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxCode;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxDescription;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tSButtonExport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
