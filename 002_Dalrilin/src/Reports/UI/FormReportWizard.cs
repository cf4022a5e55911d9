/*
 * Hosts a report wizard whose first page picks a report type; leaving that page creates the report
 * by reflection and appends the report's own parameter pages. Finish copies the page values into a
 * fresh report instance, exposes its parameters through ReportParameters and returns
 * DialogResult.OK. A preset report type or a non-empty item list makes the Load handler call
 * NavigateNext once for each.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.UI
{
    public class FormReportWizard : Form
    {
        #region Properties

        /// <summary>
        /// Null until the Finish handler runs; callers read it after the dialog returns OK.
        /// </summary>
        public ParametersBase ReportParameters { get; private set; }

        #endregion

        #region Fields

        private readonly IWizardPageAggregateService _aggregateService;

        private readonly Pages.WizardPageReport _pageControlReport;

        private readonly Type _reportType;
        private readonly IList<long> _itemIds;
        private readonly ItemType _itemType;

        /// <summary>
        /// Stays null until the parameter pages are built, either on the first Next from page 0 or
        /// in Finish.
        /// </summary>
        private WizardPageControlBase[] _parametersPageControls;

        #endregion

        #region Constructors

        public FormReportWizard(IWizardPageAggregateService aggregateService)
        {
            _aggregateService = aggregateService;
            _pageControlReport = new Pages.WizardPageReport(_aggregateService);

            InitializeComponent();
        }

        public FormReportWizard(IWizardPageAggregateService aggregateService, Type reportType, IList<long> itemIds, ItemType itemType = ItemType.Equipment)
            : this(aggregateService)
        {
            _itemIds = itemIds;
            _reportType = reportType;
            _itemType = itemType;
        }

        #endregion

        #region Event handlers

        private void FormReportWizard_Load(object sender, EventArgs e)
        {
            AddPage(_pageControlReport);

            // A preset type is assigned before navigating, so the report page already holds it; a
            // null item list counts as empty and skips the second step.
            if (_reportType != null)
            {
                _pageControlReport.ReportType = _reportType;
                reportWizard.NavigateNext();
            }
            if (_itemIds?.Count > 0)
            {
                reportWizard.NavigateNext();
            }
        }

        private void reportWizard_NextButtonClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing EnableReportChange lets this block run once, so parameter pages are
            // appended only the first time the user leaves the report page.
            if (reportWizard.SelectedPageIndex == 0 && _pageControlReport.EnableReportChange)
            {
                _pageControlReport.EnableReportChange = false;

                // ReportType must name a ReportInfo subclass with a parameterless constructor, or
                // CreateInstance or the cast throws.
                ReportInfo report = (ReportInfo)Activator.CreateInstance(_pageControlReport.ReportType);

                _parametersPageControls = report.GetParametersPageControls(_aggregateService, _itemIds, _itemType);

                foreach (WizardPageControlBase pageControlBase in _parametersPageControls)
                {
                    AddPage(pageControlBase);
                }

                Text = $"Параметры - {report.Name}";
            }
        }

        private void reportWizard_FinishButtonClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ReportInfo report = (ReportInfo)Activator.CreateInstance(_pageControlReport.ReportType);
            // When Finish comes before Next ever built the pages, they are created here, unseen by
            // the user, so SetParameters still has controls to read.
            if (_parametersPageControls == null)
            {
                _parametersPageControls = report.GetParametersPageControls(_aggregateService, _itemIds, _itemType);
            }
            report.SetParameters(_parametersPageControls);

            ReportParameters = report.GetParameters();

            // Setting DialogResult closes the form when it was shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Private functions

        private void AddPage(WizardPageControlBase pageControl)
        {
            pageControl.Dock = DockStyle.Fill;
            WizardPageM page = new WizardPageM(pageControl);

            // Suspending layout around the add makes the wizard lay out once per page.
            reportWizard.SuspendLayout();
            reportWizard.WizardPages.Add(page);
            reportWizard.ResumeLayout();
        }

        private void InitializeComponent()
        {
            this.reportWizard = new Stimulsoft.Controls.Win.DotNetBar.Wizard();
            this.SuspendLayout();
            // 
            // reportWizard
            // 
            this.reportWizard.BackButtonText = "< Назад";
            this.reportWizard.BackColor = System.Drawing.SystemColors.Control;
            this.reportWizard.CancelButtonText = "Отмена";
            this.reportWizard.Cursor = System.Windows.Forms.Cursors.Default;
            this.reportWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportWizard.FinishButtonAlwaysVisible = true;
            this.reportWizard.FinishButtonTabIndex = 3;
            this.reportWizard.FinishButtonText = "Выполнить";
            this.reportWizard.FooterStyle.BackColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BackColorGradientAngle = 90;
            this.reportWizard.FooterStyle.BorderBottomWidth = 1;
            this.reportWizard.FooterStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BorderLeftWidth = 1;
            this.reportWizard.FooterStyle.BorderRightWidth = 1;
            this.reportWizard.FooterStyle.BorderTop = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
            this.reportWizard.FooterStyle.BorderTopColor = System.Drawing.SystemColors.Control;
            this.reportWizard.FooterStyle.BorderTopWidth = 1;
            this.reportWizard.FooterStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.reportWizard.FooterStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
            this.reportWizard.FooterStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedText;
            this.reportWizard.ForeColor = System.Drawing.SystemColors.ControlText;
            this.reportWizard.FormAcceptButton = Stimulsoft.Controls.Win.DotNetBar.eWizardFormAcceptButton.Finish;
            this.reportWizard.HeaderCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.reportWizard.HeaderDescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.reportWizard.HeaderDescriptionIndent = 16;
            this.reportWizard.HeaderDescriptionVisible = false;
            this.reportWizard.HeaderHeight = 35;
            this.reportWizard.HeaderImageVisible = false;
            this.reportWizard.HeaderStyle.BackColor = System.Drawing.SystemColors.ControlLight;
            this.reportWizard.HeaderStyle.BackColorGradientAngle = 90;
            this.reportWizard.HeaderStyle.BorderBottom = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
            this.reportWizard.HeaderStyle.BorderBottomWidth = 1;
            this.reportWizard.HeaderStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.reportWizard.HeaderStyle.BorderLeftWidth = 1;
            this.reportWizard.HeaderStyle.BorderRightWidth = 1;
            this.reportWizard.HeaderStyle.BorderTopWidth = 1;
            this.reportWizard.HeaderStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
            this.reportWizard.HeaderStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
            this.reportWizard.HeaderStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedText;
            this.reportWizard.HelpButtonText = "Справка";
            this.reportWizard.Location = new System.Drawing.Point(0, 0);
            this.reportWizard.Name = "reportWizard";
            this.reportWizard.NextButtonText = "Далее >";
            this.reportWizard.Size = new System.Drawing.Size(584, 461);
            this.reportWizard.TabIndex = 1;
            this.reportWizard.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.reportWizard_NextButtonClick);
            this.reportWizard.FinishButtonClick += new System.ComponentModel.CancelEventHandler(this.reportWizard_FinishButtonClick);
            // 
            // FormReportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.reportWizard);
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "FormReportWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Создать отчет";
            this.Load += new System.EventHandler(this.FormReportWizard_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private Stimulsoft.Controls.Win.DotNetBar.Wizard reportWizard;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the form's own container is disposed here; the wizard control is released
            // through the Controls collection by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
