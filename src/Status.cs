/*
 * Processing states of a document, held by DocumentStatus and set by the DocumentStatuses
 * factories.
 */
namespace DeepL.Models.DocumentTranslation
{
    public enum Status
    {
        Waiting,
        Translating,
        Done,
        Failed,
        Cancelled,
        Removed,
        Analysing,
        Analysed,
        Pending,
        Uploading
    }
}
