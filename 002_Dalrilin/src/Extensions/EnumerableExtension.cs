/*
 * Extension helpers for sequences: depth-first flattening of a tree, resampling of a time series
 * at a fixed step, pairwise projection with the previous item, a sortable binding-list wrapper,
 * and null-aware aggregates. The Sum, SumEx, AverageEx, MaxEx and MinEx variants skip items whose
 * selected value is null and return null when no item has a value. They do not return zero or
 * throw in that case, so callers must handle a null result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Dalrilin.Sensors.Values;
using Dalrilin.UI;

namespace Dalrilin.Extensions
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Yields in pre-order, depth first: each item comes before all of its descendants. A null
        /// child collection counts as empty. The child function must not lead back to an ancestor,
        /// or the recursion never ends.
        /// </summary>
        public static IEnumerable<T> SelectRecursive<T>(
            this IEnumerable<T> source,
            Func<T, IEnumerable<T>> recursiveFunc)
        {
            if (source != null)
            {
                foreach (var item in source)
                {
                    yield return item;

                    var children = recursiveFunc(item) ?? new T[0];

                    var recChildren = children.SelectRecursive(recursiveFunc);
                    if (recChildren != null)
                    {
                        foreach (var child in recChildren)
                        {
                            yield return child;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Семплирует данные с нужным интервалом между точками
        /// x0 -i-> x1
        ///  =========
        ///  <--S--->
        /// На отрезке x0-x1, если берем точку x1, то расстояние от x0 до x1 будет = Интервалу (взяли точку далекую)
        /// Если ближе х0, то расстояния до x1 будет достаточным для следующих семплов,
        /// но расстояние x0-x1 может быть больше чем первоночальный интервал
        /// </summary>
        public static List<ValueBase> Sample(this List<ValueBase> series, DateTime start, DateTime stop,
            int intervalInSec)
        {
            // An empty series gives null rather than an empty list.
            if (series.Count == 0)
            {
                return null;
            }

            var t = new List<ValueBase>();

            // Samples fall at start, start+delta, and so on while below stop, followed by one
            // final sample at stop. intervalInSec must be positive, or x never advances and the
            // loop does not end.
            var x = start;
            var delta = TimeSpan.FromSeconds(intervalInSec);
            var startIndex = 0;

            var sw1 = Stopwatch.StartNew();
            while (x < stop)
            {
                ValueBase prev = null;
                // The scan resumes at startIndex, the last point not later than the previous x, so
                // series must be sorted ascending by Time. For example, points at 0s=5, 10s=7 and
                // 20s=9, with start 0, stop 25 and a 10-second interval, give 5 at 0, 7 at 10, 9
                // at 20, then 9 at 25.
                for (var i = startIndex; i < series.Count; i++)
                {
                    if (series[i].Time > x)
                    {
                        break;
                    }

                    prev = series[i];
                    startIndex = i;
                }

                // If x is earlier than every point, the first point's value is carried back to x.
                if (prev == null)
                {
                    prev = series[0];


                    var sample0 = new ValueBase(x, prev.Value);

                    t.Add(sample0);
                }
                else
                {
                    var sample0 = new ValueBase(x, prev.Value);
                    t.Add(sample0);
                }

                x = x + delta;
            }
            // The closing sample takes the value of the series' last element, even when that
            // element lies after stop.
            var last = series.Last();
            var sampleLast = new ValueBase(stop, last.Value);
            t.Add(sampleLast);
            sw1.Stop();

            return t;
        }

        public static BindingList<T> ToSortableBindingList<T>(this IEnumerable<T> source) where T : class
        {
            // The source is copied into a new list, so later changes to the source are not
            // reflected.
            return new SortableBindingList<T>(source.ToList());
        }

        /// <summary>
        /// Calls projection(current, previous, isFirst). For the first item, previous is
        /// default(TSource). For example, [a, b, c] gives (a, default, true), (b, a, false), (c, b,
        /// false).
        /// </summary>
        public static IEnumerable<TResult> SelectWithPrev<TSource, TResult>(this IEnumerable<TSource> source,
            Func<TSource, TSource, bool, TResult> projection)
        {
            using (var iterator = source.GetEnumerator())
            {
                var isFirst = true;
                var last = default(TSource);

                while (iterator.MoveNext())
                {
                    yield return projection(iterator.Current, last, isFirst);
                    isFirst = false;
                    last = iterator.Current;
                }
            }
        }

        public static double? NullableSum(this IEnumerable<double?> values)
        {
            // Nulls are skipped, and the sum starts only at the first non-null value. {null, 2, 3}
            // gives 5, while an empty input or {null, null} gives null.
            return values.Aggregate((double?)null, (sum, value) => value != null ? (sum ?? 0) + value : sum);
        }

        public static double? NullableSum(double? first, double? second)
        {
            // Two nulls give null; 2 and null give 2.
            return new[] { first, second }.NullableSum();
        }

        /// <summary>
        /// Null selections are skipped and the result stays null until a value appears. TimeSpan
        /// addition throws OverflowException if the total exceeds TimeSpan's range.
        /// </summary>
        public static TimeSpan? Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, TimeSpan?> selector)
        {
            TimeSpan? r = null;

            foreach (var s in source)
            {
                var value = selector(s);
                if (value == null)
                {
                    continue;
                }

                if (r == null)
                {
                    r = value;
                }
                else
                {
                    r += value;
                }
            }

            return r;
        }

        /// <summary>
        /// The result is null when every selected value is null or the source is empty. Otherwise
        /// it is the sum of the non-null values.
        /// </summary>
        public static double? SumEx<TSource>(this IEnumerable<TSource> source, Func<TSource, double?> selector)
        {
            double? r = null;

            foreach (var s in source)
            {
                var value = selector(s);
                if (value == null)
                {
                    continue;
                }

                if (r == null)
                {
                    r = value;
                }
                else
                {
                    r += value;
                }
            }

            return r;
        }

        /// <summary>
        /// The int counterpart of the double SumEx, following the same null rules.
        /// </summary>
        public static int? SumEx<TSource>(this IEnumerable<TSource> source, Func<TSource, int?> selector)
        {
            int? r = null;

            foreach (var s in source)
            {
                var value = selector(s);
                if (value == null)
                {
                    continue;
                }

                if (r == null)
                {
                    r = value;
                }
                else
                {
                    r += value;
                }
            }

            return r;
        }

        public static double? AverageEx<TSource>(this IEnumerable<TSource> source, Func<TSource, double?> selector)
        {
            double? currentValue = null;
            var currentCount = 0;
            // The selector runs once in the filter and again in the body, so it should be
            // side-effect free.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentValue == null)
                {
                    currentValue = selector(x);
                }
                else
                {
                    currentValue = currentValue + selector(x);
                }

                currentCount++;
            }

            // A single value needs no division, and a null total stays null. For example, {2,
            // null, 4} gives 6 / 2 = 3.
            if (currentCount > 1)
            {
                currentValue = currentValue / currentCount;
            }

            return currentValue;
        }

        public static short? MaxEx<TSource>(this IEnumerable<TSource> source, Func<TSource, short?> selector)
        {
            short? currentMax = null;

            // The first non-null value seeds the maximum. Because the comparison is strict, an
            // equal later value does not replace it.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentMax == null)
                {
                    currentMax = selector(x);
                    continue;
                }

                if (selector(x) > currentMax)
                {
                    currentMax = selector(x);
                }
            }

            return currentMax;
        }

        public static double? MaxEx<TSource>(this IEnumerable<TSource> source, Func<TSource, double?> selector)
        {
            double? currentMax = null;

            // Items with null values are filtered out. Null is returned when nothing remains.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentMax == null)
                {
                    currentMax = selector(x);
                    continue;
                }

                if (selector(x) > currentMax)
                {
                    currentMax = selector(x);
                }
            }

            return currentMax;
        }

        public static DateTime? MaxEx<TSource>(this IEnumerable<TSource> source, Func<TSource, DateTime?> selector)
        {
            DateTime? currentMax = null;

            // The selector may run up to three times per item.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentMax == null)
                {
                    currentMax = selector(x);
                    continue;
                }

                if (selector(x) > currentMax)
                {
                    currentMax = selector(x);
                }
            }

            return currentMax;
        }

        public static DateTime? MinEx<TSource>(this IEnumerable<TSource> source, Func<TSource, DateTime?> selector)
        {
            DateTime? currentMin = null;

            // Mirrors MaxEx but keeps the earliest DateTime, and returns null when no item has a
            // value.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentMin == null)
                {
                    currentMin = selector(x);
                    continue;
                }

                if (selector(x) < currentMin)
                {
                    currentMin = selector(x);
                }
            }

            return currentMin;
        }

        public static double? MinEx<TSource>(this IEnumerable<TSource> source, Func<TSource, double?> selector)
        {
            double? currentMin = null;

            // A strict less-than comparison, so among equal minima the first one found is kept.
            foreach (var x in source.Where(i => selector(i).HasValue))
            {
                if (currentMin == null)
                {
                    currentMin = selector(x);
                    continue;
                }

                if (selector(x) < currentMin)
                {
                    currentMin = selector(x);
                }
            }

            return currentMin;
        }
    }
}
