/*
 * A wizard page that edits one numeric limit with a unit label and an optional geofence list. The
 * connection-loss, idle and navigation-loss triggers use it. The limit is kept only as text in
 * tbLimit and is parsed again on each read of Limit. Zone IDs, the inside/outside choice and the
 * relation settings go straight to the embedded geofence control. The zones checkbox decides
 * whether that control is shown and whether an empty list is allowed. Next is rechecked after
 * every limit edit and every geofence property change.
 */
using System;
using System.Globalization;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.UI
{
    public partial class WizardPageStateParameters : WizardPageControlBase
    {
        /// <summary>
        /// Fixed "." decimal and space group separators make formatting and parsing independent of
        /// the current culture. Both the getter and the setter of Limit use them, so a written
        /// value reads back the same.
        /// </summary>
        private readonly NumberFormatInfo _numberFormat = new NumberFormatInfo()
        {
            NumberDecimalSeparator = ".",
            NumberGroupSeparator = " "
        };
        private readonly NumberStyles _numberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                     NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

        /// <summary>
        /// Имя параметра
        /// </summary>
        public string LimitText
        {
            get { return labelLimit.Text; }
            set { labelLimit.Text = value; }
        }

        /// <summary>
        /// Значение параметра
        /// </summary>
        public double? Limit
        {
            get
            {
                double value;
                // A comma is first turned into a dot, so "2,5" parses as 2.5. Empty or non-numeric
                // text gives null.
                if (double.TryParse(tbLimit.Text.Replace(",", "."), _numberStyle, _numberFormat, out value))
                    return value;

                return null;
            }
            set
            {
                // N1 keeps one decimal place and groups thousands with spaces, so 1500 becomes "1
                // 500.0". AllowThousands lets the getter parse that text back. Null empties the
                // box.
                tbLimit.Text = value.HasValue ? value.Value.ToString("N1", _numberFormat) : null;
            }
        }

        /// <summary>
        /// Минимальное значение параметра
        /// </summary>
        public int MinLimit { get; set; }

        /// <summary>
        /// Максимальное значение параметра
        /// </summary>
        public int? MaxLimit { get; set; }

        /// <summary>
        /// Размерность параметра
        /// </summary>
        public string LimitDimensionText
        {
            get { return labelDimension.Text; }
            set { labelDimension.Text = value; }
        }

        /// <summary>
        /// Срабаытывание внутри/вне геозоны
        /// </summary>
        public bool InsideZone
        {
            get { return controlZones.InsideGeofence; }
            set { controlZones.InsideGeofence = value; }
        }

        /// <summary>
        /// Идентификаторы геозон на странице
        /// </summary>
        public System.Collections.Generic.HashSet<long> ZoneIds { get { return controlZones.GeofenceIDs; } }

        /// <summary>
        /// Определяет включены ли настройки связи и срабатывания внутри/вне геозоны
        /// </summary>
        public bool RelationsEnable
        {
            get { return controlZones.RelationsEnable; }
            set { controlZones.RelationsEnable = value; }
        }

        /// <summary>
        /// Backs AllowEmptyList. The checkbox state is derived from this value, not stored
        /// separately.
        /// </summary>
        private bool _allowEmptyList;
        /// <summary>
        /// Определяет, разрешен ли пустой список геозон.
        /// </summary>
        public bool AllowEmptyList
        {
            get { return _allowEmptyList; }
            set
            {
                _allowEmptyList = value;
                // When Checked actually changes, checkBoxUseZones_CheckedChanged runs. False then
                // clears and hides the zones, and true shows them and requires at least one zone.
                checkBoxUseZones.Checked = !_allowEmptyList;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public WizardPageStateParameters(IWizardPageAggregateService aggregateService)
            : base(aggregateService)
        {
            InitializeComponent();

            // This runs alongside the designer-wired tbLimit_TextChanged. This handler only turns
            // the text red while IsCorrectLimit fails, and the other one updates Next.
            tbLimit.TextChanged += (sender, args) =>
            {
                var control = (System.Windows.Forms.TextBox)sender;

                control.ForeColor = IsCorrectLimit()
                                        ? System.Drawing.Color.Black
                                        : System.Drawing.Color.Red;
            };

            // This page never finishes the wizard and shows no help button.
            FinishButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;

            // The initial box is empty and parses to null, so Next starts disabled.
            UpdateNextButtonState();
        }
        
        private void checkBoxUseZones_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking makes the geofence control refuse an empty list.
            if (checkBoxUseZones.Checked)
            {
                controlZones.Visible = true;
                controlZones.AllowEmptyList = false;
            }
            else
            {
                // Unticking removes the selected zones as well as hiding them, so options saved
                // afterwards receive an empty zone list.
                controlZones.Clear();
                controlZones.Visible = false;
                controlZones.AllowEmptyList = true;
            }
        }

        private void controlZones_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateNextButtonState();
        }

        private void tbLimit_TextChanged(object sender, EventArgs e)
        {
            UpdateNextButtonState();
        }

        /// <summary>
        /// A comparison with a null double? is false, so unparseable text fails. MinLimit defaults
        /// to 0 and a null MaxLimit means no upper bound. For example, 0 and 90 pass, and -1 fails.
        /// </summary>
        private bool IsCorrectLimit()
        {
            var value = Limit;

            return value >= MinLimit && (MaxLimit == null || value <= MaxLimit);
        }

        private void UpdateNextButtonState()
        {
            // Next requires both the geofence control's own Next state and a valid limit. Either
            // one failing disables it.
            NextButtonEnabled = controlZones.NextButtonEnabled == Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True && IsCorrectLimit() ?
                Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True :
                Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
        }
    }
}
