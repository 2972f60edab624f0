/*
 * Asynchronously asks the user to confirm data privacy, returning one of four outcomes.
 */
using System.Threading.Tasks;

namespace DeepL.Models.DocumentTranslation.Pdf
{
    public interface IPrivacyPolicyConfirm
    {
        Task<AskForConfirmationResult> AskUserForDataPrivacyConfirm();
    }

    public enum AskForConfirmationResult
    {
        SilentConfirm,
        Confirm,
        NotConfirm,
        Error
    }
}
