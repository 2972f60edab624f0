/*
 * Formality as reported in failure statistics, including when none was requested.
 */
namespace DeepL.Models.Statistics.Domain
{
    public enum DocTransStatisticFormality
    {
        NotRequested,
        Formal,
        Informal,
        Automatic
    }
}
