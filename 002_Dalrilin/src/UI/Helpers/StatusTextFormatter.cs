/*
 * Builds one-line status text such as "Rows: 5 из 12 (filtered)". The total appears only when it
 * differs from the visible count, and details are appended in parentheses.
 */
namespace Dalrilin.UI.Helpers
{
    public static class StatusTextFormatter
    {
        public static string FormatMetric(string label, int visible, int? total = null, string details = null)
        {
            var result = total.HasValue && visible != total.Value
                ? $"{label}: {visible} из {total.Value}"
                : $"{label}: {visible}";

            if (!string.IsNullOrEmpty(details))
            {
                result += $" ({details})";
            }

            return result;
        }
    }
}
