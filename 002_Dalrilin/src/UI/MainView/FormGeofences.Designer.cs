using Aga.Controls.Tree.NodeControls;
using Dalrilin.Properties;

namespace Dalrilin.UI.MainView
{
    partial class FormGeofences
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGeofences));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.tSButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.tStripSeparatorCreate = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonNewGroup = new System.Windows.Forms.ToolStripButton();
            this.tStripSeparatorExchange = new System.Windows.Forms.ToolStripSeparator();
            this.tSButtonImport = new System.Windows.Forms.ToolStripButton();
            this.tSButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStripFilter = new System.Windows.Forms.ToolStrip();
            this.tSTextBoxFilter = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.tSButtonRemoveFilter = new System.Windows.Forms.ToolStripButton();
            this.treeViewGeofences = new Aga.Controls.Tree.TreeViewAdv();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemExportSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.tStripSeparatorReport = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.nodeIconShapeType = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTextBoxZoneName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip.SuspendLayout();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStripFilter.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.tSButtonSelectAll,
            this.tStripSeparatorCreate,
            this.tSButtonNewGroup,
            this.tStripSeparatorExchange,
            this.tSButtonImport,
            this.tSButtonExport});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(334, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 5;
            // 
            // tSButtonExpandCollapse
            // 
            this.tSButtonExpandCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonExpandCollapse.Image = Resources.toggle_expand;
            this.tSButtonExpandCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
            this.tSButtonExpandCollapse.Size = new System.Drawing.Size(23, 22);
            this.tSButtonExpandCollapse.Tag = "";
            this.tSButtonExpandCollapse.Click += tSButtonExpandCollapse_Click;
            // 
            // tSButtonSelectAll
            // 
            this.tSButtonSelectAll.Image = Resources.ui_check_box;
            this.tSButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonSelectAll.Name = "tSButtonSelectAll";
            this.tSButtonSelectAll.Size = new System.Drawing.Size(46, 22);
            this.tSButtonSelectAll.Text = "Все";
            this.tSButtonSelectAll.Click += tSButtonSelectAll_Click;
            // 
            // tStripSeparatorCreate
            // 
            this.tStripSeparatorCreate.Name = "tStripSeparatorCreate";
            this.tStripSeparatorCreate.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonNewGroup
            // 
            this.tSButtonNewGroup.Image = Resources.group_add_16x16;
            this.tSButtonNewGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonNewGroup.Name = "tSButtonNewGroup";
            this.tSButtonNewGroup.Size = new System.Drawing.Size(111, 22);
            this.tSButtonNewGroup.Text = "Создать группу";
            this.tSButtonNewGroup.Click += tSButtonNewGroup_Click;
            // 
            // tStripSeparatorExchange
            // 
            this.tStripSeparatorExchange.Name = "tStripSeparatorExchange";
            this.tStripSeparatorExchange.Size = new System.Drawing.Size(6, 25);
            // 
            // tSButtonImport
            // 
            this.tSButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonImport.Image = Resources.layer_import;
            this.tSButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonImport.Name = "tSButtonImport";
            this.tSButtonImport.Size = new System.Drawing.Size(23, 22);
            this.tSButtonImport.ToolTipText = "Импорт из геозон KML";
            this.tSButtonImport.Click += tSButtonImport_Click;
            // 
            // tSButtonExport
            // 
            this.tSButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonExport.Image = Resources.layer_export;
            this.tSButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonExport.Name = "tSButtonExport";
            this.tSButtonExport.Size = new System.Drawing.Size(23, 22);
            this.tSButtonExport.Text = "Экспорт";
            this.tSButtonExport.ToolTipText = "Экспорт геозон в KML формат";
            this.tSButtonExport.Click += tSButtonExport_Click;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.toolStripFilter);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.treeViewGeofences);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(334, 411);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(334, 461);
            this.toolStripContainer1.TabIndex = 6;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFilter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSTextBoxFilter,
            this.tSButtonRemoveFilter});
            this.toolStripFilter.Location = new System.Drawing.Point(0, 0);
            this.toolStripFilter.Name = "toolStripFilter";
            this.toolStripFilter.Size = new System.Drawing.Size(334, 25);
            this.toolStripFilter.Stretch = true;
            this.toolStripFilter.TabIndex = 2;
            this.toolStripFilter.SizeChanged += toolStripFilter_SizeChanged;
            // 
            // tSTextBoxFilter
            // 
            this.tSTextBoxFilter.AutoSize = false;
            this.tSTextBoxFilter.CueBanner = "Поиск";
            this.tSTextBoxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tSTextBoxFilter.Name = "tSTextBoxFilter";
            this.tSTextBoxFilter.Size = new System.Drawing.Size(200, 25);
            this.tSTextBoxFilter.TextChanged += tSTextBoxFilter_TextChanged;
            // 
            // tSButtonRemoveFilter
            // 
            this.tSButtonRemoveFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSButtonRemoveFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonRemoveFilter.Enabled = false;
            this.tSButtonRemoveFilter.Image = Resources.filter_delete;
            this.tSButtonRemoveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
            this.tSButtonRemoveFilter.Size = new System.Drawing.Size(23, 22);
            this.tSButtonRemoveFilter.Text = "Отключить отбор";
            this.tSButtonRemoveFilter.Click += tSButtonRemoveFilter_Click;
            // 
            // treeViewGeofences
            // 
            this.treeViewGeofences.AllowDrop = true;
            this.treeViewGeofences.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewGeofences.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewGeofences.ContextMenuStrip = this.contextMenuStrip;
            this.treeViewGeofences.DefaultToolTipProvider = null;
            this.treeViewGeofences.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewGeofences.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewGeofences.FullRowSelect = true;
            this.treeViewGeofences.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
            this.treeViewGeofences.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewGeofences.Location = new System.Drawing.Point(0, 0);
            this.treeViewGeofences.Model = null;
            this.treeViewGeofences.Name = "treeViewGeofences";
            this.treeViewGeofences.NodeControls.Add(this.nodeCheckBox);
            this.treeViewGeofences.NodeControls.Add(this.nodeIconShapeType);
            this.treeViewGeofences.NodeControls.Add(this.nodeTextBoxZoneName);
            this.treeViewGeofences.SelectedNode = null;
            this.treeViewGeofences.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeViewGeofences.Size = new System.Drawing.Size(334, 411);
            this.treeViewGeofences.TabIndex = 40;
            this.treeViewGeofences.ItemDrag += treeViewGeofences_ItemDrag;
            this.treeViewGeofences.Collapsed += treeViewGeofences_Collapsed;
            this.treeViewGeofences.Expanded += treeViewGeofences_Expanded;
            this.treeViewGeofences.DragDrop += treeViewGeofences_DragDrop;
            this.treeViewGeofences.DragEnter += treeViewGeofences_DragEnter;
            this.treeViewGeofences.KeyDown += treeViewGeofences_KeyDown;
            this.treeViewGeofences.MouseDoubleClick += treeViewGeofences_MouseDoubleClick;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemReport,
            this.tSMenuItemExportSelected,
            this.tStripSeparatorReport,
            this.tSMenuItemProperties,
            this.tSMenuItemDelete});
            this.contextMenuStrip.Name = "geozonesContextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(227, 98);
            this.contextMenuStrip.Opening += contextMenuStrip_Opening;
            // 
            // tSMenuItemReport
            // 
            this.tSMenuItemReport.Name = "tSMenuItemReport";
            this.tSMenuItemReport.Size = new System.Drawing.Size(226, 22);
            this.tSMenuItemReport.Text = "Создать отчет...";
            this.tSMenuItemReport.Click += tSMenuItemReport_Click;
            // 
            // tSMenuItemExportSelected
            // 
            this.tSMenuItemExportSelected.Name = "tSMenuItemExportSelected";
            this.tSMenuItemExportSelected.Size = new System.Drawing.Size(226, 22);
            this.tSMenuItemExportSelected.Text = "Экспорт выбранных геозон";
            this.tSMenuItemExportSelected.Click += tSMenuItemExportSelected_Click;
            // 
            // tStripSeparatorReport
            // 
            this.tStripSeparatorReport.Name = "tStripSeparatorReport";
            this.tStripSeparatorReport.Size = new System.Drawing.Size(223, 6);
            // 
            // tSMenuItemProperties
            // 
            this.tSMenuItemProperties.Image = Resources.gear;
            this.tSMenuItemProperties.Name = "tSMenuItemProperties";
            this.tSMenuItemProperties.Size = new System.Drawing.Size(226, 22);
            this.tSMenuItemProperties.Text = "Свойства";
            this.tSMenuItemProperties.Click += tStripMenuItemProperties_Click;
            // 
            // tSMenuItemDelete
            // 
            this.tSMenuItemDelete.Name = "tSMenuItemDelete";
            this.tSMenuItemDelete.Size = new System.Drawing.Size(226, 22);
            this.tSMenuItemDelete.Text = "Удалить";
            this.tSMenuItemDelete.Click += tSMenuItemDelete_Click;
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.DataPropertyName = "CheckState";
            this.nodeCheckBox.EditEnabled = true;
            this.nodeCheckBox.LeftMargin = 0;
            this.nodeCheckBox.ParentColumn = null;
            // 
            // nodeIconShapeType
            // 
            this.nodeIconShapeType.DataPropertyName = "Image";
            this.nodeIconShapeType.LeftMargin = 1;
            this.nodeIconShapeType.ParentColumn = null;
            this.nodeIconShapeType.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBoxZoneName
            // 
            this.nodeTextBoxZoneName.DataPropertyName = "Text";
            this.nodeTextBoxZoneName.IncrementalSearchEnabled = true;
            this.nodeTextBoxZoneName.LeftMargin = 3;
            this.nodeTextBoxZoneName.ParentColumn = null;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "kml";
            this.saveFileDialog.Filter = "KML-файлы|*.kml|Все файлы|*.*";
            this.saveFileDialog.RestoreDirectory = true;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "kml";
            this.openFileDialog.Filter = "KML-файлы|*.kml|Все файлы|*.*";
            // 
            // FormGeofences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 461);
            this.Controls.Add(this.toolStripContainer1);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormGeofences";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.TabText = "Геозоны";
            this.Text = "Геозоны";
            this.Load += FormGeofences_Load;
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStripFilter.ResumeLayout(false);
            this.toolStripFilter.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemReport;
        private System.Windows.Forms.ToolStripButton tSButtonExport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorReport;
        private System.Windows.Forms.ToolStripButton tSButtonNewGroup;
        private System.Windows.Forms.ToolStripButton tSButtonImport;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStrip toolStripFilter;
        private Dalrilin.UI.Controls.CueToolStripTextBox tSTextBoxFilter;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveFilter;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemProperties;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
        private System.Windows.Forms.ToolStripButton tSButtonSelectAll;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorCreate;
        private Aga.Controls.Tree.TreeViewAdv treeViewGeofences;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox nodeCheckBox;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIconShapeType;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxZoneName;
        private System.Windows.Forms.ToolStripSeparator tStripSeparatorExchange;
        private System.Windows.Forms.ToolStripMenuItem tSMenuItemExportSelected;
    }
}
