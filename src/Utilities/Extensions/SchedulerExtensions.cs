using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

namespace DeepL.Utilities.Extensions
{
    public static class SchedulerExtensions
    {
        /// <summary>
        /// Starts the asynchronous action on the scheduler; disposing the result before it starts
        /// keeps it from running.
        /// </summary>
        public static IDisposable ScheduleAsync(this IScheduler scheduler, Func<Task> action) =>
            scheduler.ScheduleAsync((_, _) => action());
    }
}
