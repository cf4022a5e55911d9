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
        /// Zero means no flag is set; HasFlag(Specified) is always true.
        /// </summary>
        Specified = 0,
        Current = 1, // 2^0, текущее время
        Previous = 2, // 2^1
        Number = 4, // 2^2
        Day = 8, // 2^3
        Week = 16, // 2^4
        Month = 32, // 2^5
    }
}
