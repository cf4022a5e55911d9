/*
 * Lists each report from the page's repository as a radio button in a two-column table and exposes
 * the chosen report's runtime type through ReportType. The constructor builds the buttons and tags
 * each with its report's type, then replaces the designer's fixed row height with auto-sized rows.
 * Every button's CheckedChanged recomputes the Next button, which starts disabled and becomes Auto
 * once a button is checked. Finish and Help are enabled from the start.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dalrilin.Reports.UI.Pages
{
    public partial class WizardPageReport : Dalrilin.UI.Controls.WizardPageControlBase
    {
        /// <summary>
        /// Title.
        /// </summary>
        public override string PageTitle
        {
            get { return "Список отчетов"; }
        }

        /// <summary>
        /// Page type.
        /// </summary>
        public override bool InteriorPage
        {
            get { return true; }
        }

        /// <summary>
        /// Вид текущего отчета.
        /// </summary>
        [Browsable(false)]
        public Type ReportType
        {
            get
            {
                // Takes the first checked button and returns its tag as a Type, or null when
                // nothing is checked, so callers can detect that no report was chosen.
                RadioButton selectedReportButton = tableLayoutPanelReport.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked);
                return (selectedReportButton != null) ? selectedReportButton.Tag as Type : null;
            }
            set
            {
                foreach (RadioButton rb in tableLayoutPanelReport.Controls.OfType<RadioButton>())
                {
                    // Only buttons whose tag equals the value end up checked; passing null
                    // unchecks every button, because each tag holds a non-null type.
                    rb.Checked = rb.Tag as Type == value;
                }
            }
        }

        /// <summary>
        /// Возможность изменения вида отчета.
        /// </summary>
        [Browsable(false)]
        public bool EnableReportChange
        {
            get { return tableLayoutPanelReport.Enabled; }
            // Disabling the table disables every report button inside it, which locks the current
            // choice.
            set { tableLayoutPanelReport.Enabled = value; }
        }


        /// <summary>
        /// Конструктор страницы выбора отчета.
        /// </summary>
        /// <param name="aggregateService">Агрегированный сервис страницы мастера.</param>
        public WizardPageReport(IWizardPageAggregateService aggregateService) : base(aggregateService)
        {
            InitializeComponent();

            foreach (var report in aggregateService.ReportsRepository.GetReports())
            {
                // Tag keeps the report's runtime type, which the ReportType getter returns and the
                // setter matches against.
                var radioButton = new RadioButton
                {
                    Text = report.Name,
                    Tag = report.GetType(),
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(9)
                };

                radioButton.CheckedChanged += RadioButton_CheckedChanged;
                tableLayoutPanelReport.Controls.Add(radioButton);
            }
            // Replaces the designer's single 347-pixel row style with one auto-size style per row,
            // so the table grows to fit the buttons.
            tableLayoutPanelReport.RowStyles.Clear();
            for (int i = 0; i < tableLayoutPanelReport.RowCount; i++)
            {
                tableLayoutPanelReport.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            tableLayoutPanelReport.AutoSize = true;
            // Next stays off until a report is checked.
            NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
            HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
            HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True;
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNextButtonState();
        }

        private void UpdateNextButtonState()
        {
            // Auto when any report is checked, otherwise False, so the user cannot move on without
            // a selection.
            NextButtonEnabled = ReportType != null ? Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.Auto : Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
        }
    }
}
