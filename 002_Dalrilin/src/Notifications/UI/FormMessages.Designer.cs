namespace Dalrilin.Notifications.UI
{
	partial class FormMessages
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSound = new System.Windows.Forms.ToolStripButton();
			this.listViewMessages = new System.Windows.Forms.ListView();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderNotification = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderEquipment = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSound});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(684, 25);
			this.toolStrip.TabIndex = 0;
			// 
			// toolStripButtonSound
			// 
			this.toolStripButtonSound.CheckOnClick = true;
			this.toolStripButtonSound.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonSound.Name = "toolStripButtonSound";
			this.toolStripButtonSound.Size = new System.Drawing.Size(40, 22);
			this.toolStripButtonSound.Text = "Звук";
			this.toolStripButtonSound.ToolTipText = "Звуковое оповещение о новых сообщениях";
			// 
			// listViewMessages
			// 
			this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTime,
            this.columnHeaderNotification,
            this.columnHeaderEquipment,
            this.columnHeaderText});
			this.listViewMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewMessages.FullRowSelect = true;
			this.listViewMessages.HideSelection = false;
			this.listViewMessages.Location = new System.Drawing.Point(0, 25);
			this.listViewMessages.MultiSelect = false;
			this.listViewMessages.Name = "listViewMessages";
			this.listViewMessages.Size = new System.Drawing.Size(684, 336);
			this.listViewMessages.TabIndex = 1;
			this.listViewMessages.UseCompatibleStateImageBehavior = false;
			this.listViewMessages.View = System.Windows.Forms.View.Details;
			this.listViewMessages.DoubleClick += new System.EventHandler(this.listViewMessages_DoubleClick);
			// 
			// columnHeaderTime
			// 
			this.columnHeaderTime.Text = "Время";
			this.columnHeaderTime.Width = 120;
			// 
			// columnHeaderNotification
			// 
			this.columnHeaderNotification.Text = "Уведомление";
			this.columnHeaderNotification.Width = 130;
			// 
			// columnHeaderEquipment
			// 
			this.columnHeaderEquipment.Text = "Объект";
			this.columnHeaderEquipment.Width = 130;
			// 
			// columnHeaderText
			// 
			this.columnHeaderText.Text = "Сообщение";
			this.columnHeaderText.Width = 280;
			// 
			// FormMessages
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 361);
			this.Controls.Add(this.listViewMessages);
			this.Controls.Add(this.toolStrip);
			this.Name = "FormMessages";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Сообщения";
			this.Activated += new System.EventHandler(this.FormMessages_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMessages_FormClosing);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonSound;
		private System.Windows.Forms.ListView listViewMessages;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.ColumnHeader columnHeaderNotification;
		private System.Windows.Forms.ColumnHeader columnHeaderEquipment;
		private System.Windows.Forms.ColumnHeader columnHeaderText;
	}
}
