/*
 * Asks on the console before PDFs are uploaded. Only "y" in either case, with surrounding spaces
 * ignored, confirms; any other answer refuses, including null from ReadLine at end of input.
 */
using System;
using System.Threading.Tasks;
using DeepL.Models.DocumentTranslation.Pdf;

namespace Example
{
    sealed class ConsolePrivacyPolicyConfirm : IPrivacyPolicyConfirm
    {
        public Task<AskForConfirmationResult> AskUserForDataPrivacyConfirm()
        {
            Console.Write("Upload PDF files for translation? [y/N] ");
            var answer = Console.ReadLine();
            return Task.FromResult(string.Equals(answer?.Trim(), "y", StringComparison.OrdinalIgnoreCase)
                ? AskForConfirmationResult.Confirm
                : AskForConfirmationResult.NotConfirm);
        }
    }
}
