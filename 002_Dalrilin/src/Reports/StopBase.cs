/*
 * Holds one interval as Beginning and End. Duration and Range are computed from those two times on
 * every read.
 */
using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
    public class StopBase
    {
        public DateTime Beginning { get; set; }

        public DateTime End { get; set; }

        public TimeSpan Duration
        {
            get { return End - Beginning; }
        }

        public Range<DateTime> Range
        {
            get { return new Range<DateTime>(Beginning, End); }
        }
    }
}
