/*
 * Lets the user tick start and end zones in two check-box trees, and exposes the ticked ids as two
 * sets plus a flag for leaving out rides back to the starting zone. OnLoad builds each tree and
 * ticks the leaves whose ids are already in its set. After that, each check change rebuilds that
 * set from the ticked leaves and re-evaluates the Next button, which needs both sets to be
 * non-empty.
 */
namespace Dalrilin.Reports.UI.Pages
{
  using Aga.Controls.Tree;
  using Aga.Controls.Tree.NodeControls;
  using Dalrilin.Extensions;
  using Dalrilin.UI.Controls;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using DotNetBar = Stimulsoft.Controls.Win.DotNetBar;

  /// <summary>
  /// Zones a ride starts from and zones it ends in, and whether rides back to their starting zone
  /// are left out.
  /// </summary>
  public class WizardPageRides : WizardPageControlBase
  {
    #region class PageTitle
    public override string PageTitle
    {
      get
      {
        return "Пункты отправления и назначения";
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

    #region class StartingPoints

    [Browsable(false)]
    public HashSet<long> StartingPoints { get; } = new HashSet<long>();
    #endregion

    #region class TerminalPoints

    [Browsable(false)]
    public HashSet<long> TerminalPoints { get; } = new HashSet<long>();
    #endregion

    #region class DisableCircleRides

    public bool DisableCircleRides
    {
      get
      {
        return this.checkBoxDisableCircleRides.Checked;
      }
      set
      {
        this.checkBoxDisableCircleRides.Checked = value;
      }
    }
    #endregion

    #region class constructor

    public WizardPageRides(IWizardPageAggregateService aggregateService) : base(aggregateService)
    {
      this.InitializeComponent();

      this.NextButtonEnabled = DotNetBar.eWizardButtonState.False;
      this.FinishButtonEnabled = DotNetBar.eWizardButtonState.False;
      this.HelpButtonEnabled = DotNetBar.eWizardButtonState.False;
      this.HelpButtonVisible = DotNetBar.eWizardButtonState.False;
    }
    #endregion

    #region class methods

    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);

      // The trees are built here rather than in the constructor, so ids added to the two sets
      // after construction and before load show up as ticks.
      this.LoadTree(this.treeViewStarting, this.nodeCheckBoxStarting, this.StartingPoints);
      this.LoadTree(this.treeViewTerminal, this.nodeCheckBoxTerminal, this.TerminalPoints);
    }

    private void LoadTree(TreeViewAdv treeView, NodeCheckBox nodeCheckBox, HashSet<long> ids)
    {
      treeView.BeginUpdate();
      treeView.Model = this.GetZonesTreeModel();
      treeView.EndUpdate();

      foreach (LeafNode leafNode in treeView.AllNodes.Select(n => n.Tag).OfType<LeafNode>())
      {
        // A leaf is ticked only if its id is in the set. Ids that match no leaf stay in the set
        // until the first check change, when the set is rebuilt and they drop out.
        leafNode.CheckState = ids.Contains(leafNode.Id) ? CheckState.Checked : CheckState.Unchecked;
        leafNode.Parent?.UpdateParents();
      }

      // The handlers are attached only after the initial states are set, so the marking above does
      // not rebuild the sets through them.
      nodeCheckBox.CheckStateChanged += this.CheckStateChanged;
      // The ids follow the boxes after the group boxes have passed their state down.
      nodeCheckBox.CheckStateChanged += (sender, e) =>
      {
        // The set is rebuilt from scratch rather than toggled, so a group click that changes many
        // leaves at once still leaves exactly the ticked leaf ids, with no duplicates.
        ids.Clear();
        foreach (LeafNode leafNode in treeView.AllNodes.Select(n => n.Tag).OfType<LeafNode>().Where(n => n.IsChecked))
          ids.Add(leafNode.Id);
        this.UpdateNextButtonState();
      };
    }

    /// <summary>
    /// For example, starting {5} with an empty terminal set keeps Next disabled, and ticking any
    /// terminal leaf then enables it.
    /// </summary>
    private void UpdateNextButtonState()
    {
      // Both ends of a ride are needed.
      this.NextButtonEnabled = this.StartingPoints.Any() && this.TerminalPoints.Any()
        ? DotNetBar.eWizardButtonState.True
        : DotNetBar.eWizardButtonState.False;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    private TreeViewAdv CreateTree(string name, NodeCheckBox nodeCheckBox)
    {
      var treeView = new TreeViewAdv
      {
        Dock = DockStyle.Fill,
        BackColor = SystemColors.Window,
        BorderStyle = BorderStyle.FixedSingle,
        FullRowSelect = true,
        Name = name
      };
      // The check box is bound to each node's CheckState, the same property LoadTree sets; the
      // caller keeps this check-box instance so LoadTree can subscribe to it.
      nodeCheckBox.DataPropertyName = "CheckState";
      nodeCheckBox.EditEnabled = true;
      nodeCheckBox.LeftMargin = 0;
      treeView.NodeControls.Add(nodeCheckBox);
      treeView.NodeControls.Add(new NodeIcon { DataPropertyName = "Image", LeftMargin = 1 });
      treeView.NodeControls.Add(new NodeTextBox { DataPropertyName = "Text", LeftMargin = 3 });
      return treeView;
    }

    /// <summary>
    /// Two equal columns hold the start and end trees, with fixed rows for the labels and the check
    /// box, and the tree row taking the remaining height.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.labelStarting = new Label();
      this.labelTerminal = new Label();
      this.nodeCheckBoxStarting = new NodeCheckBox();
      this.nodeCheckBoxTerminal = new NodeCheckBox();
      this.treeViewStarting = this.CreateTree("treeViewStarting", this.nodeCheckBoxStarting);
      this.treeViewTerminal = this.CreateTree("treeViewTerminal", this.nodeCheckBoxTerminal);
      this.checkBoxDisableCircleRides = new CheckBox();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      this.tableLayoutPanel1.Dock = DockStyle.Fill;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
      this.tableLayoutPanel1.Controls.Add(this.labelStarting, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelTerminal, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.treeViewStarting, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.treeViewTerminal, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.checkBoxDisableCircleRides, 0, 2);
      this.tableLayoutPanel1.SetColumnSpan(this.checkBoxDisableCircleRides, 2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.labelStarting.Anchor = AnchorStyles.Left;
      this.labelStarting.AutoSize = true;
      this.labelStarting.Name = "labelStarting";
      this.labelStarting.Text = "Пункты отправления";
      this.labelTerminal.Anchor = AnchorStyles.Left;
      this.labelTerminal.AutoSize = true;
      this.labelTerminal.Name = "labelTerminal";
      this.labelTerminal.Text = "Пункты назначения";
      this.checkBoxDisableCircleRides.Anchor = AnchorStyles.Left;
      this.checkBoxDisableCircleRides.AutoSize = true;
      this.checkBoxDisableCircleRides.Name = "checkBoxDisableCircleRides";
      this.checkBoxDisableCircleRides.Text = "Исключить кольцевые поездки";
      this.checkBoxDisableCircleRides.UseVisualStyleBackColor = true;
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.Controls.Add(this.tableLayoutPanel1);
      base.Name = "WizardPageRides";
      base.Size = new Size(480, 350);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    #region object fields

    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private Label labelStarting;
    private Label labelTerminal;
    private TreeViewAdv treeViewStarting;
    private TreeViewAdv treeViewTerminal;
    private NodeCheckBox nodeCheckBoxStarting;
    private NodeCheckBox nodeCheckBoxTerminal;
    private CheckBox checkBoxDisableCircleRides;
    #endregion
  }
}
