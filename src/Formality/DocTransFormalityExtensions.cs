/*
 * Converts a document translation formality into its statistics counterpart.
 */
using DeepL.Models.Statistics.Domain;

namespace DeepL.Models.DocumentTranslation.Formality
{
    public static class DocTransFormalityExtensions
    {
        /// <summary>
        /// Automatic, Formal and Informal map one to one. Unspecified, and any value outside the
        /// enum, become NotRequested.
        /// </summary>
        public static DocTransStatisticFormality ToStatisticFormality(this DocTransFormality formality) =>
            formality switch
            {
                DocTransFormality.Automatic => DocTransStatisticFormality.Automatic,
                DocTransFormality.Formal => DocTransStatisticFormality.Formal,
                DocTransFormality.Informal => DocTransStatisticFormality.Informal,
                _ => DocTransStatisticFormality.NotRequested
            };
    }
}
