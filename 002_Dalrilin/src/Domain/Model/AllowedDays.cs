using System;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Bit flags stored as short; each day is one bit, so any set of days combines with bitwise OR.
    /// </summary>
    [Flags]
    public enum AllowedDays : short
    {
        /// <summary>
        /// No bit set means no day is allowed, which is not the same as All.
        /// </summary>
        None = 0,

        /// <summary>
        /// В понедельник
        /// </summary>
        Monday = 1,

        /// <summary>
        /// Во вторник
        /// </summary>
        Tuesday = 2,

        /// <summary>
        /// В среду
        /// </summary>
        Wednesday = 4,

        /// <summary>
        /// В четверг
        /// </summary>
        Thursday = 8,

        /// <summary>
        /// В пятницу
        /// </summary>
        Friday = 16,

        /// <summary>
        /// В субботу
        /// </summary>
        Saturday = 32,

        /// <summary>
        /// В воскресенье
        /// </summary>
        Sunday = 64,

        /// <summary>
        /// В будни
        /// </summary>
        Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,

        /// <summary>
        /// Весь период
        /// </summary>
        All = Monday | Tuesday | Wednesday | Thursday | Friday | Saturday | Sunday

    }

}
