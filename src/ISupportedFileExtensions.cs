/*
 * Answers which file extensions are accepted for document translation, for translation and
 * overall. Each set is chosen by whether the user is logged in.
 */
using System.Collections.Generic;

namespace DeepL.Models.DocumentTranslation
{
    public interface ISupportedFileExtensions
    {
        bool IsFileDocumentTranslationSupported(string filename, bool isLoggedIn);

        bool IsFileTranslationSupported(string filename, bool isLoggedIn);

        bool IsFileSupported(string filename, bool isLoggedIn);

        IReadOnlyCollection<string> GetDocumentTranslationExtensions(bool isLoggedin);

        IReadOnlyCollection<string> GetTranslationExtensions(bool isLoggedin);

        IReadOnlyCollection<string> GetExtensions(bool isLoggedin);
    }
}
