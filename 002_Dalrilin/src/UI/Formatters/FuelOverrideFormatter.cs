using System;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Временное превышение лимита топливной карты.
    /// </summary>
    public static class FuelOverrideFormatter
    {
        /// <summary>
        /// Short text for a grid cell, for example "+50 л до 31.12 18:00"; no override gives "—".
        /// An expired override no longer counts and is shown as such.
        /// </summary>
        public static string FormatCompact(double? delta, DateTime? expiresAt)
        {
            if (!delta.HasValue) return "—";

            string text = delta.Value.ToString("+0.##;-0.##;0") + " л";
            if (!expiresAt.HasValue) return text;

            return expiresAt.Value > DateTime.Now
                ? $"{text} до {expiresAt.Value:dd.MM HH:mm}"
                : $"{text} (истекло)";
        }
    }
}
