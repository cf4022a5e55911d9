/*
 * Aligns a TimeSpan to a multiple of step, rounding up, down or to the nearest. All three divide
 * by step.Ticks, so a zero step throws DivideByZeroException.
 */
using System;

namespace Dalrilin.Extensions
{
    public static class TimeSpanExtension
    {
        public static TimeSpan RoundUp(this TimeSpan originalTimeSpan, TimeSpan step)
        {
            // The outer modulo adds nothing to a value that is already aligned. For example, 7 min
            // with a 5 min step gives 7 % 5 = 2, then (5 - 2) % 5 = 3, so the result is 10 min.
            var delta = (step.Ticks - (originalTimeSpan.Ticks % step.Ticks)) % step.Ticks;

            return new TimeSpan(originalTimeSpan.Ticks + delta);
        }

        public static TimeSpan RoundDown(this TimeSpan originalTimeSpan, TimeSpan step)
        {
            var extra = originalTimeSpan.Ticks % step.Ticks;

            return new TimeSpan(originalTimeSpan.Ticks - extra);
        }

        public static TimeSpan RoundToNearest(this TimeSpan originalTimeSpan, TimeSpan step)
        {
            var extra = originalTimeSpan.Ticks % step.Ticks;
            // Exactly half rounds down because the test is strict. For example, 7.5 min with a 5
            // min step leaves 2.5, which is not greater than 2.5, so the result is 5 min.
            var roundUp = extra > step.Ticks / 2;

            return roundUp ? originalTimeSpan.RoundUp(step) : originalTimeSpan.RoundDown(step);
        }
    }
}
