/*
 * Formats counts and time spans as Russian phrases, choosing the noun form that agrees with the
 * number.
 */
namespace Dalrilin.UI.Converters
{
    using System;

    public static class ValueSmartConverter
    {
        /// <summary>
        /// Picks the Russian plural form: 1, 21, 31 → form 1; 2–4, 22–24 → form 2; else form 3 (11–14, 111–114 too).
        /// Zero and negatives give an empty string.
        /// </summary>
        public static string Convert(int value, string dimensionAttribute1, string dimensionAttribute2, string dimensionAttribute3)
        {
            if (value > 0)
                return string.Format("{0} {1}", value, Case(value, dimensionAttribute1, dimensionAttribute2, dimensionAttribute3));
            return string.Empty;
        }

        public static string Case(int val, string one, string two, string five)
        {
            // Example: 21 gives 21%100 = 21 > 20, so 21%10 = 1, which is form one. 112 gives 12,
            // then 12%20 = 12, which is form five. 23 gives 3, which is form two.
            int n = val % 100 > 20 ? val % 10 : val % 20;

            switch (n)
            {
                case 1:  return one;
                case 2: 
                case 3: 
                case 4:  return two;
                default: return five;
            }
        }

        public static string Convert(TimeSpan period)
        {
            // Zero and negative parts come back empty, so they drop out of the joins below.
            var d = Convert(period.Days,    "день", "дня",     "дней");
            var h = Convert(period.Hours,   "час",  "часа",     "часов");
            var m = Convert(period.Minutes, "минута", "минуты", "минут");
            var s = Convert(period.Seconds, "секунда", "секунды", "секунд");

            // At most three parts are joined. Seconds appear only when there are no days or hours;
            // for example, 1 day 2 h 3 min 4 s gives only days, hours and minutes.
            if (d != string.Empty)
            {
                if (h != string.Empty)
                    return (m != string.Empty) ? (d + " " + h + " " + m) : (d + " " + h);
                return (m != string.Empty) ? (d + " " + m) : (d);
            }

            if (h != string.Empty)
                return (m != string.Empty) ? (h + " " + m) : (h);

            // Without days or hours, minutes are followed by seconds. A span with no positive
            // part, such as zero, gives an empty string.
            return (m != string.Empty) ? (m + " " + s) : (s);
        }
    }
}
