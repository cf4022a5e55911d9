/*
 * Holds one interval as Start and Stop times. Duration and Range are computed from those two times
 * on every read.
 */
using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
    public class Ignition
    {
        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }

        public TimeSpan Duration
        {
            get { return Stop - Start; }
        }

        public Range<DateTime> Range
        {
            get { return new Range<DateTime>(Start, Stop); }
        }
    }
}
