using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dalrilin.Extensions
{
    public static class StringExtension
    {
        private static readonly Regex Blanks = new Regex(@"\s+");

        /// <summary>
        /// Collapses runs of blanks to one space and trims, e.g. " Иванов  Иван " gives "Иванов Иван".
        /// </summary>
        public static string Clean(this string value)
        {
            return value == null ? null : Blanks.Replace(value, " ").Trim();
        }

        /// <summary>
        /// The form two names are compared and filtered in: cleaned, lower case, "ё" as "е".
        /// </summary>
        public static string Comparable(this string value)
        {
            return value?.Clean().ToLowerInvariant().Replace('ё', 'е');
        }

        /// <summary>
        /// True when the query is empty or one of the values contains it; the values are given in their comparable form.
        /// </summary>
        public static bool Filter(this string query, string[] values)
        {
            return string.IsNullOrEmpty(query) || values.Any(value => value != null && value.Contains(query));
        }

        /// <summary>
        /// Filters a grid row by the text of the given columns' properties.
        /// </summary>
        public static bool Filter(this string query, object row, IEnumerable<DataGridViewColumn> columns)
        {
            return query.Filter(columns.Where(column => !string.IsNullOrEmpty(column.DataPropertyName))
                .Select(column => Convert.ToString(row.GetType().GetProperty(column.DataPropertyName)?.GetValue(row), CultureInfo.CurrentCulture).Comparable())
                .ToArray());
        }

        public static bool IsNotEmpty(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Accepts both a comma and a point as the decimal separator.
        /// </summary>
        public static bool TryParseDouble(this string value, out double result)
        {
            return double.TryParse(value?.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Accepts spaces between digit groups, as in "2 000 000".
        /// </summary>
        public static bool TryParseInt(this string value, out int result)
        {
            return int.TryParse(value?.Replace(" ", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Turns a mask with * and ? into a regular expression matching the whole text.
        /// </summary>
        public static string WildcardToRegex(this string mask)
        {
            return "^" + Regex.Escape(mask ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }

        /// <summary>
        /// Drops the characters a file name may not hold.
        /// </summary>
        public static string RemoveInvalidChars(this string value)
        {
            return new string(value.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
        }
    }
}
