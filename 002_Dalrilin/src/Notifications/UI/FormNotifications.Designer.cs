namespace Dalrilin.Notifications.UI
{
	partial class FormNotifications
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

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonOnOff = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDel = new System.Windows.Forms.ToolStripButton();
			this.dataGridViewNotifications = new System.Windows.Forms.DataGridView();
			this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewNotifications)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonAdd,
			this.toolStripSeparator1,
			this.toolStripButtonOnOff,
			this.toolStripButtonDel});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(784, 25);
			this.toolStrip.TabIndex = 5;
			this.toolStrip.Text = "toolStrip";
			// 
			// toolStripButtonAdd
			// 
			this.toolStripButtonAdd.Image = global::Dalrilin.Properties.Resources.lightning_plus;
			this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonAdd.Name = "toolStripButtonAdd";
			this.toolStripButtonAdd.Size = new System.Drawing.Size(138, 22);
			this.toolStripButtonAdd.Text = "Новое уведомление";
			this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonOnOff
			// 
			this.toolStripButtonOnOff.Enabled = false;
			this.toolStripButtonOnOff.Image = global::Dalrilin.Properties.Resources._switch;
			this.toolStripButtonOnOff.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonOnOff.Name = "toolStripButtonOnOff";
			this.toolStripButtonOnOff.Size = new System.Drawing.Size(103, 22);
			this.toolStripButtonOnOff.Text = "Активировать";
			this.toolStripButtonOnOff.Click += new System.EventHandler(this.toolStripButtonOnOff_Click);
			// 
			// toolStripButtonDel
			// 
			this.toolStripButtonDel.Enabled = false;
			this.toolStripButtonDel.Image = global::Dalrilin.Properties.Resources.lightning_minus;
			this.toolStripButtonDel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDel.Name = "toolStripButtonDel";
			this.toolStripButtonDel.Size = new System.Drawing.Size(71, 22);
			this.toolStripButtonDel.Text = "Удалить";
			this.toolStripButtonDel.Click += new System.EventHandler(this.toolStripButtonDel_Click);
			// 
			// dataGridViewNotifications
			// 
			this.dataGridViewNotifications.AllowUserToAddRows = false;
			this.dataGridViewNotifications.AllowUserToDeleteRows = false;
			this.dataGridViewNotifications.AllowUserToResizeColumns = false;
			this.dataGridViewNotifications.AllowUserToResizeRows = false;
			this.dataGridViewNotifications.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewNotifications.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewNotifications.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewNotifications.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnName,
			this.ColumnType,
			this.ColumnState});
			this.dataGridViewNotifications.Location = new System.Drawing.Point(12, 28);
			this.dataGridViewNotifications.Name = "dataGridViewNotifications";
			this.dataGridViewNotifications.ReadOnly = true;
			this.dataGridViewNotifications.RowHeadersVisible = false;
			this.dataGridViewNotifications.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewNotifications.Size = new System.Drawing.Size(760, 302);
			this.dataGridViewNotifications.TabIndex = 4;
			this.dataGridViewNotifications.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewNotifications_CellMouseDoubleClick);
			this.dataGridViewNotifications.SelectionChanged += new System.EventHandler(this.dataGridViewNotifications_SelectionChanged);
			// 
			// ColumnName
			// 
			this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnName.DataPropertyName = "Name";
			this.ColumnName.HeaderText = "Название";
			this.ColumnName.Name = "ColumnName";
			this.ColumnName.ReadOnly = true;
			// 
			// ColumnType
			// 
			this.ColumnType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnType.DataPropertyName = "Type";
			this.ColumnType.HeaderText = "Тип";
			this.ColumnType.Name = "ColumnType";
			this.ColumnType.ReadOnly = true;
			// 
			// ColumnState
			// 
			this.ColumnState.DataPropertyName = "State";
			this.ColumnState.HeaderText = "Состояние";
			this.ColumnState.Name = "ColumnState";
			this.ColumnState.ReadOnly = true;
			this.ColumnState.Width = 150;
			// 
			// FormNotifications
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 342);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.dataGridViewNotifications);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormNotifications";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Уведомления";
			this.Load += new System.EventHandler(this.FormNotifications_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormNotifications_KeyDown);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewNotifications)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
		private System.Windows.Forms.ToolStripButton toolStripButtonDel;
		private System.Windows.Forms.DataGridView dataGridViewNotifications;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonOnOff;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnType;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnState;
	}
}
