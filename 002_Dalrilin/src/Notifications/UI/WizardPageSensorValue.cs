/*
 * Wizard page that collects a sensor name mask. Its Next button is enabled only while the mask
 * text is non-empty, and this is checked once in the constructor and again on every text change.
 * Finish and Help stay disabled.
 */
using System;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.UI
{
    public partial class WizardPageSensorValue : WizardPageControlBase
    {
        /// <summary>
        /// Маска наименования датчика (* и ?)
        /// </summary>
        public string SensorName
        {
            get { return textBoxSensorName.Text; }
            // Setting the text raises TextChanged when it differs, so the Next button also follows
            // values set from code.
            set { textBoxSensorName.Text = value; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public WizardPageSensorValue(IWizardPageAggregateService aggregateService)
            : base(aggregateService)
        {
            InitializeComponent();

            FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;

            // Sets the starting state, because the box begins empty and no TextChanged has fired
            // yet.
            UpdateNextButtonState();
        }

        private void textBoxSensorName_TextChanged(object sender, EventArgs e)
        {
            UpdateNextButtonState();
        }

        private void UpdateNextButtonState()
        {
            // The handler matches sensor names against the mask, so an empty mask is not accepted.
            NextButtonEnabled = !string.IsNullOrEmpty(textBoxSensorName.Text)
                ? Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True
                : Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
        }
    }
}
