/*
 * Describes a document failure by kind, by a detailed code that is empty by default, and by plain
 * and localized messages; None is one shared instance.
 */
namespace DeepL.Models.DocumentTranslation
{
    public sealed class DocumentError
    {
        public static DocumentError None { get; } = new DocumentError();

        public DocumentErrorKind Kind { get; set; } = DocumentErrorKind.None;

        public string DetailedErrorCode { get; set; } = string.Empty;

        public string Message { get; set; }

        public string LocalizedMessage { get; set; }
    }
}
