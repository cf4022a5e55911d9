using System;
using System.Threading.Tasks;

namespace Dalrilin.Extensions
{
    /// <summary>
    /// Runs the forms' database calls off the UI thread.
    /// </summary>
    public static class TaskRunner
    {
        public static Task<T> Run<T>(Func<T> function)
        {
            return Task.Run(function);
        }

        public static Task Run(Action action)
        {
            return Task.Run(action);
        }
    }
}
