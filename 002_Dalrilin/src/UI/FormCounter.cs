/*
 * A dialog for correcting the mileage and engine-hours counters. The caller sets Mileage and
 * EngineHours before showing it and reads them back after OK. Both properties read and write the
 * DoubleInput editors' ValueObject directly, so the form keeps no copy of its own. OK and Cancel
 * close it through their DialogResult and are mapped to Enter and Escape.
 */
using System.Drawing;
using System.Windows.Forms;
using Stimulsoft.Controls.Win.Editors;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно корректировки счётчиков пробега и моточасов
    /// </summary>
    public class FormCounter : Form
    {
        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private TableLayoutPanel tableLayoutPanel;
        private Label lbMileage;
        private DoubleInput doubleInputMileage;
        private Label lbEngineHours;
        private DoubleInput doubleInputEngineHours;

        /// <summary>
        /// Пробег, км. Null, пока поле пустое.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double? Mileage
        {
            // The value is unboxed as double?, so a null ValueObject comes back as null rather
            // than zero.
            get => (double?)doubleInputMileage.ValueObject;
            set => doubleInputMileage.ValueObject = value;
        }

        /// <summary>
        /// Моточасы, ч. Null, пока поле пустое.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double? EngineHours
        {
            get => (double?)doubleInputEngineHours.ValueObject;
            set => doubleInputEngineHours.ValueObject = value;
        }

        public FormCounter()
        {
            InitializeComponent();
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
        /// Tab order is mileage, engine hours, OK, then Cancel: the table comes first, and its two
        /// editors are ordered 0 and 1 inside it.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.lbMileage = new Label();
            this.doubleInputMileage = new DoubleInput();
            this.lbEngineHours = new Label();
            this.doubleInputEngineHours = new DoubleInput();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(197, 77);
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
            this.buttonOk.Location = new Point(116, 77);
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
            this.tableLayoutPanel.Controls.Add(this.lbMileage, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.doubleInputMileage, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lbEngineHours, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.doubleInputEngineHours, 1, 1);
            this.tableLayoutPanel.Location = new Point(12, 12);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tableLayoutPanel.Size = new Size(260, 56);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lbMileage
            // 
            this.lbMileage.Anchor = AnchorStyles.Left;
            this.lbMileage.AutoSize = true;
            this.lbMileage.Name = "lbMileage";
            this.lbMileage.TabIndex = 2;
            this.lbMileage.Text = "Пробег, км:";
            // 
            // doubleInputMileage
            // 
            this.doubleInputMileage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.doubleInputMileage.Name = "doubleInputMileage";
            this.doubleInputMileage.TabIndex = 0;
            // 
            // lbEngineHours
            // 
            this.lbEngineHours.Anchor = AnchorStyles.Left;
            this.lbEngineHours.AutoSize = true;
            this.lbEngineHours.Name = "lbEngineHours";
            this.lbEngineHours.TabIndex = 3;
            this.lbEngineHours.Text = "Моточасы, ч:";
            // 
            // doubleInputEngineHours
            // 
            this.doubleInputEngineHours.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.doubleInputEngineHours.Name = "doubleInputEngineHours";
            this.doubleInputEngineHours.TabIndex = 1;
            // 
            // FormCounter
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(284, 112);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCounter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Счётчики";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
