/*
 * Immutable description of one source-to-target language pair of a termbase. Its Id is the value
 * the scheduler tests expect to be chosen for a document's detected and target languages.
 */
using System.Globalization;

namespace DeepL.Models.Glossary
{
    /// <summary>
    /// One language direction of a termbase.
    /// </summary>
    public sealed class TermDictionaryInfo
    {
        public int Id { get; }
        public CultureInfo SourceLanguage { get; }
        public CultureInfo TargetLanguage { get; }

        public TermDictionaryInfo(int id, CultureInfo sourceLanguage, CultureInfo targetLanguage)
        {
            Id = id;
            SourceLanguage = sourceLanguage;
            TargetLanguage = targetLanguage;
        }
    }
}
