namespace Dalrilin.UI.Administration
{
    partial class FormAssignDriver
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.btCancel = new System.Windows.Forms.Button();
            this.btAssign = new System.Windows.Forms.Button();
            this.treeViewDrivers = new Aga.Controls.Tree.TreeViewAdv();
            this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTextBoxName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tSButtonExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tSTextBoxFilter = new Dalrilin.UI.Controls.CueToolStripTextBox();
            this.tSButtonRemoveFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(447, 406);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 34;
            this.btCancel.Text = "Отмена";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btAssign
            // 
            this.btAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAssign.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btAssign.Location = new System.Drawing.Point(366, 406);
            this.btAssign.Name = "btAssign";
            this.btAssign.Size = new System.Drawing.Size(75, 23);
            this.btAssign.TabIndex = 33;
            this.btAssign.Text = "Назначить";
            this.btAssign.UseVisualStyleBackColor = true;
            // 
            // treeViewDrivers
            // 
            this.treeViewDrivers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewDrivers.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewDrivers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewDrivers.DefaultToolTipProvider = null;
            this.treeViewDrivers.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewDrivers.FullRowSelect = true;
            this.treeViewDrivers.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
            this.treeViewDrivers.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewDrivers.Location = new System.Drawing.Point(12, 28);
            this.treeViewDrivers.Model = null;
            this.treeViewDrivers.Name = "treeViewDrivers";
            this.treeViewDrivers.NodeControls.Add(this.nodeIcon);
            this.treeViewDrivers.NodeControls.Add(this.nodeTextBoxName);
            this.treeViewDrivers.SelectedNode = null;
            this.treeViewDrivers.Size = new System.Drawing.Size(510, 372);
            this.treeViewDrivers.TabIndex = 35;
            this.treeViewDrivers.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewDrivers_NodeMouseDoubleClick);
            this.treeViewDrivers.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewDrivers_Collapsed);
            this.treeViewDrivers.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewDrivers_Expanded);
            this.treeViewDrivers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewDrivers_KeyDown);
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Image";
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = null;
            this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBoxName
            // 
            this.nodeTextBoxName.DataPropertyName = "Text";
            this.nodeTextBoxName.IncrementalSearchEnabled = true;
            this.nodeTextBoxName.LeftMargin = 3;
            this.nodeTextBoxName.ParentColumn = null;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.toolStripSeparator1,
            this.tSTextBoxFilter,
            this.tSButtonRemoveFilter});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(534, 25);
            this.toolStrip.TabIndex = 39;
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
            // FormAssignDriver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(534, 441);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.treeViewDrivers);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btAssign);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 480);
            this.Name = "FormAssignDriver";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Назначить водителя";
            this.Load += new System.EventHandler(this.FormAssignDriver_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btAssign;
        private Aga.Controls.Tree.TreeViewAdv treeViewDrivers;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBoxName;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
        private System.Windows.Forms.ToolStripButton tSButtonRemoveFilter;
        private Dalrilin.UI.Controls.CueToolStripTextBox tSTextBoxFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
