using System.Windows.Forms;

using Dalrilin.UI.Controls;
using Dalrilin.Properties;
using Aga.Controls.Tree.NodeControls;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Dalrilin.UI 
{
	partial class ObjectGroupSelectForm {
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
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.toolStrip = new ToolStrip();
			this.tSButtonExpandCollapse = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.tSTextBoxFilter = new CueToolStripTextBox();
			this.tSButtonRemoveFilter = new ToolStripButton();
			this.buttonCancel = new Button();
			this.buttonSelect = new Button();
			this.treeViewGroups = new Aga.Controls.Tree.TreeViewAdv();
			this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
			this.nodeTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.tSButtonExpandCollapse,
            this.toolStripSeparator1,
            this.tSTextBoxFilter,
            this.tSButtonRemoveFilter});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(484, 25);
			this.toolStrip.TabIndex = 37;
			this.toolStrip.Text = "toolStrip1";
			this.tSButtonExpandCollapse.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tSButtonExpandCollapse.Image = Dalrilin.Properties.Resources.toggle_expand;
			this.tSButtonExpandCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSButtonExpandCollapse.Name = "tSButtonExpandCollapse";
			this.tSButtonExpandCollapse.Size = new System.Drawing.Size(23, 22);
			this.tSButtonExpandCollapse.Tag = "";
			this.tSButtonExpandCollapse.Click += new System.EventHandler(this.tSButtonExpandCollapse_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			this.tSTextBoxFilter.CueBanner = "Поиск";
			this.tSTextBoxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.tSTextBoxFilter.Name = "tSTextBoxFilter";
			this.tSTextBoxFilter.Size = new System.Drawing.Size(300, 25);
			this.tSTextBoxFilter.TextChanged += new System.EventHandler(this.tSTextBoxFilter_TextChanged);
			this.tSButtonRemoveFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tSButtonRemoveFilter.Enabled = false;
			this.tSButtonRemoveFilter.Image = Dalrilin.Properties.Resources.filter_delete;
			this.tSButtonRemoveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSButtonRemoveFilter.Name = "tSButtonRemoveFilter";
			this.tSButtonRemoveFilter.Size = new System.Drawing.Size(23, 22);
			this.tSButtonRemoveFilter.Text = "Отключить отбор";
			this.tSButtonRemoveFilter.Click += new System.EventHandler(this.tSButtonRemoveFilter_Click);
			this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(397, 326);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 39;
			this.buttonCancel.Text = "Отмена";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonSelect.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonSelect.DialogResult = DialogResult.OK;
			this.buttonSelect.Location = new System.Drawing.Point(316, 326);
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Size = new System.Drawing.Size(75, 23);
			this.buttonSelect.TabIndex = 38;
			this.buttonSelect.Text = "Выбрать";
			this.buttonSelect.UseVisualStyleBackColor = true;
			this.treeViewGroups.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.treeViewGroups.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewGroups.BorderStyle = BorderStyle.FixedSingle;
			this.treeViewGroups.DefaultToolTipProvider = null;
			this.treeViewGroups.DragDropMarkColor = System.Drawing.Color.Black;
			this.treeViewGroups.FullRowSelect = true;
			this.treeViewGroups.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Vertical;
			this.treeViewGroups.LineColor = System.Drawing.SystemColors.ControlDark;
			this.treeViewGroups.Location = new System.Drawing.Point(12, 28);
			this.treeViewGroups.Model = null;
			this.treeViewGroups.Name = "treeViewGroups";
			this.treeViewGroups.NodeControls.Add(this.nodeIcon);
			this.treeViewGroups.NodeControls.Add(this.nodeTextBox);
			this.treeViewGroups.SelectedNode = null;
			this.treeViewGroups.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
			this.treeViewGroups.Size = new System.Drawing.Size(460, 292);
			this.treeViewGroups.TabIndex = 40;
			this.treeViewGroups.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewGroups_NodeMouseDoubleClick);
			this.treeViewGroups.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewGroups_Collapsed);
			this.treeViewGroups.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.treeViewGroups_Expanded);
			this.nodeIcon.DataPropertyName = "Image";
			this.nodeIcon.LeftMargin = 1;
			this.nodeIcon.ParentColumn = null;
			this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
			this.nodeTextBox.DataPropertyName = "Text";
			this.nodeTextBox.IncrementalSearchEnabled = true;
			this.nodeTextBox.LeftMargin = 3;
			this.nodeTextBox.ParentColumn = null;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(484, 361);
			this.Controls.Add(this.treeViewGroups);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.toolStrip);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Name = "ObjectGroupSelectForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Выбор группы";
			this.Load += new System.EventHandler(this.ObjectGroupSelectForm_Load);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private static readonly Bitmap FolderImage = Resources.folder;
		private static readonly Bitmap OpenedFolderImage = Resources.opened_folder;

		private static readonly Image ExpandImage = Resources.toggle_expand;
		private static readonly Image CollapseImage = Resources.toggle;

		private class GroupNode : Aga.Controls.Tree.Node
		{
			public int Id { get; }

			public GroupNode(int id, string text)
				: base(text)
			{ 
				Id = id;
				base.Image = FolderImage;
			}
		}

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton tSButtonExpandCollapse;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSelect;
		private Aga.Controls.Tree.TreeViewAdv treeViewGroups;
		private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox;
		private ToolStripButton tSButtonRemoveFilter;
		private CueToolStripTextBox tSTextBoxFilter;
		private ToolStripSeparator toolStripSeparator1;
	} //class ObjectGroupSelectForm
} //namespace Dalrilin.UI
