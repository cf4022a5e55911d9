/*
 * Modal dialog that asks for a name. GroupName returns the box text trimmed, and OK is enabled
 * only while that trimmed text is non-empty. A name set through GroupName before showing is
 * preselected on load, so typing replaces it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно ввода названия (например, новой карты с выбранными объектами)
    /// </summary>
    public class FormName : Form
    {
        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private Label lbName;
        private TextBox tbName;

        /// <summary>
        /// Название
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string GroupName
        {
            // Because of the trim, whitespace-only input gives an empty string, which keeps OK
            // disabled.
            get => tbName.Text?.Trim();
            set => tbName.Text = value;
        }

        public FormName()
        {
            InitializeComponent();
        }

        private void FormName_Load(object sender, EventArgs e)
        {
            // Selecting all and then focusing lets the first keystroke overwrite a preset name.
            tbName.SelectAll();
            tbName.Select();
        }

        /// <summary>
        /// Проверка на наличие названия. 
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Assigning GroupName also raises TextChanged, so a preset name enables OK without the
            // user typing.
            buttonOk.Enabled = !string.IsNullOrEmpty(GroupName);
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
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.lbName = new Label();
            this.tbName = new TextBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(297, 45);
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
            this.buttonOk.Location = new Point(216, 45);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new Point(12, 15);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(60, 13);
            this.lbName.TabIndex = 3;
            this.lbName.Text = "Название:";
            // 
            // tbName
            // 
            this.tbName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbName.Location = new Point(82, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(290, 20);
            this.tbName.TabIndex = 0;
            this.tbName.TextChanged += new EventHandler(this.tbName_TextChanged);
            // 
            // FormName
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 80);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormName";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Название";
            this.Load += new EventHandler(this.FormName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
