// Stand-in for the DotNetBar library (not served by any registry): IntegerInput and DoubleInput editors on a plain TextBox.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Stimulsoft.Controls.Win.Editors
{
    /// <summary>Number text box: ValueObject is null while empty (or not a valid number), else the boxed value.
    /// ValueObjectChanged / ValueChanged let data binding (OnPropertyChanged) follow typing.</summary>
    public abstract class NumericInputBase : TextBox
    {
        object _value;
        bool _syncing;

        public event EventHandler ValueObjectChanged, ValueChanged;

        protected NumericInputBase() { Stimulsoft.Controls.Win.DotNetBar.BindingFollow.Attach(this, true); }

        [Bindable(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ValueObject
        {
            get => _value;
            set
            {
                var v = value == null || value is DBNull ? null : Normalize(value);
                Store(v);
                if (!Equals(ParseText(), v)) ShowValue(); // text that already reads as the value (e.g. "2." while typing) stays
            }
        }

        object ParseText() => string.IsNullOrWhiteSpace(Text) ? null : Parse(Text.Trim());

        void ShowValue()
        {
            _syncing = true;
            Text = _value == null ? "" : Format(_value);
            _syncing = false;
        }

        protected abstract object Normalize(object value);
        protected abstract object Parse(string text);
        protected abstract string Format(object value);
        protected virtual bool AllowsChar(char c) => char.IsDigit(c) || c == '-';

        void Store(object v)
        {
            if (Equals(v, _value)) return;
            _value = v;
            ValueObjectChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!_syncing) Store(ParseText());
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !AllowsChar(e.KeyChar)) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            ShowValue(); // drops text that is not a valid number
        }
    }

    public class IntegerInput : NumericInputBase
    {
        int _max = int.MaxValue;

        [Bindable(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Value { get => ValueObject is int i ? i : 0; set => ValueObject = value; }
        /// <summary>
        /// This stub bounds IntegerInput only from above, while DotNetBar's IntegerInput also has a
        /// MinValue property.
        /// </summary>
        public int MaxValue { get => _max; set { _max = value; if (ValueObject is int i && i > value) ValueObject = value; } }

        protected override object Normalize(object value) => Math.Min(Convert.ToInt32(value, CultureInfo.CurrentCulture), _max);
        protected override object Parse(string text) => int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var i) && i <= _max ? (object)i : null;
        protected override string Format(object value) => ((int)value).ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// This stub's DoubleInput has no MinValue or MaxValue, while DotNetBar's DoubleInput has both.
    /// </summary>
    public class DoubleInput : NumericInputBase
    {
        static string Separator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        [Bindable(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Value { get => ValueObject is double d ? d : 0; set => ValueObject = value; }

        protected override object Normalize(object value) => Convert.ToDouble(value, CultureInfo.CurrentCulture);
        protected override object Parse(string text) => double.TryParse(text.Replace(".", Separator).Replace(",", Separator), NumberStyles.Float, CultureInfo.CurrentCulture, out var d) ? (object)d : null;
        protected override string Format(object value) => ((double)value).ToString(CultureInfo.CurrentCulture);
        protected override bool AllowsChar(char c) => base.AllowsChar(c) || c == '.' || c == ',';
    }
}
