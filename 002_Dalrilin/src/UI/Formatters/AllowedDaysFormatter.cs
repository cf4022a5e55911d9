using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Дни недели политики лимитов.
    /// </summary>
    public static class AllowedDaysFormatter
    {
        private static readonly AllowedDays[] Days =
        {
            AllowedDays.Monday, AllowedDays.Tuesday, AllowedDays.Wednesday, AllowedDays.Thursday,
            AllowedDays.Friday, AllowedDays.Saturday, AllowedDays.Sunday
        };

        // Те же сокращения, что у флажков FuelPolicyEditForm.
        private static readonly string[] Names = { "Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс" };

        /// <summary>
        /// All days and the working week get a word, any other set is listed day by day, for
        /// example "Пн, Ср, Сб".
        /// </summary>
        public static string ToDisplayText(AllowedDays days)
        {
            if (days == AllowedDays.None) return "Нет";
            if (days == AllowedDays.All) return "Все дни";
            if (days == AllowedDays.Weekdays) return "Будни";

            var names = new List<string>();
            for (int i = 0; i < Days.Length; i++)
            {
                if ((days & Days[i]) != 0)
                    names.Add(Names[i]);
            }
            return string.Join(", ", names);
        }
    }
}
