/*
 * Wraps a WizardPageControlBase as a wizard page. The page's interior flag, title, description and
 * button states are bound one way from the wrapped control, the control is added as the page's
 * child, and three page events are forwarded to handlers on it. All wiring happens in the
 * constructor.
 */
using Stimulsoft.Controls.Win.DotNetBar;

namespace Dalrilin.UI.Controls
{
    public class WizardPageM : WizardPage
    {
        public WizardPageControlBase PageControl { get; }

        public WizardPageM(WizardPageControlBase pageControl)
        {
            PageControl = pageControl;

            // Each binding turns formatting off and uses DataSourceUpdateMode.Never, so values
            // flow only from the page control into this page and are never written back. Property
            // names are strings resolved at runtime, so they must exist on both sides.
            DataBindings.Add(
                "InteriorPage",
                pageControl,
                "InteriorPage",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "PageTitle",
                pageControl,
                "PageTitle",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "PageDescription",
                pageControl,
                "PageDescription",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "NextButtonEnabled",
                pageControl,
                "NextButtonEnabled",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "FinishButtonEnabled",
                pageControl,
                "FinishButtonEnabled",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "HelpButtonEnabled",
                pageControl,
                "HelpButtonEnabled",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            DataBindings.Add(
                "HelpButtonVisible",
                pageControl,
                "HelpButtonVisible",
                false,
                System.Windows.Forms.DataSourceUpdateMode.Never);

            // Adding the wrapped control as a child is what makes its content appear inside the
            // page.
            Controls.Add(PageControl);

            // The display and Finish events go to methods on the wrapped control, so the per-page
            // logic for these steps lives there.
            BeforePageDisplayed += PageControl.WizardPageBase_BeforePageDisplayed;
            AfterPageDisplayed += PageControl.WizardPageBase_AfterPageDisplayed;
            FinishButtonClick += PageControl.WizardPageBase_FinishButtonClick;
        }
    }
}
