/*
 * Lower-case extension constants with a leading dot, plus a helper that puts a filename's
 * extension into the same form for comparison.
 */
using System.IO;

namespace DeepL.Models.DocumentTranslation
{
    public static class FileExtensions
    {
        public const string DocXExtension = ".docx";
        public const string PptXExtension = ".pptx";
        public const string TxtExtension = ".txt";
        public const string HtmlExtension = ".html";
        public const string PdfExtension = ".pdf";

        /// <summary>
        /// Null or empty input gives an empty string. "Report.PDF" yields ".pdf", and a name
        /// without an extension yields an empty string.
        /// </summary>
        public static string GetExtension(string filename)
        {
            return string.IsNullOrEmpty(filename)
                ? string.Empty
                : Path.GetExtension(filename).ToLowerInvariant();
        }
    }
}
