namespace Dalrilin.UI.Controls
{
    partial class WizardPageEquipments
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.treeViewEquipments = new Aga.Controls.Tree.TreeViewAdv();
            this.nodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.tSTextBoxNameFilter = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.tSButtonRemoveNameFilter = new System.Windows.Forms.ToolStripButton();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.tSButtonSelectAll,
            this.tSButtonRemoveNameFilter,
            this.tSTextBoxNameFilter});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(500, 25);
            this.toolStrip.TabIndex = 38;
            // 
            // tSButtonSelectAll
            // 
            this.tSButtonSelectAll.Image = global::Dalrilin.Properties.Resources.ui_check_box_uncheck;
            this.tSButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonSelectAll.Name = "tSButtonSelectAll";
            this.tSButtonSelectAll.Size = new System.Drawing.Size(46, 22);
            this.tSButtonSelectAll.Text = "Все";
            this.tSButtonSelectAll.Click += new System.EventHandler(this.tSButtonSelectAll_Click);
            // 
            // treeViewEquipments
            // 
            this.treeViewEquipments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewEquipments.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewEquipments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewEquipments.DefaultToolTipProvider = null;
            this.treeViewEquipments.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewEquipments.FullRowSelect = true;
            this.treeViewEquipments.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
            this.treeViewEquipments.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewEquipments.Location = new System.Drawing.Point(3, 28);
            this.treeViewEquipments.Model = null;
            this.treeViewEquipments.Name = "treeViewEquipments";
            this.treeViewEquipments.NodeControls.Add(this.nodeCheckBox);
            this.treeViewEquipments.NodeControls.Add(this.nodeIcon);
            this.treeViewEquipments.NodeControls.Add(this.nodeTextBox);
            this.treeViewEquipments.SelectedNode = null;
            this.treeViewEquipments.Size = new System.Drawing.Size(494, 319);
            this.treeViewEquipments.TabIndex = 37;
            this.treeViewEquipments.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Collapsed);
            this.treeViewEquipments.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewEquipments_Expanded);
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.DataPropertyName = "CheckState";
            this.nodeCheckBox.EditEnabled = true;
            this.nodeCheckBox.LeftMargin = 0;
            this.nodeCheckBox.ParentColumn = null;
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Image";
            this.nodeIcon.LeftMargin = 4;
            this.nodeIcon.ParentColumn = null;
            this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBox
            // 
            this.nodeTextBox.DataPropertyName = "Text";
            this.nodeTextBox.IncrementalSearchEnabled = true;
            this.nodeTextBox.LeftMargin = 4;
            this.nodeTextBox.ParentColumn = null;
            // 
            // tSTextBoxNameFilter
            // 
            this.tSTextBoxNameFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSTextBoxNameFilter.CueBanner = "Поиск";
            this.tSTextBoxNameFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tSTextBoxNameFilter.Name = "tSTextBoxNameFilter";
            this.tSTextBoxNameFilter.Size = new System.Drawing.Size(200, 25);
            this.tSTextBoxNameFilter.TextChanged += new System.EventHandler(this.tSTextBoxNameFilter_TextChanged);
            // 
            // tSButtonRemoveNameFilter
            // 
            this.tSButtonRemoveNameFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSButtonRemoveNameFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tSButtonRemoveNameFilter.Enabled = false;
            this.tSButtonRemoveNameFilter.Image = global::Dalrilin.Properties.Resources.filter_delete;
            this.tSButtonRemoveNameFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSButtonRemoveNameFilter.Name = "tSButtonRemoveNameFilter";
            this.tSButtonRemoveNameFilter.Size = new System.Drawing.Size(23, 22);
            this.tSButtonRemoveNameFilter.Text = "Отключить отбор";
            this.tSButtonRemoveNameFilter.Click += new System.EventHandler(this.tSButtonRemoveNameFilter_Click);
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
            // WizardPageEquipments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.treeViewEquipments);
            this.Name = "WizardPageUnits";
            this.Size = new System.Drawing.Size(500, 350);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private Aga.Controls.Tree.TreeViewAdv treeViewEquipments;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox nodeCheckBox;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox;
        private System.Windows.Forms.ToolStripButton tSButtonSelectAll;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveNameFilter;
        private CueToolStripTextBox tSTextBoxNameFilter;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
    }
}
