/*
 * Edits one driver's surname, first name, patronymic, phone, code, description and group in a
 * modal dialog. The caller sets the properties and the uniqueness delegates before showing the
 * dialog, and reads the properties back after OK; the text getters return trimmed values. Each
 * text change runs ValidateForm, which enables OK only when the surname is filled and the phone
 * and code pass the caller's uniqueness checks. The group is chosen in a group-selection dialog
 * built from the list given to the constructor, and can be cleared through a right-click menu on
 * the group link.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Диалоговое окно со свойствами водителя
    /// </summary>
    public class FormDriverProperties : Form
    {
        private static readonly Color ValidTextColor = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;

        /// <summary>
        /// Used both to resolve the label text for GroupId and to fill the selection dialog; must
        /// be non-null.
        /// </summary>
        private readonly IList<DriverGroup> _groups;
        /// <summary>
        /// May hold an id that is absent from _groups; the label then shows its fallback text.
        /// </summary>
        private int? _groupId;

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private TableLayoutPanel tableLayoutPanel;
        private Label lbSurname;
        private TextBox tbSurname;
        private Label lbFirstName;
        private TextBox tbFirstName;
        private Label lbPatronymic;
        private TextBox tbPatronymic;
        private Label lbPhone;
        private TextBox tbPhone;
        private Label lbCode;
        private TextBox tbCode;
        private Label lbDescription;
        private Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX tbDescription;
        private Label lbGroup;
        private LinkLabel llbGroup;
        private ContextMenuStrip cMenuStripGroup;
        private ToolStripMenuItem tSMenuItemRemoveFromGroup;

        /// <summary>
        /// Receives the trimmed phone; the default accepts every phone.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Func<string, bool> IsUniquePhone { get; set; } = (_) => true;

        /// <summary>
        /// Receives the trimmed code; the default accepts every code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Func<string, bool> IsUniqueCode { get; set; } = (_) => true;

        [System.ComponentModel.Browsable(false)]
        public string DriverSurname
        {
            get => tbSurname.Text?.Trim();
            set => tbSurname.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public string DriverFirstName
        {
            get => tbFirstName.Text?.Trim();
            set => tbFirstName.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public string DriverPatronymic
        {
            get => tbPatronymic.Text?.Trim();
            set => tbPatronymic.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public string DriverPhone
        {
            get => tbPhone.Text?.Trim();
            set => tbPhone.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public string DriverCode
        {
            get => tbCode.Text?.Trim();
            set => tbCode.Text = value;
        }

        [System.ComponentModel.Browsable(false)]
        public string DriverDescription
        {
            get => tbDescription.Text?.Trim();
            set => tbDescription.Text = value;
        }

        /// <summary>
        /// Группа; null - вне групп
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int? GroupId
        {
            get => _groupId;
            set
            {
                _groupId = value;
                // Each assignment refreshes the label. A null id, or one not found in _groups,
                // shows the fallback text.
                var group = _groups.FirstOrDefault(g => g.Id == _groupId);
                llbGroup.Text = group?.Name ?? "нет";
            }
        }

        public FormDriverProperties(IList<DriverGroup> groups)
        {
            // Checked before InitializeComponent, so a null list fails before any controls are
            // created.
            _groups = groups ?? throw new ArgumentNullException(nameof(groups));
            InitializeComponent();
        }

        /// <summary>
        /// Изменение заголовка окна формы
        /// </summary>
        private void FormDriverProperties_Load(object sender, EventArgs e)
        {
            // An empty DriverSurname at load time means a new item. Otherwise the values were set
            // before the dialog was shown.
            this.Text = string.IsNullOrEmpty(DriverSurname) ? "Новый водитель" : "Свойства водителя - " + (DriverSurname + " " + DriverFirstName + " " + DriverPatronymic).Trim();
            // Runs again here because the uniqueness delegates may have been assigned after the
            // fields were filled, when TextChanged last ran with the accept-all defaults.
            ValidateForm();
            tbSurname.Select();
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Shared by every text box. The description box triggers it too, although it has no
            // effect on validity.
            ValidateForm();
        }

        /// <summary>
        /// OK is allowed with the required field filled and the checked fields unique; a taken
        /// value is shown in red. Empty checked fields are not looked up.
        /// </summary>
        private void ValidateForm()
        {
            var valid = !string.IsNullOrEmpty(DriverSurname);
            // Example: a phone typed as " 123 " is checked as "123". If IsUniquePhone returns
            // false, the phone turns red and OK stays disabled even when a surname is present.
            var tbPhoneUnique = string.IsNullOrEmpty(DriverPhone) || IsUniquePhone(DriverPhone);
            tbPhone.ForeColor = tbPhoneUnique ? ValidTextColor : InvalidTextColor;
            valid &= tbPhoneUnique;
            var tbCodeUnique = string.IsNullOrEmpty(DriverCode) || IsUniqueCode(DriverCode);
            tbCode.ForeColor = tbCodeUnique ? ValidTextColor : InvalidTextColor;
            valid &= tbCodeUnique;
            buttonOk.Enabled = valid;
        }

        private void llbGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The cast needs every DriverGroup to be an ObjectGroup. ToList gives the dialog
                // its own list.
                var form = new ObjectGroupSelectForm(_groups.Cast<ObjectGroup>().ToList())
                {
                    Multiselect = false
                };
                using (form)
                {
                    // Cancelling leaves GroupId unchanged.
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        var groups = form.GetSelectedGroups();
                        // An empty selection clears the group. With Multiselect off, only the
                        // first id is used.
                        GroupId = groups.Any() ? groups.First() : (int?)null;
                    }
                }
            }
        }

        private void llbGroup_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The removal menu appears only when there is a group to remove.
                if (GroupId.HasValue)
                {
                    // The menu opens at the click point, relative to the label.
                    cMenuStripGroup.Show(llbGroup, e.Location);
                }
            }
        }

        private void tSMenuItemRemoveFromGroup_Click(object sender, EventArgs e)
        {
            // Goes through the property so the label returns to its fallback text.
            GroupId = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.lbSurname = new Label();
            this.tbSurname = new TextBox();
            this.lbFirstName = new Label();
            this.tbFirstName = new TextBox();
            this.lbPatronymic = new Label();
            this.tbPatronymic = new TextBox();
            this.lbPhone = new Label();
            this.tbPhone = new TextBox();
            this.lbCode = new Label();
            this.tbCode = new TextBox();
            this.lbDescription = new Label();
            this.tbDescription = new Stimulsoft.Controls.Win.DotNetBar.Controls.TextBoxX();
            this.lbGroup = new Label();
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
            this.buttonCancel.Location = new Point(357, 318);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(276, 318);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.lbSurname, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tbSurname, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lbFirstName, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tbFirstName, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lbPatronymic, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.tbPatronymic, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lbPhone, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.tbPhone, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lbCode, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.tbCode, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lbGroup, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.llbGroup, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.lbDescription, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.tbDescription, 1, 6);
            this.tableLayoutPanel.Location = new Point(12, 12);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(420, 300);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lbSurname
            // 
            this.lbSurname.Anchor = AnchorStyles.Left;
            this.lbSurname.AutoSize = true;
            this.lbSurname.Margin = new Padding(3, 6, 3, 6);
            this.lbSurname.Name = "lbSurname";
            this.lbSurname.Text = "Фамилия: *";
            // 
            // tbSurname
            // 
            this.tbSurname.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbSurname.Name = "tbSurname";
            this.tbSurname.TabIndex = 0;
            this.tbSurname.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbFirstName
            // 
            this.lbFirstName.Anchor = AnchorStyles.Left;
            this.lbFirstName.AutoSize = true;
            this.lbFirstName.Margin = new Padding(3, 6, 3, 6);
            this.lbFirstName.Name = "lbFirstName";
            this.lbFirstName.Text = "Имя:";
            // 
            // tbFirstName
            // 
            this.tbFirstName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbFirstName.Name = "tbFirstName";
            this.tbFirstName.TabIndex = 1;
            this.tbFirstName.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbPatronymic
            // 
            this.lbPatronymic.Anchor = AnchorStyles.Left;
            this.lbPatronymic.AutoSize = true;
            this.lbPatronymic.Margin = new Padding(3, 6, 3, 6);
            this.lbPatronymic.Name = "lbPatronymic";
            this.lbPatronymic.Text = "Отчество:";
            // 
            // tbPatronymic
            // 
            this.tbPatronymic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbPatronymic.Name = "tbPatronymic";
            this.tbPatronymic.TabIndex = 2;
            this.tbPatronymic.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbPhone
            // 
            this.lbPhone.Anchor = AnchorStyles.Left;
            this.lbPhone.AutoSize = true;
            this.lbPhone.Margin = new Padding(3, 6, 3, 6);
            this.lbPhone.Name = "lbPhone";
            this.lbPhone.Text = "Телефон:";
            // 
            // tbPhone
            // 
            this.tbPhone.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.TabIndex = 3;
            this.tbPhone.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbCode
            // 
            this.lbCode.Anchor = AnchorStyles.Left;
            this.lbCode.AutoSize = true;
            this.lbCode.Margin = new Padding(3, 6, 3, 6);
            this.lbCode.Name = "lbCode";
            this.lbCode.Text = "Код:";
            // 
            // tbCode
            // 
            this.tbCode.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbCode.Name = "tbCode";
            this.tbCode.TabIndex = 4;
            this.tbCode.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.lbDescription.AutoSize = true;
            this.lbDescription.Margin = new Padding(3, 6, 3, 6);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Text = "Описание:";
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsReturn = true;
            this.tbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbDescription.Border.Class = "TextBoxBorder";
            this.tbDescription.Border.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.TabIndex = 5;
            this.tbDescription.TextChanged += new EventHandler(this.textBox_TextChanged);
            // 
            // lbGroup
            // 
            this.lbGroup.Anchor = AnchorStyles.Left;
            this.lbGroup.AutoSize = true;
            this.lbGroup.Margin = new Padding(3, 6, 3, 6);
            this.lbGroup.Name = "lbGroup";
            this.lbGroup.Text = "Группа:";
            // 
            // llbGroup
            // 
            this.llbGroup.Anchor = AnchorStyles.Left;
            this.llbGroup.AutoSize = true;
            this.llbGroup.Name = "llbGroup";
            this.llbGroup.TabIndex = 6;
            this.llbGroup.TabStop = true;
            this.llbGroup.Text = "нет";
            this.llbGroup.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llbGroup_LinkClicked);
            this.llbGroup.MouseUp += new MouseEventHandler(this.llbGroup_MouseUp);
            // 
            // cMenuStripGroup
            // 
            this.cMenuStripGroup.Items.AddRange(new ToolStripItem[] {
            this.tSMenuItemRemoveFromGroup});
            this.cMenuStripGroup.Name = "cMenuStripGroup";
            this.cMenuStripGroup.Size = new Size(197, 26);
            // 
            // tSMenuItemRemoveFromGroup
            // 
            this.tSMenuItemRemoveFromGroup.Name = "tSMenuItemRemoveFromGroup";
            this.tSMenuItemRemoveFromGroup.Size = new Size(196, 22);
            this.tSMenuItemRemoveFromGroup.Text = "Исключить из группы";
            this.tSMenuItemRemoveFromGroup.Click += new EventHandler(this.tSMenuItemRemoveFromGroup_Click);
            // 
            // FormDriverProperties
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(444, 353);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDriverProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Свойства водителя";
            this.Load += new EventHandler(this.FormDriverProperties_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.cMenuStripGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
