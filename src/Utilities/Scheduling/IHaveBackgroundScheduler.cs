using System.Reactive.Concurrency;

namespace DeepL.Utilities.Scheduling
{
    /// <summary>
    /// Supplies the scheduler that long-running work is run on.
    /// </summary>
    public interface IHaveBackgroundScheduler
    {
        IScheduler BackgroundScheduler { get; }
    }
}
