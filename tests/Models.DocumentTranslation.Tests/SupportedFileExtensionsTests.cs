/*
 * Builds an Autofac container from DocumentTranslationModule and checks the
 * ISupportedFileExtensions it resolves. Document translation of a .txt file needs the second
 * argument to be true, a path with no extension is rejected, and plain translation accepts .pdf
 * but not .docx. The extension lists also change with that flag, and the lists' order is asserted.
 */
using Autofac;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class SupportedFileExtensionsTests
    {
        [Fact]
        public void SupportDependsOnExtensionAndLoginState()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<DocumentTranslationModule>();
            var extensions = builder.Build().Resolve<ISupportedFileExtensions>();

            // The extension match ignores case, so ".TXT" passes, and the folder part of the path
            // plays no part.
            Assert.True(extensions.IsFileDocumentTranslationSupported("notes/Report.TXT", true));
            Assert.False(extensions.IsFileDocumentTranslationSupported("notes/Report.TXT", false));
            Assert.False(extensions.IsFileDocumentTranslationSupported("notes/Report", true));
            Assert.True(extensions.IsFileTranslationSupported("scan.pdf", false));
            Assert.False(extensions.IsFileTranslationSupported("letter.docx", true));
            Assert.True(extensions.IsFileSupported("page.html", true));
            Assert.False(extensions.IsFileSupported("page.html", false));
            // With the flag false, .txt and .html drop out; comparing with the full list for true
            // shows that those two are the extensions that need it.
            Assert.Equal(new[] { ".docx", ".pptx", ".pdf" }, extensions.GetDocumentTranslationExtensions(false));
            Assert.Equal(new[] { ".pdf" }, extensions.GetTranslationExtensions(true));
            Assert.Equal(new[] { ".docx", ".pptx", ".txt", ".html", ".pdf" }, extensions.GetExtensions(true));
        }
    }
}
