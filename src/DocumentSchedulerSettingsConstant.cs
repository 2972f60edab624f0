/*
 * Supplies the polling interval from a shared application constant on every access.
 */
using System;

namespace DeepL.Models.DocumentTranslation
{
    internal class DocumentSchedulerSettingsConstant : IDocumentSchedulerSettingsConstant
    {
        public TimeSpan PollingInterval => Constants.DocTransSchedulerInterval;
    }
}
