/*
 * A wizard page that collects optional report filter bounds: minimum and maximum duration typed as
 * hh:mm:ss in masked boxes, minimum and maximum mileage typed as numbers, and an optional name
 * mask. Each bound is active only while its check box is ticked. Ticking a box enables its input,
 * and clicking the label beside it toggles the box. The typed properties read and write the
 * controls directly, and return null when a bound is unticked, unparseable or not positive. Every
 * tick or text change re-checks all four bounds and disables Next while any ticked bound gives no
 * value.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.UI.Pages
{
  public class WizardPageFilter : WizardPageControlBase
  {
    /// <summary>
    /// Allows surrounding whitespace, a leading sign, a decimal point and group separators, but no
    /// exponent.
    /// </summary>
    private const NumberStyles NumberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;
    /// <summary>
    /// Fixed separators keep parsing and "N1" output independent of the current culture, so "1
    /// 234.5" parses as 1234.5 on any machine.
    /// </summary>
    private readonly NumberFormatInfo _numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = " " };

    /// <summary>
    /// The defaults fill the "99:99:99" mask digit by digit, so "001000" shows as 00:10:00. They
    /// are used at start-up and whenever a bound is set to null.
    /// </summary>
    private const string DefaultMinDuration = "001000";
    private const string DefaultMaxDuration = "240000";
    private const string DefaultMinMileage = "1";
    private const string DefaultMaxMileage = "500";

    private System.ComponentModel.IContainer components = null;
    private GroupBox groupBoxDuration;
    private GroupBox groupBoxMileage;
    private TableLayoutPanel tableLayoutPanelDuration;
    private CheckBox checkBoxMinDuration;
    private CheckBox checkBoxMaxDuration;
    private Label labelMinDuration;
    private Label labelMaxDuration;
    private MaskedTextBox mTextBoxMinDuration;
    private MaskedTextBox mTextBoxMaxDuration;
    private Label labelMinDurationDimension;
    private Label labelMaxDurationDimension;
    private TableLayoutPanel tableLayoutPanelMileage;
    private Label labelMinMileageMetrics;
    private CheckBox checkBoxMinMileage;
    private CheckBox checkBoxMaxMileage;
    private Label labelMinMileage;
    private Label labelMaxMileage;
    private Label labelMaxMileageMetrics;
    private TableLayoutPanel tableLayoutPanelRoot;
    private TextBox tBoxMinMileage;
    private TextBox tBoxMaxMileage;
    private TableLayoutPanel tableLayoutPanelNameMask;
    private Label labelNameMask;
    private TextBox tBoxNameMask;

    public WizardPageFilter(IWizardPageAggregateService aggregateService) : base(aggregateService)
    {
      InitializeComponent();

      // Next starts enabled because every check box starts unticked, so no bound can block it.
      NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
      FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
      HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
      HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
    }

    public override string PageTitle => "Фильтр";
    public override bool InteriorPage => true;

    /// <summary>
    /// The name mask row is hidden by InitializeComponent, so a caller must set this to true to
    /// show it.
    /// </summary>
    public bool NameMaskVisible
    {
      get => tableLayoutPanelNameMask.Visible;
      set => tableLayoutPanelNameMask.Visible = value;
    }

    [System.ComponentModel.Browsable(false)]
    public string NameMask
    {
      get => tBoxNameMask.Text;
      set => tBoxNameMask.Text = value;
    }

    public bool DurationVisible
    {
      get => groupBoxDuration.Visible;
      set => groupBoxDuration.Visible = value;
    }

    [System.ComponentModel.Browsable(false)]
    public TimeSpan? MinDuration
    {
      get
      {
        // The text includes prompt characters, so each unfilled position becomes '0' before
        // parsing: "12:_5:__" is read as 12:05:00. A ticked 00:00:00 gives null, which keeps Next
        // disabled.
        if (checkBoxMinDuration.Checked && TimeSpan.TryParse(mTextBoxMinDuration.Text.Replace(mTextBoxMinDuration.PromptChar, '0'), out var d))
          return (d <= TimeSpan.Zero) ? null : (TimeSpan?)d;
        return null;
      }
      set
      {
        if (value != null)
        {
          checkBoxMinDuration.Checked = true;
          // Ticking first raises CheckedChanged, which enables the box, and then the text change
          // re-evaluates Next.
          mTextBoxMinDuration.Text = value.ToString();
        }
        else
        {
          checkBoxMinDuration.Checked = false;
          // Null unticks the bound and restores the default text instead of clearing it, so
          // re-ticking shows a usable value.
          mTextBoxMinDuration.Text = DefaultMinDuration;
        }
      }
    }

    [System.ComponentModel.Browsable(false)]
    public TimeSpan? MaxDuration
    {
      get
      {
        if (checkBoxMaxDuration.Checked && TimeSpan.TryParse(mTextBoxMaxDuration.Text.Replace(mTextBoxMaxDuration.PromptChar, '0'), out var d))
          return (d <= TimeSpan.Zero) ? null : (TimeSpan?)d;
        return null;
      }
      set
      {
        if (value != null)
        {
          checkBoxMaxDuration.Checked = true;
          mTextBoxMaxDuration.Text = value.ToString();
        }
        else
        {
          checkBoxMaxDuration.Checked = false;
          mTextBoxMaxDuration.Text = DefaultMaxDuration;
        }
      }
    }

    public bool MileageVisible
    {
      get => groupBoxMileage.Visible;
      set => groupBoxMileage.Visible = value;
    }

    [System.ComponentModel.Browsable(false)]
    public double? MinMileage
    {
      get =>
        checkBoxMinMileage.Checked && double.TryParse(tBoxMinMileage.Text.Replace(",","."), NumberStyle, _numberFormatInfo, out var r) ? (r <= 0d ? null : (double?)r) : null;
      set
      {
        if (value != null)
        {
          checkBoxMinMileage.Checked = true;
          // "N1" with this format info writes one decimal and space-grouped thousands: 1234.56
          // becomes "1 234.6", which the getter reads back as 1234.6.
          tBoxMinMileage.Text = value.Value.ToString("N1", _numberFormatInfo);
        }
        else
        {
          checkBoxMinMileage.Checked = false;
          tBoxMinMileage.Text = DefaultMinMileage;
        }
      }
    }

    [System.ComponentModel.Browsable(false)]
    public double? MaxMileage
    {
      get => checkBoxMaxMileage.Checked && double.TryParse(tBoxMaxMileage.Text.Replace(",", "."), NumberStyle, _numberFormatInfo, out var r) ? (r <= 0d ? null : (double?)r) : null;
      set
      {
        if (value != null)
        {
          checkBoxMaxMileage.Checked = true;
          tBoxMaxMileage.Text = value.Value.ToString("N1", _numberFormatInfo);
        }
        else
        {
          checkBoxMaxMileage.Checked = false;
          tBoxMaxMileage.Text = DefaultMaxMileage;
        }
      }
    }

    #region EventHandlers

    private void checkBoxMinDuration_CheckedChanged(object sender, EventArgs e)
    {
      mTextBoxMinDuration.Enabled = checkBoxMinDuration.Checked;
      UpdateNextButtonState();
    }

    /// <summary>
    /// Toggling the box raises its CheckedChanged handler, so the input's enabled state and Next
    /// stay in step.
    /// </summary>
    private void labelMinDuration_Click(object sender, EventArgs e)
    {
      checkBoxMinDuration.Checked = !checkBoxMinDuration.Checked;
    }

    private void checkBoxMaxDuration_CheckedChanged(object sender, EventArgs e)
    {
      mTextBoxMaxDuration.Enabled = checkBoxMaxDuration.Checked;
      UpdateNextButtonState();
    }

    private void labelMaxDuration_Click(object sender, EventArgs e)
    {
      checkBoxMaxDuration.Checked = !checkBoxMaxDuration.Checked;
    }

    private void checkBoxMinMileage_CheckedChanged(object sender, EventArgs e)
    {
      tBoxMinMileage.Enabled = checkBoxMinMileage.Checked;
      UpdateNextButtonState();
    }

    private void labelMinMileage_Click(object sender, EventArgs e)
    {
      checkBoxMinMileage.Checked = !checkBoxMinMileage.Checked;
    }

    private void checkBoxMaxMileage_CheckedChanged(object sender, EventArgs e)
    {
      tBoxMaxMileage.Enabled = checkBoxMaxMileage.Checked;
      UpdateNextButtonState();
    }

    private void labelMaxMileage_Click(object sender, EventArgs e)
    {
      checkBoxMaxMileage.Checked = !checkBoxMaxMileage.Checked;
    }

    private void mTextBox_TextChanged(object sender, EventArgs e)
    {
      UpdateNextButtonState();
    }

    /// <summary>
    /// Next is disabled when any ticked bound reads as null. For example, ticked minimum mileage
    /// with text "0" gives null and blocks Next. Unticked bounds never block, whatever their text.
    /// </summary>
    private void UpdateNextButtonState()
    {
      NextButtonEnabled = (checkBoxMinMileage.Checked && !MinMileage.HasValue) ||
                          (checkBoxMaxMileage.Checked && !MaxMileage.HasValue) ||
                          (checkBoxMinDuration.Checked && !MinDuration.HasValue) ||
                          (checkBoxMaxDuration.Checked && !MaxDuration.HasValue) ?
        Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False : Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
    }

    private void textBox_TextChanged(object sender, EventArgs e)
    {
      UpdateNextButtonState();
    }

    #endregion

    #region Component Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The root table stacks the name mask row, the duration group and the mileage group, in that
    /// order. The inputs start disabled to match their unticked boxes. The CheckedChanged, label
    /// Click and TextChanged events are wired to the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
      groupBoxDuration = new GroupBox();
      tableLayoutPanelDuration = new TableLayoutPanel();
      labelMinDurationDimension = new Label();
      checkBoxMinDuration = new CheckBox();
      checkBoxMaxDuration = new CheckBox();
      labelMinDuration = new Label();
      labelMaxDuration = new Label();
      mTextBoxMinDuration = new MaskedTextBox();
      mTextBoxMaxDuration = new MaskedTextBox();
      labelMaxDurationDimension = new Label();
      groupBoxMileage = new GroupBox();
      tableLayoutPanelMileage = new TableLayoutPanel();
      tBoxMaxMileage = new TextBox();
      labelMinMileageMetrics = new Label();
      checkBoxMinMileage = new CheckBox();
      checkBoxMaxMileage = new CheckBox();
      labelMinMileage = new Label();
      labelMaxMileage = new Label();
      labelMaxMileageMetrics = new Label();
      tBoxMinMileage = new TextBox();
      tableLayoutPanelRoot = new TableLayoutPanel();
      tableLayoutPanelNameMask = new TableLayoutPanel();
      labelNameMask = new Label();
      tBoxNameMask = new TextBox();
      groupBoxDuration.SuspendLayout();
      tableLayoutPanelDuration.SuspendLayout();
      groupBoxMileage.SuspendLayout();
      tableLayoutPanelMileage.SuspendLayout();
      tableLayoutPanelRoot.SuspendLayout();
      tableLayoutPanelNameMask.SuspendLayout();
      SuspendLayout();
      //
      // groupBoxDuration
      //
      groupBoxDuration.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      groupBoxDuration.Controls.Add(tableLayoutPanelDuration);
      groupBoxDuration.Location = new Point(3, 39);
      groupBoxDuration.Name = "groupBoxDuration";
      groupBoxDuration.Size = new Size(468, 86);
      groupBoxDuration.TabIndex = 0;
      groupBoxDuration.TabStop = false;
      groupBoxDuration.Text = "Длительность";
      //
      // tableLayoutPanelDuration
      //
      tableLayoutPanelDuration.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tableLayoutPanelDuration.ColumnCount = 4;
      tableLayoutPanelDuration.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
      tableLayoutPanelDuration.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
      tableLayoutPanelDuration.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
      tableLayoutPanelDuration.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanelDuration.Controls.Add(labelMinDurationDimension, 3, 0);
      tableLayoutPanelDuration.Controls.Add(checkBoxMinDuration, 0, 0);
      tableLayoutPanelDuration.Controls.Add(checkBoxMaxDuration, 0, 1);
      tableLayoutPanelDuration.Controls.Add(labelMinDuration, 1, 0);
      tableLayoutPanelDuration.Controls.Add(labelMaxDuration, 1, 1);
      tableLayoutPanelDuration.Controls.Add(mTextBoxMinDuration, 2, 0);
      tableLayoutPanelDuration.Controls.Add(mTextBoxMaxDuration, 2, 1);
      tableLayoutPanelDuration.Controls.Add(labelMaxDurationDimension, 3, 1);
      tableLayoutPanelDuration.Location = new Point(6, 19);
      tableLayoutPanelDuration.Name = "tableLayoutPanelDuration";
      tableLayoutPanelDuration.RowCount = 3;
      tableLayoutPanelDuration.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelDuration.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelDuration.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelDuration.Size = new Size(456, 61);
      tableLayoutPanelDuration.TabIndex = 0;
      //
      // labelMinDurationDimension
      //
      labelMinDurationDimension.Anchor = AnchorStyles.Left;
      labelMinDurationDimension.AutoSize = true;
      labelMinDurationDimension.Location = new Point(320, 8);
      labelMinDurationDimension.Name = "labelMinDurationDimension";
      labelMinDurationDimension.Size = new Size(51, 13);
      labelMinDurationDimension.TabIndex = 6;
      labelMinDurationDimension.Text = "чч:мм:сс";
      labelMinDurationDimension.TextAlign = ContentAlignment.MiddleLeft;
      //
      // checkBoxMinDuration
      //
      checkBoxMinDuration.Anchor = AnchorStyles.Left;
      checkBoxMinDuration.AutoSize = true;
      checkBoxMinDuration.Location = new Point(3, 8);
      checkBoxMinDuration.Name = "checkBoxMinDuration";
      checkBoxMinDuration.Size = new Size(15, 14);
      checkBoxMinDuration.TabIndex = 0;
      checkBoxMinDuration.UseVisualStyleBackColor = true;
      checkBoxMinDuration.CheckedChanged += checkBoxMinDuration_CheckedChanged;
      //
      // checkBoxMaxDuration
      //
      checkBoxMaxDuration.Anchor = AnchorStyles.Left;
      checkBoxMaxDuration.AutoSize = true;
      checkBoxMaxDuration.Location = new Point(3, 38);
      checkBoxMaxDuration.Name = "checkBoxMaxDuration";
      checkBoxMaxDuration.Size = new Size(15, 14);
      checkBoxMaxDuration.TabIndex = 1;
      checkBoxMaxDuration.UseVisualStyleBackColor = true;
      checkBoxMaxDuration.CheckedChanged += checkBoxMaxDuration_CheckedChanged;
      //
      // labelMinDuration
      //
      labelMinDuration.Anchor = AnchorStyles.Left;
      labelMinDuration.AutoSize = true;
      labelMinDuration.Location = new Point(33, 8);
      labelMinDuration.Name = "labelMinDuration";
      labelMinDuration.Size = new Size(151, 13);
      labelMinDuration.TabIndex = 2;
      labelMinDuration.Text = "Минимальная длительность";
      labelMinDuration.TextAlign = ContentAlignment.MiddleLeft;
      labelMinDuration.Click += labelMinDuration_Click;
      //
      // labelMaxDuration
      //
      labelMaxDuration.Anchor = AnchorStyles.Left;
      labelMaxDuration.AutoSize = true;
      labelMaxDuration.Location = new Point(33, 38);
      labelMaxDuration.Name = "labelMaxDuration";
      labelMaxDuration.Size = new Size(157, 13);
      labelMaxDuration.TabIndex = 3;
      labelMaxDuration.Text = "Максимальная длительность";
      labelMaxDuration.TextAlign = ContentAlignment.MiddleLeft;
      labelMaxDuration.Click += labelMaxDuration_Click;
      //
      // mTextBoxMinDuration
      //
      mTextBoxMinDuration.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      mTextBoxMinDuration.Enabled = false;
      mTextBoxMinDuration.Location = new Point(202, 5);
      mTextBoxMinDuration.Mask = "99:99:99";
      mTextBoxMinDuration.Name = "mTextBoxMinDuration";
      mTextBoxMinDuration.Size = new Size(112, 20);
      mTextBoxMinDuration.TabIndex = 4;
      mTextBoxMinDuration.Text = DefaultMinDuration;
      mTextBoxMinDuration.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
      mTextBoxMinDuration.TextChanged += mTextBox_TextChanged;
      //
      // mTextBoxMaxDuration
      //
      mTextBoxMaxDuration.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      mTextBoxMaxDuration.Enabled = false;
      mTextBoxMaxDuration.Location = new Point(202, 35);
      mTextBoxMaxDuration.Mask = "99:99:99";
      mTextBoxMaxDuration.Name = "mTextBoxMaxDuration";
      mTextBoxMaxDuration.Size = new Size(112, 20);
      mTextBoxMaxDuration.TabIndex = 5;
      mTextBoxMaxDuration.Text = DefaultMaxDuration;
      mTextBoxMaxDuration.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
      mTextBoxMaxDuration.TextChanged += mTextBox_TextChanged;
      //
      // labelMaxDurationDimension
      //
      labelMaxDurationDimension.Anchor = AnchorStyles.Left;
      labelMaxDurationDimension.AutoSize = true;
      labelMaxDurationDimension.Location = new Point(320, 38);
      labelMaxDurationDimension.Name = "labelMaxDurationDimension";
      labelMaxDurationDimension.Size = new Size(51, 13);
      labelMaxDurationDimension.TabIndex = 7;
      labelMaxDurationDimension.Text = "чч:мм:сс";
      labelMaxDurationDimension.TextAlign = ContentAlignment.MiddleLeft;
      //
      // groupBoxMileage
      //
      groupBoxMileage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      groupBoxMileage.Controls.Add(tableLayoutPanelMileage);
      groupBoxMileage.Location = new Point(3, 131);
      groupBoxMileage.Name = "groupBoxMileage";
      groupBoxMileage.Size = new Size(468, 86);
      groupBoxMileage.TabIndex = 1;
      groupBoxMileage.TabStop = false;
      groupBoxMileage.Text = "Пробег";
      //
      // tableLayoutPanelMileage
      //
      tableLayoutPanelMileage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tableLayoutPanelMileage.ColumnCount = 4;
      tableLayoutPanelMileage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
      tableLayoutPanelMileage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
      tableLayoutPanelMileage.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
      tableLayoutPanelMileage.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanelMileage.Controls.Add(tBoxMaxMileage, 2, 1);
      tableLayoutPanelMileage.Controls.Add(labelMinMileageMetrics, 3, 0);
      tableLayoutPanelMileage.Controls.Add(checkBoxMinMileage, 0, 0);
      tableLayoutPanelMileage.Controls.Add(checkBoxMaxMileage, 0, 1);
      tableLayoutPanelMileage.Controls.Add(labelMinMileage, 1, 0);
      tableLayoutPanelMileage.Controls.Add(labelMaxMileage, 1, 1);
      tableLayoutPanelMileage.Controls.Add(labelMaxMileageMetrics, 3, 1);
      tableLayoutPanelMileage.Controls.Add(tBoxMinMileage, 2, 0);
      tableLayoutPanelMileage.Location = new Point(6, 13);
      tableLayoutPanelMileage.Name = "tableLayoutPanelMileage";
      tableLayoutPanelMileage.RowCount = 3;
      tableLayoutPanelMileage.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelMileage.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelMileage.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelMileage.Size = new Size(456, 61);
      tableLayoutPanelMileage.TabIndex = 1;
      //
      // tBoxMaxMileage
      //
      tBoxMaxMileage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      tBoxMaxMileage.Enabled = false;
      tBoxMaxMileage.Location = new Point(202, 35);
      tBoxMaxMileage.Name = "tBoxMaxMileage";
      tBoxMaxMileage.Size = new Size(112, 20);
      tBoxMaxMileage.TabIndex = 12;
      tBoxMaxMileage.Text = DefaultMaxMileage;
      tBoxMaxMileage.TextChanged += textBox_TextChanged;
      //
      // labelMinMileageMetrics
      //
      labelMinMileageMetrics.Anchor = AnchorStyles.Left;
      labelMinMileageMetrics.AutoSize = true;
      labelMinMileageMetrics.Location = new Point(320, 8);
      labelMinMileageMetrics.Name = "labelMinMileageMetrics";
      labelMinMileageMetrics.Size = new Size(21, 13);
      labelMinMileageMetrics.TabIndex = 6;
      labelMinMileageMetrics.Text = "км";
      labelMinMileageMetrics.TextAlign = ContentAlignment.MiddleLeft;
      //
      // checkBoxMinMileage
      //
      checkBoxMinMileage.Anchor = AnchorStyles.Left;
      checkBoxMinMileage.AutoSize = true;
      checkBoxMinMileage.Location = new Point(3, 8);
      checkBoxMinMileage.Name = "checkBoxMinMileage";
      checkBoxMinMileage.Size = new Size(15, 14);
      checkBoxMinMileage.TabIndex = 0;
      checkBoxMinMileage.UseVisualStyleBackColor = true;
      checkBoxMinMileage.CheckedChanged += checkBoxMinMileage_CheckedChanged;
      //
      // checkBoxMaxMileage
      //
      checkBoxMaxMileage.Anchor = AnchorStyles.Left;
      checkBoxMaxMileage.AutoSize = true;
      checkBoxMaxMileage.Location = new Point(3, 38);
      checkBoxMaxMileage.Name = "checkBoxMaxMileage";
      checkBoxMaxMileage.Size = new Size(15, 14);
      checkBoxMaxMileage.TabIndex = 1;
      checkBoxMaxMileage.UseVisualStyleBackColor = true;
      checkBoxMaxMileage.CheckedChanged += checkBoxMaxMileage_CheckedChanged;
      //
      // labelMinMileage
      //
      labelMinMileage.Anchor = AnchorStyles.Left;
      labelMinMileage.AutoSize = true;
      labelMinMileage.Location = new Point(33, 8);
      labelMinMileage.Name = "labelMinMileage";
      labelMinMileage.Size = new Size(118, 13);
      labelMinMileage.TabIndex = 2;
      labelMinMileage.Text = "Минимальный пробег";
      labelMinMileage.TextAlign = ContentAlignment.MiddleLeft;
      labelMinMileage.Click += labelMinMileage_Click;
      //
      // labelMaxMileage
      //
      labelMaxMileage.Anchor = AnchorStyles.Left;
      labelMaxMileage.AutoSize = true;
      labelMaxMileage.Location = new Point(33, 38);
      labelMaxMileage.Name = "labelMaxMileage";
      labelMaxMileage.Size = new Size(124, 13);
      labelMaxMileage.TabIndex = 3;
      labelMaxMileage.Text = "Максимальный пробег";
      labelMaxMileage.TextAlign = ContentAlignment.MiddleLeft;
      labelMaxMileage.Click += labelMaxMileage_Click;
      //
      // labelMaxMileageMetrics
      //
      labelMaxMileageMetrics.Anchor = AnchorStyles.Left;
      labelMaxMileageMetrics.AutoSize = true;
      labelMaxMileageMetrics.Location = new Point(320, 38);
      labelMaxMileageMetrics.Name = "labelMaxMileageMetrics";
      labelMaxMileageMetrics.Size = new Size(21, 13);
      labelMaxMileageMetrics.TabIndex = 7;
      labelMaxMileageMetrics.Text = "км";
      labelMaxMileageMetrics.TextAlign = ContentAlignment.MiddleLeft;
      //
      // tBoxMinMileage
      //
      tBoxMinMileage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      tBoxMinMileage.Enabled = false;
      tBoxMinMileage.Location = new Point(202, 5);
      tBoxMinMileage.Name = "tBoxMinMileage";
      tBoxMinMileage.Size = new Size(112, 20);
      tBoxMinMileage.TabIndex = 10;
      tBoxMinMileage.Text = DefaultMinMileage;
      tBoxMinMileage.TextChanged += textBox_TextChanged;
      //
      // tableLayoutPanelRoot
      //
      tableLayoutPanelRoot.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tableLayoutPanelRoot.ColumnCount = 1;
      tableLayoutPanelRoot.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanelRoot.Controls.Add(groupBoxDuration, 0, 1);
      tableLayoutPanelRoot.Controls.Add(groupBoxMileage, 0, 2);
      tableLayoutPanelRoot.Controls.Add(tableLayoutPanelNameMask, 0, 0);
      tableLayoutPanelRoot.Location = new Point(3, 3);
      tableLayoutPanelRoot.Name = "tableLayoutPanelRoot";
      tableLayoutPanelRoot.RowCount = 4;
      tableLayoutPanelRoot.RowStyles.Add(new RowStyle());
      tableLayoutPanelRoot.RowStyles.Add(new RowStyle());
      tableLayoutPanelRoot.RowStyles.Add(new RowStyle());
      tableLayoutPanelRoot.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
      tableLayoutPanelRoot.Size = new Size(474, 344);
      tableLayoutPanelRoot.TabIndex = 2;
      //
      // tableLayoutPanelNameMask
      //
      tableLayoutPanelNameMask.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tableLayoutPanelNameMask.ColumnCount = 3;
      tableLayoutPanelNameMask.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
      tableLayoutPanelNameMask.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
      tableLayoutPanelNameMask.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanelNameMask.Controls.Add(labelNameMask, 1, 0);
      tableLayoutPanelNameMask.Controls.Add(tBoxNameMask, 2, 0);
      tableLayoutPanelNameMask.Location = new Point(9, 3);
      tableLayoutPanelNameMask.Margin = new Padding(9, 3, 9, 3);
      tableLayoutPanelNameMask.Name = "tableLayoutPanelNameMask";
      tableLayoutPanelNameMask.RowCount = 2;
      tableLayoutPanelNameMask.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelNameMask.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      tableLayoutPanelNameMask.Size = new Size(456, 30);
      tableLayoutPanelNameMask.TabIndex = 2;
      tableLayoutPanelNameMask.Visible = false;
      //
      // labelNameMask
      //
      labelNameMask.Anchor = AnchorStyles.Left;
      labelNameMask.AutoSize = true;
      labelNameMask.Location = new Point(33, 8);
      labelNameMask.Name = "labelNameMask";
      labelNameMask.Size = new Size(83, 13);
      labelNameMask.TabIndex = 3;
      labelNameMask.Text = "Маска датчика";
      labelNameMask.TextAlign = ContentAlignment.MiddleLeft;
      //
      // tBoxNameMask
      //
      tBoxNameMask.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      tBoxNameMask.Location = new Point(203, 5);
      tBoxNameMask.Name = "tBoxNameMask";
      tBoxNameMask.Size = new Size(250, 20);
      tBoxNameMask.TabIndex = 4;
      tBoxNameMask.Text = "*";
      //
      // WizardPageFilter
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tableLayoutPanelRoot);
      Name = "WizardPageFilter";
      Size = new Size(480, 350);
      groupBoxDuration.ResumeLayout(false);
      tableLayoutPanelDuration.ResumeLayout(false);
      tableLayoutPanelDuration.PerformLayout();
      groupBoxMileage.ResumeLayout(false);
      tableLayoutPanelMileage.ResumeLayout(false);
      tableLayoutPanelMileage.PerformLayout();
      tableLayoutPanelRoot.ResumeLayout(false);
      tableLayoutPanelNameMask.ResumeLayout(false);
      tableLayoutPanelNameMask.PerformLayout();
      ResumeLayout(false);
    }

    #endregion
  }
}
