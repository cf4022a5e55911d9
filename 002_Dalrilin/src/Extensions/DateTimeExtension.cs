using System;
using System.Globalization;

namespace Dalrilin.Extensions
{
    /// <summary>
    /// Week helpers based on the current culture, plus tick-based rounding to a fixed interval.
    /// </summary>
    public static class DateTimeExtension
    {
        public static DateTime GetFirstDayOfWeek(this DateTime date)
        {
            // Steps back day by day, at most six days, to the culture's first weekday, keeping the
            // time of day.
            while (CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek != date.DayOfWeek)
                date = date.AddDays(-1);
            return date;
        }

        /// <summary>
        /// Округляет значение DateTime вверх (minutesInterval) minutesInterval = new TimeSpan(0, 5, 0);
        /// </summary>
        public static DateTime RoundUp(this DateTime dt, TimeSpan d)
        {
            // d must be a positive interval; zero ticks throws on the modulo. Example: 10:07 with
            // 5 minutes gives a delta of 2 minutes and a result of 10:10, while 10:05 stays
            // unchanged.
            var delta = dt.Ticks % d.Ticks;
            var roundTicks = delta == 0 ? 0 : d.Ticks - delta;

            return new DateTime(dt.Ticks + roundTicks, dt.Kind);
        }

        /// <summary>
        /// Округляет DateTime вниз до ближайшего указанного интервала
        /// </summary>
        /// <param name="dt">Исходное значение DateTime</param>
        /// <param name="d">Интервал округления (например, TimeSpan.FromMinutes(5))</param>
        /// <returns>Округленное вниз значение DateTime</returns>
        public static DateTime RoundDown(this DateTime dt, TimeSpan d)
        {
            // Вычисляем остаток от деления
            var delta = dt.Ticks % d.Ticks;

            // Вычитаем остаток, чтобы получить округленное вниз значение
            var roundTicks = delta == 0 ? 0 : delta;

            // Example: 10:07 with 5 minutes gives 10:05.
            return new DateTime(dt.Ticks - roundTicks, dt.Kind);
        }

        /// <summary>
        /// Округляет DateTime до ближайшего (вверх или вниз) указанного интервала
        /// </summary>
        /// <param name="dt">Исходное значение DateTime</param>
        /// <param name="d">Интервал округления</param>
        /// <returns>Округленное ближайшее значение DateTime</returns>
        public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
        {
            // Вычисляем остаток от деления
            var remainder = dt.Ticks % d.Ticks;

            // Определяем, округлять вверх или вниз
            var roundUp = remainder > d.Ticks / 2;
            // An exact half rounds down: with 5 minutes, 10:02:30 gives 10:00, while 10:02:31
            // gives 10:05.
            var roundTicks = roundUp ? d.Ticks : 0;
            var delta = dt.Ticks + roundTicks - remainder;

            return new DateTime(delta, dt.Kind);
        }
    }
}
