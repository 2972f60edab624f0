namespace DeepL.Models.DocumentTranslation
{
    public enum DocumentErrorKind
    {
        /// <summary>
        /// No information was returned by the server.
        /// </summary>
        Unspecified,
        /// <summary>
        /// The handle associated with this document does not exist on the server.
        /// </summary>
        NonexistingDocument,
        /// <summary>
        /// The given TargetLanguage is not supported.
        /// </summary>
        UnsupportedTargetLanguage,
        /// <summary>
        /// The file is too big for being uploaded.
        /// </summary>
        FileTooBigForUpload,
        /// <summary>
        /// The given file has zero bytes which is not allowed.
        /// </summary>
        FileHasZeroBytes,
        /// <summary>
        /// The given file name has no or a forbidden extension.
        /// </summary>
        ExtensionNotAllowed,
        /// <summary>
        /// The given file has an extension which is not supported.
        /// </summary>
        ExtensionNotSupported,
        /// <summary>
        /// The quota for documents per period has been reached.
        /// </summary>
        QuotaLimitReached,
        /// <summary>
        /// Used by the upload mapper for any upload failure that no more specific kind covers.
        /// </summary>
        UploadFailed,
        /// <summary>
        /// The given termbase is not available for the combination
        /// of source and target language.
        /// </summary>
        InvalidTermbase,
        /// <summary>
        /// Source and target language are equal when they shouldn't be.
        /// </summary>
        LanguagesEqual,
        /// <summary>
        /// It was not possible to accurately translate all parts of the file.
        /// </summary>
        TooManyTranslationErrors,
        /// <summary>
        /// The translation could not be performed correctly by the server.
        /// </summary>
        TranslationFailed,
        /// <summary>
        /// The local system failed to save the file returned by the server.
        /// Common errors include not enough disk space, missing permissions and too long paths.
        /// </summary>
        DocumentSaveFailed,
        // ReSharper disable once UnusedMember.Global
        // DocumentSaveFailed plus more specific information
        DownloadFailed = 15,
        /// <summary>
        /// The server was unable to find the definition of the given termbase.
        /// </summary>
        TermbaseNotFound,
        /// <summary>
        /// The operation was cancelled by the user.
        /// </summary>
        Cancelled,
        /// <summary>
        /// The source language could not be determined before translating,
        /// and the given file did not allow an analysis.
        /// </summary>
        AnalysisFailed,
        /// <summary>
        /// The source language could not be determined.
        /// </summary>
        NoSourceLanguageDetected,
        /// <summary>
        /// The selected glossary is not applicable to the given document.
        /// </summary>
        TermbaseCheckFailed,
        /// <summary>
        /// The translation operation could not be started for some reason.
        /// </summary>
        StartTranslationFailed,
        /// <summary>
        /// The status of the translation could not be retrieved from the server.
        /// </summary>
        WaitForTranslationFailed,
        /// <summary>
        /// The operation failed because the feature was not allowed for this user.
        /// </summary>
        TranslationNotAllowed,
        /// <summary>
        /// Kinds from here on have no summary; callers compare by value, so new kinds go at the end
        /// to keep existing numbers stable.
        /// </summary>
        PdfEncrypted,
        TooManyCharacters,
        FailedToOpenDocument,
        UnsupportedEncodingDetected,
        TooLargeParagraph,
        TeamQuotaLimitReached,
        TooManyNonDownloadedDocuments,
        /// <summary>
        /// The mapper returns this for the detailed code "811_document_inflight_limit_reached" on a
        /// ResourceExhausted status.
        /// </summary>
        InflightLimitReached,
        /// <summary>
        /// No kind applies: the default of DocumentError, and the kind of a failure that is not a
        /// DocumentTranslationException.
        /// </summary>
        None
    }
}
