/*
 * Immutable record of one failed translation, filled once by the constructor. The scheduler tests
 * expect the following values: Extension without its dot ("txt"), FileSizeBytes as the local
 * file's size, 0 for a missing file, and ElapsedTranslationTimeMillis null when the failure
 * happened before the server reported one. DetailedErrorCode is the server's code, or empty when
 * the failure is local.
 */
using System.Globalization;

namespace DeepL.Models.Statistics.Domain
{
    /// <summary>
    /// What a failed document translation reports.
    /// </summary>
    public sealed class DocumentTranslationStatisticData
    {
        public string Extension { get; }
        public CultureInfo TargetLanguage { get; }
        public DocumentTranslationStatisticErrorKind ErrorKind { get; }
        public long FileSizeBytes { get; }
        public int? ElapsedTranslationTimeMillis { get; }
        public DocTransStatisticFormality Formality { get; }
        public string DetailedErrorCode { get; }

        public DocumentTranslationStatisticData(string extension, CultureInfo targetLanguage, DocumentTranslationStatisticErrorKind errorKind, long fileSizeBytes, int? elapsedTranslationTimeMillis, DocTransStatisticFormality formality, string detailedErrorCode)
        {
            Extension = extension;
            TargetLanguage = targetLanguage;
            ErrorKind = errorKind;
            FileSizeBytes = fileSizeBytes;
            ElapsedTranslationTimeMillis = elapsedTranslationTimeMillis;
            Formality = formality;
            DetailedErrorCode = detailedErrorCode;
        }
    }
}
