/*
 * Five document formats: text, HTML, Word, PowerPoint and PDF.
 */
namespace DeepL.Models.DocumentTranslation
{
    public enum DocumentType
    {
        PlainText,
        Hypertext,
        WordDocument,
        PowerPointPresentation,
        PdfFile
    }
}
