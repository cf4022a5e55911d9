using Dalrilin.Extensions;
using System;

namespace Dalrilin.Reports
{
    public class ReportInterval
    {
        public DateTime? From { get; set; }

        public DateTime? Till { get; set; }

        public int? Number { get; set; }

        public PeriodFlags Flags { get; set; } = PeriodFlags.Specified;

        /// <summary>
        /// Specified wins over other flags; then Day, Week, Month in that order. Specified, the default
        /// when only From and Till are given, requires From to be set.
        /// </summary>
        public DateTime GetFromTime()
        {
            if (Flags.HasFlag(PeriodFlags.Specified))
                return From.Value;

            if (Flags.HasFlag(PeriodFlags.Day))
            {
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today : DateTime.Today.AddDays(-1);
            }

            if (Flags.HasFlag(PeriodFlags.Week))
            {
                // Previous week is found by stepping back seven days and taking that week's first
                // day.
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today.GetFirstDayOfWeek() : DateTime.Today.AddDays(-7).GetFirstDayOfWeek();
            }

            if (Flags.HasFlag(PeriodFlags.Month))
            {
                // First day of the month: on the 15th, AddDays(-14) gives the 1st.
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today.AddDays(-DateTime.Today.Day + 1) : DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(-1);
            }
            // No period flag set.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Specified gives Till; a relative period ends at the end of its last day (23:59, as the
        /// period page shows it), so "current day" runs from today 00:00 to 23:59.
        /// </summary>
        public DateTime GetTillTime()
        {
            if (Flags.HasFlag(PeriodFlags.Specified))
                return Till.Value;

            return GetLastDay().AddDays(1).AddMinutes(-1);
        }

        private DateTime GetLastDay()
        {
            if (Flags.HasFlag(PeriodFlags.Day))
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today : DateTime.Today.AddDays(-1);

            if (Flags.HasFlag(PeriodFlags.Week))
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today : DateTime.Today.AddDays(-7).GetFirstDayOfWeek().AddDays(6);

            if (Flags.HasFlag(PeriodFlags.Month))
                return Flags.HasFlag(PeriodFlags.Current) ? DateTime.Today : DateTime.Today.AddDays(-DateTime.Today.Day);

            throw new InvalidOperationException();
        }
    }
}
