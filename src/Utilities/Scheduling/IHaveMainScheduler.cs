using System.Reactive.Concurrency;

namespace DeepL.Utilities.Scheduling
{
    /// <summary>
    /// Supplies the scheduler of the thread that bindings are updated on.
    /// </summary>
    public interface IHaveMainScheduler
    {
        IScheduler MainScheduler { get; }
    }
}
