/*
 * Four states of a user's PDF consent, passed to UploadAsync.
 */
namespace DeepL.Models.DocumentTranslation
{
    public enum DocumentTranslateExplicitPdfConsent
    {
        Given,
        NotGiven,
        Confirm,
        NotConfirm
    }
}
