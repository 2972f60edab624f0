/*
 * Message sent through the event publisher for a failure. It pairs a kind, whose only value is
 * DocumentTranslationFailed, with the failure's details.
 */
using DeepL.Models.Messages;

namespace DeepL.Models.Statistics.Domain
{
    public sealed class DocumentTranslationStatistic : Message
    {
        public DocumentTranslationStatisticKind Kind { get; }
        public DocumentTranslationStatisticData Data { get; }

        public DocumentTranslationStatistic(DocumentTranslationStatisticKind kind, DocumentTranslationStatisticData data)
        {
            Kind = kind;
            Data = data;
        }
    }
}
