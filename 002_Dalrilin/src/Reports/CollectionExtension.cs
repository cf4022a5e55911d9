using System;
using System.Collections.Generic;

namespace Dalrilin.Reports
{
    public static class CollectionExtension
    {
        /// <summary>
        /// Runs the action for each item in order; the report infos copy preselected ids with it.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
