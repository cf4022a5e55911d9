/*
 * Dialog that edits a group's name, description and optional parent group. Callers set GroupName,
 * GroupDescription and ParentId before showing it and read them back after OK; the text getters
 * trim. OK stays disabled until the trimmed name is non-empty. The parent is chosen through the
 * link label, which opens a single-select group picker, and is cleared through the label's
 * right-click menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно со свойствами группы
    /// </summary>
    public class FormGroupProperties : Form
    {
        /// <summary>
        /// Groups that the parent id is resolved against and offered in the picker; the
        /// parameterless constructor leaves it unset and hides the group row.
        /// </summary>
        private readonly IList<ObjectGroup> _groups;
        private int? _parentId;

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private TableLayoutPanel tableLayoutPanel;
        private Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX tbDescription;
        private Label lbDescription;
        private Stimulsoft.Controls.Win.DotNetBar.LabelX lbName;
        private TextBox tbName;
        private Label lbGroup;
        private LinkLabel llbGroup;
        private ContextMenuStrip cMenuStripGroup;
        private ToolStripMenuItem tSMenuItemRemoveFromGroup;

        /// <summary>
        /// Имя группы
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string GroupName
        {
            get => tbName.Text?.Trim();
            set => tbName.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public int? ParentId
        {
            get => _parentId;
            set
            {
                // The label text follows the id: null, or an id with no matching group, shows the
                // same fallback text the label starts with.
                _parentId = value;
                var group = _groups.FirstOrDefault(g => g.Id == _parentId);
                llbGroup.Text = group?.Name ?? "нет";
            }
        }

        /// <summary>
        /// Описание группы
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string GroupDescription
        {
            get => tbDescription.Text?.Trim();
            set => tbDescription.Text = value;
        }

        public FormGroupProperties()
        {
            InitializeComponent();
            lbGroup.Visible = false;
            llbGroup.Visible = false;
        }

        public FormGroupProperties(IList<ObjectGroup> groups)
        {
            _groups = groups;
            InitializeComponent();
        }

        /// <summary>
        /// Изменение заголовка окна формы
        /// </summary>
        private void FormGroupProperties_Load(object sender, EventArgs e)
        {
            // Runs on Load, so GroupName must be assigned before the form is shown for the title
            // to include it.
            this.Text = string.IsNullOrEmpty(GroupName) ? "Новая группа" : "Свойства группы - " + GroupName;
            tbName.Select();
        }

        /// <summary>
        /// Проверка на наличие имени группы. 
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Uses the trimmed name, so a name of only spaces, e.g. "  " → "", keeps OK disabled.
            buttonOk.Enabled = !string.IsNullOrEmpty(GroupName);
        }

        private void llbGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The picker receives a new list made by ToList, not the form's own list.
                var form = new ObjectGroupSelectForm(_groups.ToList())
                {
                    Multiselect = false
                };
                using (form)
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        var groups = form.GetSelectedGroups();
                        // Only the first selected id is used; an empty selection clears the
                        // parent.
                        ParentId = groups.Any() ? groups.First() : (int?)null;
                    }
                }
            }
        }

        private void llbGroup_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu only offers removal, so it is shown only while a parent is set.
                if (ParentId.HasValue)
                {
                    cMenuStripGroup.Show(llbGroup, e.Location);
                }
            }
        }

        private void tSMenuItemRemoveFromGroup_Click(object sender, EventArgs e)
        {
            ParentId = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// buttonOk starts disabled here and is re-enabled only by tbName_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.lbGroup = new Label();
            this.tbDescription = new Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX();
            this.lbDescription = new Label();
            this.lbName = new Stimulsoft.Controls.Win.DotNetBar.LabelX();
            this.tbName = new TextBox();
            this.llbGroup = new LinkLabel();
            this.cMenuStripGroup = new ContextMenuStrip(this.components);
            this.tSMenuItemRemoveFromGroup = new ToolStripMenuItem();
            this.tableLayoutPanel.SuspendLayout();
            this.cMenuStripGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(357, 237);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(276, 237);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.lbGroup, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tbDescription, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lbDescription, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lbName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tbName, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.llbGroup, 1, 1);
            this.tableLayoutPanel.Location = new Point(12, 12);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(420, 219);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lbGroup
            // 
            this.lbGroup.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lbGroup.AutoSize = true;
            this.lbGroup.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lbGroup.Location = new Point(3, 36);
            this.lbGroup.Margin = new Padding(3, 6, 3, 6);
            this.lbGroup.Name = "lbGroup";
            this.lbGroup.Size = new Size(94, 13);
            this.lbGroup.TabIndex = 59;
            this.lbGroup.Text = "Группа:";
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsReturn = true;
            this.tbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbDescription.Border.Class = "TextBoxBorder";
            this.tbDescription.Border.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.tbDescription.Location = new Point(103, 58);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new Size(314, 158);
            this.tbDescription.TabIndex = 1;
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Location = new Point(3, 58);
            this.lbDescription.Margin = new Padding(3);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new Size(60, 13);
            this.lbDescription.TabIndex = 4;
            this.lbDescription.Text = "Описание:";
            // 
            // lbName
            // 
            this.lbName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lbName.AutoSize = true;
            this.lbName.BackgroundStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.lbName.Location = new Point(3, 7);
            this.lbName.Margin = new Padding(3, 6, 3, 6);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(59, 15);
            this.lbName.Style = Stimulsoft.Controls.Win.DotNetBar.eDotNetBarStyle.VS2005;
            this.lbName.TabIndex = 1;
            this.lbName.Text = "Название: <font color=\"#ED1C24\">*</font>";
            // 
            // tbName
            // 
            this.tbName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbName.Location = new Point(103, 5);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(314, 20);
            this.tbName.TabIndex = 0;
            this.tbName.TextChanged += new EventHandler(this.tbName_TextChanged);
            // 
            // llbGroup
            // 
            this.llbGroup.Anchor = AnchorStyles.Left;
            this.llbGroup.AutoSize = true;
            this.llbGroup.Location = new Point(103, 36);
            this.llbGroup.Name = "llbGroup";
            this.llbGroup.Size = new Size(24, 13);
            this.llbGroup.TabIndex = 60;
            this.llbGroup.TabStop = true;
            this.llbGroup.Text = "нет";
            this.llbGroup.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llbGroup_LinkClicked);
            this.llbGroup.MouseUp += new MouseEventHandler(this.llbGroup_MouseUp);
            // 
            // cMenuStripGroup
            // 
            this.cMenuStripGroup.Items.AddRange(new ToolStripItem[] {
            this.tSMenuItemRemoveFromGroup});
            this.cMenuStripGroup.Name = "cMenuStripGroupFilter";
            this.cMenuStripGroup.Size = new Size(197, 26);
            // 
            // tSMenuItemRemoveFromGroup
            // 
            this.tSMenuItemRemoveFromGroup.Name = "tSMenuItemRemoveFromGroup";
            this.tSMenuItemRemoveFromGroup.Size = new Size(196, 22);
            this.tSMenuItemRemoveFromGroup.Text = "Исключить из группы";
            this.tSMenuItemRemoveFromGroup.Click += new EventHandler(this.tSMenuItemRemoveFromGroup_Click);
            // 
            // FormGroupProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(444, 272);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGroupProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Группа";
            this.Load += new EventHandler(this.FormGroupProperties_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.cMenuStripGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
