/*
 * Edits a fuel policy in a modal dialog: the constructor wires change handlers, fills the controls
 * either from a supplied FuelPolicyEditValues or with defaults, then runs one validation pass.
 * Every edit to the name, limits, day boxes or hour ruler re-runs ValidateForm, which recolours
 * bad text fields and enables OK only when everything passes. Clicking OK validates again, builds
 * Result from the controls and closes with DialogResult.OK. The shared _suppressEvents flag stops
 * handlers and validation while the code itself is filling controls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.UI.Models;
using Dalrilin.UI.Controls;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Диалог создания/редактирования политики заправки: название, лимиты (литры),
    /// маска дней недели и часов (UTC).
    /// </summary>
    public partial class FuelPolicyEditForm : Form
    {
        /// <summary>
        /// Inclusive bounds on name length and litre limits, used by ValidateForm and
        /// ValidateOptionalInt.
        /// </summary>
        private const int    MinNameLength    = 2;
        private const int    MinLiters        = 1;
        private const int    MaxPerTxLiters   = 5000;
        private const int    MaxPeriodLiters  = 2000000;

        /// <summary>
        /// Formats limits with a space as the thousands separator, so 2000000 is shown as "2 000
        /// 000".
        /// </summary>
        private static readonly NumberFormatInfo NumberFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = ".",
            NumberGroupSeparator   = " ",
        };

        private static readonly Color ValidTextColor   = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;

        /// <summary>
        /// Day boxes in Monday-to-Sunday order, filled by InitDays and used by the Ctrl-click bulk
        /// toggle.
        /// </summary>
        private CheckBox[] _dayCheckBoxes;
        /// <summary>
        /// While true, Day_CheckedChanged does nothing and ValidateForm returns true at once, so
        /// filling many controls does not validate after each one.
        /// </summary>
        private bool       _suppressEvents;

        /// <summary>Проверка уникальности названия политики.</summary>
        public Func<string, bool> IsPolicyNameUnique { get; set; } = _ => true;

        /// <summary>Результат диалога.</summary>
        public FuelPolicyEditValues Result { get; private set; }

        /// <summary>Окно создания новой политики.</summary>
        public FuelPolicyEditForm() : this(null)
        {
        }
        /// <summary>Окно редактирования существующей политики.</summary>
        public FuelPolicyEditForm(FuelPolicyEditValues initial) : base()
        {
            // The Init methods subscribe to controls that InitializeComponent creates, so it must
            // run first.
            InitializeComponent();
            InitName();
            InitLimits();
            InitDays();
            InitHours();

            if (initial != null)
            {
                Text = string.IsNullOrWhiteSpace(initial.Name)
                    ? "Редактирование политики"
                    : "Политика — " + initial.Name;
                ApplyValuesToUi(initial);
            }
            else
            {
                Text = "Новая политика";
                ApplyDefaultsToUi();
            }
            // Loading ran with validation suppressed, so this pass sets field colours and enables
            // OK, which starts disabled.
            ValidateForm();
        }

        private void InitName()
        {
            nameTextBox.TextChanged += (sender, e) => ValidateForm();
            // SelectAll is posted with BeginInvoke so it runs after the Enter event has finished.
            nameTextBox.Enter       += (sender, e) => BeginInvoke(new Action(() => ((TextBox)sender).SelectAll()));
        }

        private void InitLimits()
        {
            maxPerTxTextBox.TextChanged  += (sender, e) => ValidateForm();
            weekLimitTextBox.TextChanged += (sender, e) => ValidateForm();
            monthLimitTextBox.TextChanged += (sender, e) => ValidateForm();

            maxPerTxTextBox.Enter  += (sender, e) => BeginInvoke(new Action(() => ((TextBox)sender).SelectAll()));
            weekLimitTextBox.Enter += (sender, e) => BeginInvoke(new Action(() => ((TextBox)sender).SelectAll()));
            monthLimitTextBox.Enter += (sender, e) => BeginInvoke(new Action(() => ((TextBox)sender).SelectAll()));
        }

        private void InitDays()
        {
            _dayCheckBoxes = new[] { monCheckBox, tueCheckBox, wedCheckBox, thuCheckBox, friCheckBox, satCheckBox, sunCheckBox };
            foreach (var checkBox in _dayCheckBoxes)
                checkBox.CheckedChanged += Day_CheckedChanged;
        }

        private void InitHours()
        {
            hoursRuler.ValueChanged += (sender, e) => ValidateForm();
        }

        /// <summary>Обычный клик — один день. Клик с нажатым Ctrl — «выделить все / снять все».</summary>
        private void Day_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressEvents)
                return;

            // With Ctrl held, the clicked box's new state is copied to all seven, e.g.
            // Ctrl-checking Tuesday when only Monday is checked checks every day.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                var check = ((CheckBox)sender).Checked;
                try
                {
                    // Suppression stops each Checked change from re-entering this handler;
                    // validation then runs once below.
                    _suppressEvents = true;
                    foreach (var checkBox in _dayCheckBoxes)
                        checkBox.Checked = check;
                }
                finally
                {
                    _suppressEvents = false;
                }
            }

            ValidateForm();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Runs the checks again before building Result.
            if (!ValidateForm())
                return;

            Result = ReadValuesFromUi();
            // Setting DialogResult closes a form shown modally.
            DialogResult = DialogResult.OK;
        }

        // ===== значения ↔ интерфейс =====

        private void ApplyDefaultsToUi()
        {
            try
            {
                _suppressEvents = true;
                nameTextBox.Text = "";
                SetNullableInt(maxPerTxTextBox, null);
                SetNullableInt(weekLimitTextBox, null);
                SetNullableInt(monthLimitTextBox, null);
                monCheckBox.Checked = tueCheckBox.Checked = wedCheckBox.Checked = thuCheckBox.Checked
                                     = friCheckBox.Checked = satCheckBox.Checked = sunCheckBox.Checked = true;
                // Sets the hour ruler mask to 24 ones.
                hoursRuler.HoursMask = unchecked((int)0x00FFFFFF); // все сутки
            }
            finally
            {
                _suppressEvents = false;
            }
        }

        private void ApplyValuesToUi(FuelPolicyEditValues policyValues)
        {
            try
            {
                _suppressEvents = true;
                nameTextBox.Text = policyValues.Name ?? "";
                // MaxLitersPerTx is converted to int? so SetNullableInt can format it the same way
                // as the weekly and monthly limits.
                SetNullableInt(maxPerTxTextBox, policyValues.MaxLitersPerTx.HasValue ? (int?)policyValues.MaxLitersPerTx.Value : null);
                SetNullableInt(weekLimitTextBox, policyValues.WeekLiters);
                SetNullableInt(monthLimitTextBox, policyValues.MonthLiters);
                ApplyAllowedDaysToUi(policyValues.AllowDays);
                hoursRuler.HoursMask = (int)policyValues.AllowHours;
            }
            finally
            {
                _suppressEvents = false;
            }
        }

        private void ApplyAllowedDaysToUi(AllowedDays days)
        {
            monCheckBox.Checked = (days & AllowedDays.Monday) != 0;
            tueCheckBox.Checked = (days & AllowedDays.Tuesday) != 0;
            wedCheckBox.Checked = (days & AllowedDays.Wednesday) != 0;
            thuCheckBox.Checked = (days & AllowedDays.Thursday) != 0;
            friCheckBox.Checked = (days & AllowedDays.Friday) != 0;
            satCheckBox.Checked = (days & AllowedDays.Saturday) != 0;
            sunCheckBox.Checked = (days & AllowedDays.Sunday) != 0;
        }

        private AllowedDays ReadAllowedDaysFromUi()
        {
            var res = AllowedDays.None;
            if (monCheckBox.Checked) res |= AllowedDays.Monday;
            if (tueCheckBox.Checked) res |= AllowedDays.Tuesday;
            if (wedCheckBox.Checked) res |= AllowedDays.Wednesday;
            if (thuCheckBox.Checked) res |= AllowedDays.Thursday;
            if (friCheckBox.Checked) res |= AllowedDays.Friday;
            if (satCheckBox.Checked) res |= AllowedDays.Saturday;
            if (sunCheckBox.Checked) res |= AllowedDays.Sunday;
            return res;
        }

        private FuelPolicyEditValues ReadValuesFromUi()
        {
            // The name is trimmed the same way ValidateForm trims it, so the length and uniqueness
            // checks apply to the stored value.
            var name = (nameTextBox.Text ?? "").Trim();

            // The short? cast on the per-transaction limit holds because validation caps it at
            // MaxPerTxLiters, 5000, which fits in a short.
            var perTx = new FuelPolicyEditValues
            {
                Name = name,
                MaxLitersPerTx = (short?)ReadNullableInt(maxPerTxTextBox),
                WeekLiters     = ReadNullableInt(weekLimitTextBox),
                MonthLiters    = ReadNullableInt(monthLimitTextBox),
                AllowDays      = ReadAllowedDaysFromUi(),
                AllowHours     = (AllowedHours)hoursRuler.HoursMask,
            };
            return perTx;
        }

        // ===== валидация =====

        /// <summary>
        /// Перекрашивает поля в красный и возвращает false, когда что-то не так; OK активна только
        /// при корректной форме. Обязательны название (уникальное) и хотя бы один разрешённый день и час;
        /// пустые лимиты — без ограничения.
        /// </summary>
        private bool ValidateForm()
        {
            if (_suppressEvents)
                return true;

            var allOk = true;

            var name   = (nameTextBox.Text ?? "").Trim();
            // IsPolicyNameUnique is called on every edit; its default accepts any name.
            var nameOk = name.Length >= MinNameLength && IsPolicyNameUnique(name);
            nameTextBox.ForeColor = nameOk ? ValidTextColor : InvalidTextColor;
            allOk &= nameOk;

            // The non-short-circuit &= means every field is still checked and recoloured after an
            // earlier one fails.
            allOk &= ValidateOptionalInt(maxPerTxTextBox, MinLiters, MaxPerTxLiters);
            allOk &= ValidateOptionalInt(weekLimitTextBox, MinLiters, MaxPeriodLiters);
            allOk &= ValidateOptionalInt(monthLimitTextBox, MinLiters, MaxPeriodLiters);

            // An empty day set or hour mask does not change any colour; it only keeps OK disabled.
            var daysOk = (short)ReadAllowedDaysFromUi() != 0;
            allOk &= daysOk;
            var hoursOk = hoursRuler.HoursMask != 0;
            allOk &= hoursOk;

            okButton.Enabled = allOk;
            return allOk;
        }

        /// <summary>Поле необязательно: пустая строка — null (OK без подсветки); иначе — целое в [min, max] или красный цвет.</summary>
        private bool ValidateOptionalInt(TextBox tb, int minInclusive, int maxInclusive)
        {
            var text = (tb.Text ?? "").Trim();
            // Empty or whitespace-only input means no limit and counts as valid.
            if (string.IsNullOrEmpty(text))
            {
                tb.ForeColor = ValidTextColor;
                return true;
            }

            if (!StringExtension.TryParseInt(text, out var value))
            {
                tb.ForeColor = InvalidTextColor;
                return false;
            }

            // For the per-transaction field "0" fails the lower bound of 1 and "5001" fails the
            // upper bound of 5000; both turn red.
            var ok = value >= minInclusive && value <= maxInclusive;
            tb.ForeColor = ok ? ValidTextColor : InvalidTextColor;
            return ok;
        }

        private void SetNullableInt(TextBox tb, int? value)
        {
            // Writes the grouped form, e.g. 12000 becomes "12 000"; null clears the box.
            tb.Text = value.HasValue ? value.Value.ToString("N0", NumberFormat) : "";
            // Text set here under suppression is never validated, so the colour is reset
            // explicitly.
            tb.ForeColor = ValidTextColor;
        }

        private int? ReadNullableInt(TextBox tb)
        {
            var text = (tb.Text ?? "").Trim();
            if (string.IsNullOrEmpty(text))
                return null;
            // Returns null both for empty text and for text that does not parse.
            return StringExtension.TryParseInt(text, out var value) ? (int?)value : null;
        }
    }
}
