/*
 * Factory methods that build a DocumentStatus for a given Status value. Each fills only the field
 * its state carries: an error for Failed, a character count for Done, a remaining time for
 * Translating and a detected language for Analysed. Every call returns a new instance.
 */
using System;

namespace DeepL.Models.DocumentTranslation
{
    public static class DocumentStatuses
    {
        /// <summary>
        /// LocalizedMessage falls back to errorMessage when no localized text is passed, so it is
        /// non-null whenever errorMessage is. Kind defaults to Unspecified.
        /// </summary>
        public static DocumentStatus Failed(string errorMessage, string detailedErrorCode, DocumentErrorKind error = DocumentErrorKind.Unspecified, string localizedErrorMessage = null)
        {
            return new(Status.Failed)
            {
                DocumentError = new()
                {
                    Kind = error,
                    Message = errorMessage,
                    LocalizedMessage = localizedErrorMessage ?? errorMessage,
                    DetailedErrorCode = detailedErrorCode
                }
            };
        }

        public static DocumentStatus Done(int? translatedCharacterCount = null)
        {
            return new(Status.Done)
            {
                TranslatedCharacterCount = translatedCharacterCount
            };
        }

        public static DocumentStatus Waiting() => new(Status.Waiting);
        public static DocumentStatus Cancelled() => new(Status.Cancelled);
        public static DocumentStatus Removed() => new(Status.Removed);

        /// <summary>
        /// A null remaining time becomes TimeSpan.Zero, which DocumentStatus documents as a time
        /// that could not be estimated.
        /// </summary>
        public static DocumentStatus Translating(TimeSpan? remaining = null)
        {
            return new(Status.Translating)
            {
                Remaining = remaining.GetValueOrDefault()
            };
        }

        public static DocumentStatus Analysing() => new(Status.Analysing);


        public static DocumentStatus Analysed(System.Globalization.CultureInfo detectedSourceLanguage)
        {
            return new(Status.Analysed)
            {
                DetectedSourceLanguage = detectedSourceLanguage
            };
        }

        public static DocumentStatus Pending() => new(Status.Pending);
        public static DocumentStatus Uploading() => new(Status.Uploading);
    }
}
