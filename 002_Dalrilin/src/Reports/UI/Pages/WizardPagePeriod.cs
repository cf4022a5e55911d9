/*
 * A report wizard page where the user chooses the report period and sets any check-box options
 * that the report adds. Seven radio buttons map to PeriodFlags through _radioButtons, and Flags
 * returns the entry for the checked button. Choosing a relative period disables the pickers and
 * fills them with that period's bounds. From and Till always read the pickers, trimmed to dates
 * when UseTime is false. AddSettingsControl and GetSettingsValue share _settings, so the order in
 * which options are added is the index used to read them.
 */
namespace Dalrilin.Reports.UI.Pages
{
  using Dalrilin.UI.Controls;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DotNetBar = Stimulsoft.Controls.Win.DotNetBar;

  /// <summary>
  /// The report period: a specified range or a relative one (current or previous day, week,
  /// month), and the report's own check-box settings read back by index.
  /// </summary>
  public class WizardPagePeriod : WizardPageControlBase
  {
    #region class PageTitle
    public override string PageTitle
    {
      get
      {
        return "Период";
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

    #region class UseTime

    private bool _useTime = true;

    /// <summary>
    /// Without time the pickers show dates only and From and Till are whole days.
    /// </summary>
    public bool UseTime
    {
      get
      {
        return _useTime;
      }
      set
      {
        _useTime = value;
        // The time part is shown or hidden in the pickers; From and Till drop it separately.
        this.dTPickerFrom.CustomFormat = this.dTPickerTill.CustomFormat = value ? "dd.MM.yyyy HH:mm" : "dd.MM.yyyy";
      }
    }
    #endregion

    #region class Flags

    /// <summary>
    /// Specified for the given range, otherwise Current or Previous with Day, Week or Month.
    /// </summary>
    public PeriodFlags Flags
    {
      get
      {
        // The radio buttons share one table panel, so at most one of them is checked.
        foreach (var pair in this._radioButtons)
        {
          if (pair.Key.Checked)
            return pair.Value;
        }
        // Falling back to Specified keeps the pickers editable if no button is checked.
        return PeriodFlags.Specified;
      }
    }
    #endregion

    #region class From

    /// <summary>
    /// Always filled: a relative period shows its current bounds in the pickers.
    /// </summary>
    public DateTime? From
    {
      get
      {
        // With UseTime off, a picker value of 14:30 on some day gives that day at 00:00.
        return this.UseTime ? this.dTPickerFrom.Value : this.dTPickerFrom.Value.Date;
      }
    }
    #endregion

    #region class Till

    public DateTime? Till
    {
      get
      {
        // Till keeps the picker's 23:59 only with UseTime on; without it, Till becomes the start
        // of the same day.
        return this.UseTime ? this.dTPickerTill.Value : this.dTPickerTill.Value.Date;
      }
    }
    #endregion

    #region class constructor

    public WizardPagePeriod(IWizardPageAggregateService aggregateService) : base(aggregateService)
    {
      this.InitializeComponent();

      // The default range is the whole current day, from 00:00 to 23:59.
      this.dTPickerFrom.Value = DateTime.Today;
      this.dTPickerTill.Value = DateTime.Today.AddDays(1).AddMinutes(-1);
      // Setting UseTime here applies the date-and-time format to both pickers.
      this.UseTime = true;

      this.NextButtonEnabled = DotNetBar.eWizardButtonState.Auto;
      this.FinishButtonEnabled = DotNetBar.eWizardButtonState.True;
      this.HelpButtonEnabled = DotNetBar.eWizardButtonState.False;
      this.HelpButtonVisible = DotNetBar.eWizardButtonState.False;
    }
    #endregion

    #region class methods

    #region class AddSettingsControl

    /// <summary>
    /// Adds a check box under the period; GetSettingsValue reads it by the order of addition, an option not added as off.
    /// </summary>
    public void AddSettingsControl(string text, bool defaultValue)
    {
      var checkBox = new CheckBox
      {
        AutoSize = true,
        Text = text,
        Checked = defaultValue,
        UseVisualStyleBackColor = true
      };
      this._settings.Add(checkBox);
      this.flowLayoutPanelSettings.Controls.Add(checkBox);
    }
    #endregion

    #region class GetSettingsValue

    public bool GetSettingsValue(int index)
    {
      // An index past the last added option reads as false, so a report can ask for an option it
      // never added.
      return index < this._settings.Count && this._settings[index].Checked;
    }
    #endregion

    #region class radioButton_CheckedChanged

    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      // CheckedChanged fires for both the button being cleared and the one being checked. Flags
      // always reads the button that is now checked, so both calls reach the same result.
      var flags = this.Flags;
      // The pickers are edited only for a specified range; a relative one shows its bounds.
      this.dTPickerFrom.Enabled = this.dTPickerTill.Enabled = flags == PeriodFlags.Specified;
      if (flags == PeriodFlags.Specified)
        return;

      var interval = new ReportInterval { Flags = flags };
      this.dTPickerFrom.Value = interval.GetFromTime();
      // The till picker shows the last minute of the interval's end day. An end time of 14:00 on
      // some day D becomes D 23:59.
      this.dTPickerTill.Value = interval.GetTillTime().Date.AddDays(1).AddMinutes(-1);
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Rows 0 to 6 hold the seven radio buttons at 26 pixels each, row 7 the auto-sized options
    /// panel and row 8 the rest of the height. radioButtonSpecified is checked before its handler
    /// is attached, so the page starts with the pickers enabled without running the handler.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.radioButtonSpecified = new RadioButton();
      this.dTPickerFrom = new DateTimePicker();
      this.labelPeriod = new Label();
      this.dTPickerTill = new DateTimePicker();
      this.flowLayoutPanelSettings = new FlowLayoutPanel();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      this.tableLayoutPanel1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
      this.tableLayoutPanel1.ColumnCount = 4;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30f));
      this.tableLayoutPanel1.Controls.Add(this.radioButtonSpecified, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.dTPickerFrom, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelPeriod, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.dTPickerTill, 3, 0);
      this.tableLayoutPanel1.Location = new Point(3, 3);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 9;
      for (int i = 0; i < 7; i++)
        this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.tableLayoutPanel1.Size = new Size(474, 344);
      this.tableLayoutPanel1.TabIndex = 1;
      this.radioButtonSpecified.Anchor = AnchorStyles.Left;
      this.radioButtonSpecified.AutoSize = true;
      this.radioButtonSpecified.Checked = true;
      this.radioButtonSpecified.Name = "radioButtonSpecified";
      this.radioButtonSpecified.Text = "Указанный период";
      this.radioButtonSpecified.UseVisualStyleBackColor = true;
      this._radioButtons.Add(this.radioButtonSpecified, PeriodFlags.Specified);
      int row = 1;
      foreach (var pair in new[]
      {
        new KeyValuePair<string, PeriodFlags>("Текущий день", PeriodFlags.Current | PeriodFlags.Day),
        new KeyValuePair<string, PeriodFlags>("Предыдущий день", PeriodFlags.Previous | PeriodFlags.Day),
        new KeyValuePair<string, PeriodFlags>("Текущая неделя", PeriodFlags.Current | PeriodFlags.Week),
        new KeyValuePair<string, PeriodFlags>("Предыдущая неделя", PeriodFlags.Previous | PeriodFlags.Week),
        new KeyValuePair<string, PeriodFlags>("Текущий месяц", PeriodFlags.Current | PeriodFlags.Month),
        new KeyValuePair<string, PeriodFlags>("Предыдущий месяц", PeriodFlags.Previous | PeriodFlags.Month)
      })
      {
        var radioButton = new RadioButton
        {
          Anchor = AnchorStyles.Left,
          AutoSize = true,
          Name = "radioButton" + row,
          Text = pair.Key,
          UseVisualStyleBackColor = true
        };
        radioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
        this._radioButtons.Add(radioButton, pair.Value);
        this.tableLayoutPanel1.Controls.Add(radioButton, 0, row++);
      }
      this.radioButtonSpecified.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
      this.dTPickerFrom.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.dTPickerFrom.Format = DateTimePickerFormat.Custom;
      this.dTPickerFrom.Name = "dTPickerFrom";
      this.dTPickerFrom.TabIndex = 2;
      this.labelPeriod.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.labelPeriod.AutoSize = true;
      this.labelPeriod.Name = "labelPeriod";
      this.labelPeriod.Text = "-";
      this.labelPeriod.TextAlign = ContentAlignment.MiddleCenter;
      this.dTPickerTill.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.dTPickerTill.Format = DateTimePickerFormat.Custom;
      this.dTPickerTill.Name = "dTPickerTill";
      this.dTPickerTill.TabIndex = 3;
      this.flowLayoutPanelSettings.AutoSize = true;
      this.flowLayoutPanelSettings.Dock = DockStyle.Fill;
      this.flowLayoutPanelSettings.FlowDirection = FlowDirection.TopDown;
      this.flowLayoutPanelSettings.Name = "flowLayoutPanelSettings";
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanelSettings, 0, 7);
      this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanelSettings, 4);
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.Controls.Add(this.tableLayoutPanel1);
      base.Name = "WizardPagePeriod";
      base.Size = new Size(480, 350);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    #region object fields

    private IContainer components;
    /// <summary>
    /// Maps each radio button to its period. It is filled in InitializeComponent, after the field
    /// initializers have run.
    /// </summary>
    private readonly Dictionary<RadioButton, PeriodFlags> _radioButtons = new Dictionary<RadioButton, PeriodFlags>();
    /// <summary>
    /// Options in the order they were added; GetSettingsValue reads them by this index.
    /// </summary>
    private readonly List<CheckBox> _settings = new List<CheckBox>();
    private TableLayoutPanel tableLayoutPanel1;
    private RadioButton radioButtonSpecified;
    private DateTimePicker dTPickerFrom;
    private Label labelPeriod;
    private DateTimePicker dTPickerTill;
    private FlowLayoutPanel flowLayoutPanelSettings;
    #endregion
  }
}
