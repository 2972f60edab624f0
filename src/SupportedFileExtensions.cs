/*
 * Holds fixed extension sets, one for each login state in each of three categories, and answers
 * membership checks against them. Each check normalises the filename with
 * FileExtensions.GetExtension and then tests the set chosen by isLoggedIn. The comparison
 * therefore ignores the case of the file's extension, and a name without an extension never
 * matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeepL.Models.DocumentTranslation
{
    internal class SupportedFileExtensions : ISupportedFileExtensions
    {
        /// <summary>
        /// The document translation sets and the overall sets hold the same extensions for each
        /// login state: Word, PowerPoint and PDF when logged out, with text and HTML added when
        /// logged in.
        /// </summary>
        private readonly IReadOnlyCollection<string> extensionsForFreeDocumentTranslation = new[]
        {
            FileExtensions.DocXExtension, FileExtensions.PptXExtension, FileExtensions.PdfExtension
        };

        private readonly IReadOnlyCollection<string> extensionsForProDocumentTranslation = new[]
        {
            FileExtensions.DocXExtension, FileExtensions.PptXExtension, FileExtensions.TxtExtension,
            FileExtensions.HtmlExtension, FileExtensions.PdfExtension
        };

        /// <summary>
        /// PDF is the only translation extension, whether or not the user is logged in.
        /// </summary>
        private readonly IReadOnlyCollection<string> extensionsForFreeTranslation = new[]
        {FileExtensions.PdfExtension};

        private readonly IReadOnlyCollection<string> extensionsForProTranslation = new[]
        {FileExtensions.PdfExtension};

        private readonly IReadOnlyCollection<string> extensionsForFree =
            new[] { FileExtensions.DocXExtension, FileExtensions.PptXExtension, FileExtensions.PdfExtension };

        private readonly IReadOnlyCollection<string> extensionsForPro =
            new[]
            {
                FileExtensions.DocXExtension, FileExtensions.PptXExtension, FileExtensions.TxtExtension,
                FileExtensions.HtmlExtension, FileExtensions.PdfExtension
            };

        /// <summary>
        /// For example, "Notes.TXT" becomes ".txt", which is only in the logged-in set, so this
        /// returns true only when isLoggedIn is true.
        /// </summary>
        public bool IsFileDocumentTranslationSupported(string filename, bool isLoggedIn) =>
            GetDocumentTranslationExtensions(isLoggedIn).Contains(FileExtensions.GetExtension(filename));

        public bool IsFileTranslationSupported(string filename, bool isLoggedIn) =>
            GetTranslationExtensions(isLoggedIn).Contains(FileExtensions.GetExtension(filename));

        public bool IsFileSupported(string filename, bool isLoggedIn) =>
            GetExtensions(isLoggedIn).Contains(FileExtensions.GetExtension(filename));

        /// <summary>
        /// Each getter returns the stored collection itself rather than a copy.
        /// </summary>
        public IReadOnlyCollection<string> GetDocumentTranslationExtensions(bool isLoggedin) =>
            isLoggedin
                ? extensionsForProDocumentTranslation
                : extensionsForFreeDocumentTranslation;

        public IReadOnlyCollection<string> GetTranslationExtensions(bool isLoggedin) =>
            isLoggedin
                ? extensionsForProTranslation
                : extensionsForFreeTranslation;

        public IReadOnlyCollection<string> GetExtensions(bool isLoggedin) =>
            isLoggedin
                ? extensionsForPro
                : extensionsForFree;
    }
}
