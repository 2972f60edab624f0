/*
 * Holds the main and background scheduler providers together with a polling interval for the
 * document scheduler.
 */
using DeepL.Utilities.Scheduling;
using System;

namespace DeepL.Models.DocumentTranslation
{
    internal sealed class DocumentSchedulerSettings : IDocumentSchedulerSettings
    {
        public IHaveMainScheduler HaveMainScheduler { get; }
        public IHaveBackgroundScheduler HaveBackgroundScheduler { get; }
        public TimeSpan PollingIntervall { get; }
        public DocumentSchedulerSettings(IDocumentSchedulerSettingsConstant documentSchedulerSettingsConstant, IHaveMainScheduler haveMainScheduler, IHaveBackgroundScheduler haveBackgroundScheduler)
        {
            HaveBackgroundScheduler = haveBackgroundScheduler;
            HaveMainScheduler = haveMainScheduler;
            // The interval is read once from the constant source at construction and stored in the
            // PollingIntervall property.
            PollingIntervall = documentSchedulerSettingsConstant.PollingInterval;
        }
    }
}
