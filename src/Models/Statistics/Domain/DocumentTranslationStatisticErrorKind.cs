/*
 * Error kinds for failure statistics. The scheduler tests expect a team document limit failure,
 * which has no entry here, to be reported as Unknown, and a too-many-characters failure as
 * TooManyCharactersInSingleTranslation.
 */
namespace DeepL.Models.Statistics.Domain
{
    public enum DocumentTranslationStatisticErrorKind
    {
        Unknown,
        NonExistingDocument,
        FileHasZeroBytes,
        FileTooBigForUpload,
        ExtensionNotAllowed,
        ExtensionNotSupported,
        QuotaLimitReached,
        UnsupportedTargetLanguage,
        LanguagesEqual,
        TooManyTranslationErrors,
        TranslationFailed,
        UploadFailed,
        DocumentSaveFailed,
        DownloadFailed,
        InvalidTermbase,
        TranslationNotAllowed,
        TooLargeParagraph,
        PdfEncrypted,
        TooManyCharactersInSingleTranslation,
        FailedToOpenDocument,
        UnsupportedEncodingDetected
    }
}
