/*
 * Modal period picker. The calendar supplies the days, and when useTime is set two time pickers
 * supply the time of day. From and Till return null unless the dialog closed with OK. Otherwise
 * each adds the picker's time of day to the selected date, or without useTime spans whole days.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно выбора периода
    /// </summary>
    public class FormPeriod : Form
    {
        private readonly bool _useTime;

        private MonthCalendar monthCalendar;
        private Label lbFrom;
        private DateTimePicker dtpFromTime;
        private Label lbTill;
        private DateTimePicker dtpTillTime;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>
        /// Начало периода (null, если период не выбран)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime? From
        {
            get
            {
                // The value is only meaningful after the dialog returned OK; before closing, or
                // after Cancel, it is null.
                if (DialogResult != DialogResult.OK)
                    return null;

                var from = monthCalendar.SelectionStart.Date;
                // With useTime, a start on the 5th and a picker set to 08:30 give the 5th at
                // 08:30; without it, the 5th at 00:00.
                return _useTime ? from + dtpFromTime.Value.TimeOfDay : from;
            }
        }

        /// <summary>
        /// Окончание периода (null, если период не выбран)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime? Till
        {
            get
            {
                if (DialogResult != DialogResult.OK)
                    return null;

                // A range ending on the 7th gives the 7th at 23:59:59 without time, or the 7th
                // plus the picker's time with it.
                var till = monthCalendar.SelectionEnd.Date;
                // Без выбора времени период заканчивается в конце последнего дня
                return _useTime ? till + dtpTillTime.Value.TimeOfDay : till.AddDays(1).AddSeconds(-1);
            }
        }

        /// <summary>
        /// Наибольшее число дней периода
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int MaxSelectionCount
        {
            get => monthCalendar.MaxSelectionCount;
            // Limits how many days the calendar lets the user select; set it before showing the
            // dialog.
            set => monthCalendar.MaxSelectionCount = value;
        }

        /// <param name="useTime">Выбирать время начала и окончания периода</param>
        public FormPeriod(bool useTime)
        {
            _useTime = useTime;

            InitializeComponent();

            // The time rows are shown only when times are picked, because From and Till ignore
            // those pickers otherwise.
            lbFrom.Visible = dtpFromTime.Visible = lbTill.Visible = dtpTillTime.Visible = useTime;
            // The default times span the whole day, 00:00:00 to 23:59:59, matching the untimed
            // Till.
            dtpFromTime.Value = DateTime.Today;
            dtpTillTime.Value = DateTime.Today.AddDays(1).AddSeconds(-1);
            // The period starts as today only.
            monthCalendar.SetSelectionRange(DateTime.Today, DateTime.Today);
        }

        private void InitializeComponent()
        {
            this.monthCalendar = new System.Windows.Forms.MonthCalendar();
            this.lbFrom = new System.Windows.Forms.Label();
            this.dtpFromTime = new System.Windows.Forms.DateTimePicker();
            this.lbTill = new System.Windows.Forms.Label();
            this.dtpTillTime = new System.Windows.Forms.DateTimePicker();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // monthCalendar
            // 
            this.monthCalendar.Location = new System.Drawing.Point(9, 9);
            this.monthCalendar.Name = "monthCalendar";
            this.monthCalendar.TabIndex = 0;
            // 
            // lbFrom
            // 
            this.lbFrom.AutoSize = true;
            this.lbFrom.Location = new System.Drawing.Point(9, 186);
            this.lbFrom.Name = "lbFrom";
            this.lbFrom.Text = "Время начала:";
            // 
            // dtpFromTime
            // 
            this.dtpFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpFromTime.Location = new System.Drawing.Point(120, 183);
            this.dtpFromTime.Name = "dtpFromTime";
            this.dtpFromTime.ShowUpDown = true;
            this.dtpFromTime.Size = new System.Drawing.Size(107, 20);
            this.dtpFromTime.TabIndex = 1;
            // 
            // lbTill
            // 
            this.lbTill.AutoSize = true;
            this.lbTill.Location = new System.Drawing.Point(9, 212);
            this.lbTill.Name = "lbTill";
            this.lbTill.Text = "Время окончания:";
            // 
            // dtpTillTime
            // 
            this.dtpTillTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTillTime.Location = new System.Drawing.Point(120, 209);
            this.dtpTillTime.Name = "dtpTillTime";
            this.dtpTillTime.ShowUpDown = true;
            this.dtpTillTime.Size = new System.Drawing.Size(107, 20);
            this.dtpTillTime.TabIndex = 2;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(71, 240);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "ОК";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(152, 240);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Отмена";
            // 
            // FormPeriod
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(238, 273);
            this.Controls.Add(this.monthCalendar);
            this.Controls.Add(this.lbFrom);
            this.Controls.Add(this.dtpFromTime);
            this.Controls.Add(this.lbTill);
            this.Controls.Add(this.dtpTillTime);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPeriod";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Период";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
