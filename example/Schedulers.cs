using System;
using System.Reactive.Concurrency;
using DeepL.Utilities.Scheduling;

namespace Example
{
    /// <summary>
    /// One event loop thread stands for a UI's thread; the task pool runs the background work.
    /// </summary>
    sealed class Schedulers : IHaveMainScheduler, IHaveBackgroundScheduler, IDisposable
    {
        readonly EventLoopScheduler mainScheduler = new EventLoopScheduler();

        public IScheduler MainScheduler => mainScheduler;

        public IScheduler BackgroundScheduler => TaskPoolScheduler.Default;

        public void Dispose() => mainScheduler.Dispose();
    }
}
