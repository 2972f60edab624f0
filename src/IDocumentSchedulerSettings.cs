/*
 * Scheduler providers and polling interval the document scheduler is configured with.
 */
using DeepL.Utilities.Scheduling;
using System;

namespace DeepL.Models.DocumentTranslation
{
    public interface IDocumentSchedulerSettings
    {
        IHaveMainScheduler HaveMainScheduler { get; }
        IHaveBackgroundScheduler HaveBackgroundScheduler { get; }
        TimeSpan PollingIntervall { get; }
    }
}
