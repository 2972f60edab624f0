using System.Collections.Generic;

namespace DeepL.Models.Glossary
{
    /// <summary>
    /// A glossary with one term dictionary for each language direction it covers.
    /// </summary>
    public sealed class Termbase
    {
        public IReadOnlyList<TermDictionaryInfo> TermDictionaryInfos { get; }

        public Termbase(IReadOnlyList<TermDictionaryInfo> termDictionaryInfos)
        {
            TermDictionaryInfos = termDictionaryInfos;
        }
    }
}
