using System;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Состояние блокировки топливной карты.
    /// </summary>
    public static class FuelLockFormatter
    {
        /// <summary>
        /// Reads the period as FuelCardRow.IsLocked does: from blockedAt inclusive up to
        /// blockedUntil exclusive, with no end when blockedUntil is null.
        /// </summary>
        public static string ToDisplayText(DateTime? blockedAt, DateTime? blockedUntil)
        {
            DateTime now = DateTime.Now;

            if (!blockedAt.HasValue || (blockedUntil.HasValue && blockedUntil.Value <= now))
                return "Активна";

            if (blockedAt.Value > now)
                return $"Блокировка с {blockedAt.Value:dd.MM.yyyy HH:mm}";

            return blockedUntil.HasValue
                ? $"Заблокирована до {blockedUntil.Value:dd.MM.yyyy HH:mm}"
                : "Заблокирована";
        }
    }
}
