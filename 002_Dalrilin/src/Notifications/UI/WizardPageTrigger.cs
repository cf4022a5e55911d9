/*
 * The first page of the notification wizard, which asks for a required name and a trigger type.
 * The constructor finds trigger classes by reflection and adds one radio button for each, tagged
 * with that class's Type. Trigger reads and writes the selection through those tags. Next becomes
 * enabled once a name is entered and a radio is checked. It is rechecked on each name edit and
 * each radio state change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Notifications.Targets;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.UI
{
    public partial class WizardPageTrigger : WizardPageControlBase
    {
        /// <summary>
        /// Наименование уведомления
        /// </summary>
        public string NotificationName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }
        /// <summary>
        /// Триггер
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Type Trigger
        {
            get
            {
                // Returns the Type tag of the first checked radio, or null when none is checked.
                var radio = tableLayoutPanelTrigger.Controls.OfType<RadioButton>()
                    .FirstOrDefault(rb => rb.Checked);
                return (radio != null) ? radio.Tag as Type : null;
            }
            set
            {
                // Checks the radio whose tag equals value and unchecks the rest. A null or unknown
                // type leaves all radios unchecked. Each radio that changes raises CheckedChanged,
                // which refreshes Next.
                foreach (var radio in tableLayoutPanelTrigger.Controls.OfType<RadioButton>())
                {
                    radio.Checked = (radio.Tag as Type) == value;
                }
            }
        }

        /// <summary>
        /// Определяет, возможно ли изменение триггера, по которому формируется уведомление
        /// </summary>
        public bool EnableTriggerChange
        {
            // Disabling the panel disables every radio in it, which fixes the trigger choice while
            // the name stays editable.
            get { return tableLayoutPanelTrigger.Enabled; }
            set { tableLayoutPanelTrigger.Enabled = value; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aggregateService">Комплексный поставщик сервисов</param>
        public WizardPageTrigger(IWizardPageAggregateService aggregateService)
            : base(aggregateService)
        {
            InitializeComponent();

            // Only non-abstract types from the assembly that declares TargetBase are scanned.
            // GetTypes gives no guaranteed order, so the order of the radios follows reflection.
            foreach (Type type in System.Reflection.Assembly.GetAssembly(typeof(TargetBase)).GetTypes().Where(t => !t.IsAbstract))
            {
                // Keeps only types whose base's base is exactly TargetBase, which means two levels
                // below it. Direct subclasses and deeper descendants are skipped.
                if (type.BaseType == null || type.BaseType.BaseType != typeof(TargetBase))
                    continue;

                // The type needs a public parameterless constructor. The instance exists only to
                // supply Name for the label.
                TargetBase target = (TargetBase)Activator.CreateInstance(type);
                RadioButton radioButton = new RadioButton
                {
                    Text = target.Name,
                    Tag = target.GetType(),
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(9)
                };
                radioButton.CheckedChanged += RadioButton_CheckedChanged;
                // With two columns, the buttons fill the table row by row, left to right.
                tableLayoutPanelTrigger.Controls.Add(radioButton);
            }

            // fix weird "auto size" behaviour
            tableLayoutPanelTrigger.RowStyles.Clear();
            // One AutoSize style per row replaces the designer's single fixed 346-pixel row.
            for (int i = 0; i < tableLayoutPanelTrigger.RowCount; i++)
            {
                tableLayoutPanelTrigger.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            tableLayoutPanelTrigger.AutoSize = true;
            // Next stays off until a name and a trigger are set. This page never enables Finish.
            NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;

        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            UpdateNextButtonState();
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNextButtonState();
        }

        private void UpdateNextButtonState()
        {
            // Whitespace counts as an entered name, since only null or empty text is rejected.
            var isTargetNameEntered = !string.IsNullOrEmpty(textBoxName.Text);

            NextButtonEnabled = isTargetNameEntered && Trigger != null
                ? Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True
                : Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
        }
    }
}
