/*
 * A wizard page for defining one optional shift by name, start time and end time. A check box
 * toggles the inputs. While it is unchecked, ShiftName, StartShift and EndShift return null. When
 * it is checked, they return the entered text and the time of day from each picker. The pickers
 * start at 08:30 and 08:29.
 */
namespace Dalrilin.Reports.UI.Pages
{
  using Dalrilin.UI.Controls;
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DotNetBar = Stimulsoft.Controls.Win.DotNetBar;

  public class WizardPageShifts : WizardPageControlBase
  {
    #region class PageTitle
    public override string PageTitle
    {
      get
      {
        return "Смены";
      }        
    }
    #endregion

    #region class InteriorPage

    public override bool InteriorPage
    {
      get
      {
        return true;
      }        
    }
    #endregion
    
    #region class ShiftName

    public string ShiftName
    {
      get
      {
        return (this.checkBoxShift.Checked) ? this.tBoxShiftName.Text : null;
      }
    }
    #endregion

    #region class StartShift

    public TimeSpan? StartShift
    {
      get
      {
        // Only the picker's time of day is kept; its date part is ignored.
        return (this.checkBoxShift.Checked) ? this.dTPickerStartShift.Value.TimeOfDay : (TimeSpan?)null;
      }
    }
    #endregion

    #region class EndShift

    public TimeSpan? EndShift
    {
      get
      {
        return (this.checkBoxShift.Checked) ? this.dTPickerEndShift.Value.TimeOfDay : (TimeSpan?)null;
      }
    }
    #endregion

    #region class constructor

    public WizardPageShifts(IWizardPageAggregateService aggregateService) : base(aggregateService)
    {
      this.InitializeComponent();

      // Next follows the wizard's automatic state, while Finish and Help are always enabled and
      // Help is shown.
      this.NextButtonEnabled = DotNetBar.eWizardButtonState.Auto;
      this.FinishButtonEnabled = DotNetBar.eWizardButtonState.True;
      this.HelpButtonEnabled = DotNetBar.eWizardButtonState.True;
      this.HelpButtonVisible = DotNetBar.eWizardButtonState.True;      
    }
    #endregion

    #region class methods
    #region class checkBoxShift_CheckedChanged

    private void checkBoxShift_CheckedChanged(object sender, EventArgs e)
    {
      // Keeps the name box, both pickers and the dash label enabled exactly when the box is
      // checked. InitializeComponent creates them disabled.
      tBoxShiftName.Enabled = dTPickerStartShift.Enabled = labelShift.Enabled = dTPickerEndShift.Enabled = checkBoxShift.Checked;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only on explicit disposal, not from a finalizer.
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out one row of five columns: check box, name box, start picker, dash label and end
    /// picker.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.checkBoxShift = new CheckBox();
      this.dTPickerStartShift = new DateTimePicker();
      this.dTPickerEndShift = new DateTimePicker();
      this.tBoxShiftName = new TextBox();
      this.labelShift = new Label();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      this.tableLayoutPanel1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
      this.tableLayoutPanel1.ColumnCount = 5;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.tableLayoutPanel1.Controls.Add(this.checkBoxShift, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.dTPickerStartShift, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.dTPickerEndShift, 4, 0);
      this.tableLayoutPanel1.Controls.Add(this.tBoxShiftName, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelShift, 3, 0);
      this.tableLayoutPanel1.Location = new Point(3, 3);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.tableLayoutPanel1.Size = new Size(474, 344);
      this.tableLayoutPanel1.TabIndex = 1;
      this.checkBoxShift.Anchor = AnchorStyles.Left;
      this.checkBoxShift.AutoSize = true;
      this.checkBoxShift.Location = new Point(3, 8);
      this.checkBoxShift.Name = "checkBoxShift";
      this.checkBoxShift.Size = new Size(15, 14);
      this.checkBoxShift.TabIndex = 0;
      this.checkBoxShift.UseVisualStyleBackColor = true;
      this.checkBoxShift.CheckedChanged += new EventHandler(this.checkBoxShift_CheckedChanged);
      this.dTPickerStartShift.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.dTPickerStartShift.CustomFormat = "HH:mm";
      this.dTPickerStartShift.Enabled = false;
      this.dTPickerStartShift.Format = DateTimePickerFormat.Custom;
      this.dTPickerStartShift.Location = new Point(245, 5);
      this.dTPickerStartShift.Name = "dTPickerStartShift";
      this.dTPickerStartShift.ShowUpDown = true;
      this.dTPickerStartShift.Size = new Size(100, 20);
      this.dTPickerStartShift.TabIndex = 3;
      this.dTPickerStartShift.Value = new DateTime(2013, 8, 27, 8, 30, 0, 0);
      this.dTPickerEndShift.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.dTPickerEndShift.CustomFormat = "HH:mm";
      this.dTPickerEndShift.Enabled = false;
      this.dTPickerEndShift.Format = DateTimePickerFormat.Custom;
      this.dTPickerEndShift.Location = new Point(371, 5);
      this.dTPickerEndShift.Name = "dTPickerEndShift";
      this.dTPickerEndShift.ShowUpDown = true;
      this.dTPickerEndShift.Size = new Size(100, 20);
      this.dTPickerEndShift.TabIndex = 4;
      this.dTPickerEndShift.Value = new DateTime(2013, 8, 27, 8, 29, 0, 0);
      this.tBoxShiftName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.tBoxShiftName.Enabled = false;
      this.tBoxShiftName.Location = new Point(33, 5);
      this.tBoxShiftName.Name = "tBoxShiftName";
      this.tBoxShiftName.Size = new Size(206, 20);
      this.tBoxShiftName.TabIndex = 5;
      this.labelShift.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.labelShift.AutoSize = true;
      this.labelShift.Enabled = false;
      this.labelShift.Location = new Point(351, 8);
      this.labelShift.Name = "labelShift";
      this.labelShift.Size = new Size(14, 13);
      this.labelShift.TabIndex = 9;
      this.labelShift.Text = "-";
      this.labelShift.TextAlign = ContentAlignment.MiddleCenter;
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.Controls.Add(this.tableLayoutPanel1);
      base.Name = "WizardPageShifts";
      base.Size = new Size(480, 350);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    #region object fields

    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private CheckBox checkBoxShift;
    private DateTimePicker dTPickerStartShift;
    private DateTimePicker dTPickerEndShift;
    private TextBox tBoxShiftName;
    private Label labelShift;
    #endregion
  }
}
