/*
 * Pairs the server Id and Key used for status, download and cancel calls.
 */
namespace DeepL.Models.DocumentTranslation
{
    public sealed class DocumentKey
    {
        public string Id { get; set; }
        public string Key { get; set; }
    }
}
