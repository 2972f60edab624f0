/*
 * Gives the largest upload size in MiB for an extension, with a higher limit for signed-in users.
 * HTML and text files get 0 when the user is signed out, and any unlisted extension gets 0.
 */
namespace DeepL.Models.DocumentTranslation
{
    public static class DocumentExtensions
    {
        public static int GetMaxAllowedFileSizeForUploadMiB(this Document document, bool isUserLoggedIn)
        {
            // The extension is taken from the full FileName through FileExtensions, not from the
            // document's stored Extension.
            return GetMaxAllowedFileSizeForUploadMiB(FileExtensions.GetExtension(document.FileName), isUserLoggedIn);
        }

        public static int GetMaxAllowedFileSizeForUploadMiB(string extension, bool isUserLoggedIn)
        {
            switch (extension)
            {
                case FileExtensions.DocXExtension:
                    return isUserLoggedIn ? 10 : 5;
                case FileExtensions.PptXExtension:
                    return isUserLoggedIn ? 10 : 5;
                case FileExtensions.PdfExtension:
                    return isUserLoggedIn ? 10 : 5;
                case FileExtensions.HtmlExtension:
                    return isUserLoggedIn ? 5 : 0;
                case FileExtensions.TxtExtension:
                    // For example, a txt file gives 1 MiB when the user is signed in and 0 when
                    // signed out.
                    return isUserLoggedIn ? 1 : 0;
                default:
                    return 0;
            }
        }
    }
}
