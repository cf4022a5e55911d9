/*
 * Formats a double the same way: decimals are counted from its invariant "0.###" text and capped
 * at three, so 3.14159 shows three decimals and 7.25 shows two.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Dalrilin.Extensions
{
    public static class DoubleExtension
    {
        public static string Format(this double d, NumberFormatInfo numberFormatInfo)
        {
            var r = d.ToString("0.###", CultureInfo.InvariantCulture);
            int separator = r.IndexOf('.');
            var e = separator == -1 ? 0 : r.Length - separator - 1;
            return d.ToString(string.Format("N{0}", Math.Min(e, 3)), numberFormatInfo);
        }
    }
}
