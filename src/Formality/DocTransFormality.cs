/*
 * Formality requested for a document translation, with Unspecified as the default.
 */
namespace DeepL.Models.DocumentTranslation.Formality
{
    public enum DocTransFormality
    {
        Unspecified,
        Formal,
        Informal,
        Automatic
    }
}
