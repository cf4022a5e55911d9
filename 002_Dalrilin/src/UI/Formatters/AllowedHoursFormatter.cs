using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Часы политики лимитов в виде интервалов.
    /// </summary>
    public static class AllowedHoursFormatter
    {
        /// <summary>
        /// Runs of set hours become intervals, for example H08..H17 gives "08:00–18:00". A run that
        /// ends at midnight and one that starts at midnight form one interval across it, such as
        /// "22:00–06:00".
        /// </summary>
        public static string ToDisplayText(AllowedHours hours)
        {
            if (hours == AllowedHours.None) return "Нет";
            if (hours == AllowedHours.All) return "Весь день";

            var runs = new List<int[]>();
            for (int h = 0; h < 24; h++)
            {
                if (((int)hours & (1 << h)) == 0) continue;
                if (runs.Count > 0 && runs[runs.Count - 1][1] == h)
                    runs[runs.Count - 1][1] = h + 1;
                else
                    runs.Add(new[] { h, h + 1 });
            }

            if (runs.Count > 1 && runs[0][0] == 0 && runs[runs.Count - 1][1] == 24)
            {
                runs[0][0] = runs[runs.Count - 1][0];
                runs.RemoveAt(runs.Count - 1);
            }

            var parts = new List<string>();
            foreach (int[] run in runs)
                parts.Add($"{run[0]:00}:00–{run[1] % 24:00}:00");
            return string.Join(", ", parts);
        }
    }
}
