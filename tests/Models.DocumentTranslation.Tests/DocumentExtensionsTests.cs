/*
 * Checks the upload size limit in MiB for each extension and each value of the bool argument. A
 * DOCX gives 10 or 5, and .txt gives 1 or 0. "Report.DOCX" gets the docx limit, so the extension
 * is matched regardless of case. "docx" without its dot gives 0, so the static overload needs the
 * leading dot.
 */
using System;
using System.Globalization;
using DeepL.Models.DocumentTranslation.Formality;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class DocumentExtensionsTests
    {
        [Fact]
        public void UploadLimitDependsOnExtensionAndLoginState()
        {
            var document = new Document("in/Report.DOCX", new CultureInfo("de"), DateTimeOffset.Now, "out/Report.de.docx", DocTransFormality.Unspecified);

            Assert.Equal(10, document.GetMaxAllowedFileSizeForUploadMiB(true));
            Assert.Equal(5, document.GetMaxAllowedFileSizeForUploadMiB(false));
            Assert.Equal(1, DocumentExtensions.GetMaxAllowedFileSizeForUploadMiB(".txt", true));
            Assert.Equal(0, DocumentExtensions.GetMaxAllowedFileSizeForUploadMiB(".txt", false));
            Assert.Equal(0, DocumentExtensions.GetMaxAllowedFileSizeForUploadMiB("docx", true));
        }
    }
}
