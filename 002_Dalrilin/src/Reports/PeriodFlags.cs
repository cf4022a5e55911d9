using System;

namespace Dalrilin.Reports
{
    /// <summary>
    /// Each member is its own bit, so values can be combined, e.g. Previous | Day = 10.
    /// </summary>
    [Flags]
    public enum PeriodFlags
    {
        /// <summary>
        /// The period is given by From and Till.
        /// </summary>
        Specified = 64, // 2^6
        Current = 1, // 2^0, текущее время
        Previous = 2, // 2^1
        Number = 4, // 2^2
        Day = 8, // 2^3
        Week = 16, // 2^4
        Month = 32, // 2^5
    }
}
