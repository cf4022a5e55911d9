/*
 * Interval over a comparable type whose two ends are each inclusive or exclusive. The constructors
 * require the lower bound not to exceed the upper and make both ends inclusive by default.
 * WithinRange tests a value against each end by its flag, and GetIntersectionRange overlaps two
 * ranges.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public class Range<T> where T : IComparable<T>, IComparable, IEquatable<T>
    {
        private T _lowerBound;
        private T _upperBound;
        /// <summary>
        /// The lower setter accepts only values strictly below the current upper bound, while the
        /// upper setter also accepts a value equal to the lower bound.
        /// </summary>
        public T LowerBound { get => _lowerBound; set { if (UpperBound.CompareTo(value) > 0) _lowerBound = value; else throw new InvalidOperationException("Invalid range"); } }
        public bool LowerInclusive { get; set; }
        public T UpperBound { get => _upperBound; set { if (LowerBound.CompareTo(value) <= 0) _upperBound = value; else throw new InvalidOperationException("Invalid range"); } }
        public bool UpperInclusive { get; set; }

        public Range(T lowerBound, T upperBound)
        {
            if (lowerBound.CompareTo(upperBound) > 0) throw new InvalidOperationException("Invalid range");
            _lowerBound = lowerBound;
            _upperBound = upperBound;
            LowerInclusive = true;
            UpperInclusive = true;
        }

        public Range(T lowerBound, bool lowerInclusive, T upperBound, bool upperInclusive) : this(lowerBound, upperBound)
        {
            LowerInclusive = lowerInclusive;
            UpperInclusive = upperInclusive;
        }

        public bool WithinRange(T value)
        {
            // For [10 - 20), 10 passes, and 20 fails because the upper end is exclusive.
            if (LowerInclusive ? !(LowerBound.CompareTo(value) <= 0) : !(LowerBound.CompareTo(value) < 0)) return false;
            if (UpperInclusive ? !(UpperBound.CompareTo(value) >= 0) : !(UpperBound.CompareTo(value) > 0)) return false;
            return true;
        }

        public Range<T> GetIntersectionRange(Range<T> range)
        {
            // Takes the larger lower bound and the smaller upper bound, and the result is always
            // inclusive at both ends. So [1,5] with [3,8] gives [3,5], [1,3] with [3,8] gives
            // [3,3], and disjoint ranges give null.
            var lowerBound = LowerBound.CompareTo(range.LowerBound) < 0 ? range.LowerBound : LowerBound;
            var upperBound = UpperBound.CompareTo(range.UpperBound) < 0 ? UpperBound : range.UpperBound;
            if (lowerBound.CompareTo(upperBound) >= 0)
            {
                if (lowerBound.CompareTo(upperBound) == 0) return new Range<T>(lowerBound, upperBound);
                return null;
            }
            return new Range<T>(lowerBound, upperBound);
        }

        public override string ToString()
        {
            return $"{(LowerInclusive ? "[" : "(")}{LowerBound} - {UpperBound}{(UpperInclusive ? "]" : ")")}";
        }
    }
}
