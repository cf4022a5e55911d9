/*
 * Picks among three word forms by a count's last digits and renders seconds as a compact duration.
 * With GrammaticalNumber, 1, 21 and 101 take one, 2–4 and 22–24 take two, and 0, 5–20 and 111 take
 * five.
 */
using System.Windows.Forms;

namespace Dalrilin.Extensions
{
    public static class IntExtensions
    {
        public static string GrammaticalNumber(this int value, string one, string two, string five)
        {
            int v = (value % 100 > 20) ? value % 10 : value % 20;
            switch (v)
            {
                case 1:
                    return one;
                case 2:
                case 3:
                case 4:
                    return two;
                default:
                    return five;
            }
        }

        /// <summary>
        /// Uses the largest whole unit, e.g. 86400 gives 1d, 7200 gives 2h and 90 stays 90; zero
        /// stays 0 rather than 0d.
        /// </summary>
        public static string FormatTimeout(this int value)
        {
            if (value == 0) return value.ToString("D");
            if (value % (24 * 3600) == 0) return $"{value / (24 * 3600)}d";
            if (value % (3600) == 0) return $"{value / (3600)}h";
            if (value % (60) == 0) return $"{value / (60)}m";
            return value.ToString("D");
        }
    }
}
