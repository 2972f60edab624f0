/*
 * Statistic kinds; only a document translation failure is defined.
 */
namespace DeepL.Models.Statistics.Domain
{
    public enum DocumentTranslationStatisticKind
    {
        DocumentTranslationFailed
    }
}
