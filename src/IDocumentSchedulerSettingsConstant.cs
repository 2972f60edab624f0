/*
 * Source of the fixed polling interval for scheduler settings.
 */
using System;

namespace DeepL.Models.DocumentTranslation
{
    public interface IDocumentSchedulerSettingsConstant
    {
        TimeSpan PollingInterval { get; }
    }
}
