/*
 * Message announcing that a document finished translating. It carries the document plus an
 * optional translated character count and an optional elapsed time in milliseconds; both are null
 * when not supplied.
 */
using DeepL.Models.Messages;
using JetBrains.Annotations;

namespace DeepL.Models.DocumentTranslation.Messages
{
    public sealed class DocumentTranslationCompleted : Message
    {
        [NotNull]
        public Document Document { get; }

        public int? TranslatedCharacterCount { get; }
        public int? ElapsedTranslationTimeMillis { get; }

        public DocumentTranslationCompleted(Document document, int? translatedCharacterCount = null, int? elapsedTranslationTimeMillis = null)
        {
            Document = document;
            TranslatedCharacterCount = translatedCharacterCount;
            ElapsedTranslationTimeMillis = elapsedTranslationTimeMillis;
        }
    }
}
