/*
 * Checks that a Document built from a path derives its extension, display name and source folder,
 * starts as Waiting, and raises PropertyChanged only for Status and DetectedSourceLanguage, and
 * only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DeepL.Models.DocumentTranslation.Formality;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void PathGivesNamesAndOnlyStatusAndDetectedLanguageNotify()
        {
            var path = Path.Combine("work", "in", "Report.DOCX");
            var document = new Document(path, new CultureInfo("de"), DateTimeOffset.Now, "Report.de.docx", DocTransFormality.Formal);
            var raised = new List<string>();
            document.PropertyChanged += (_, e) => raised.Add(e.PropertyName);

            // Extension comes back lower-case and without the dot even though the path ends in
            // ".DOCX", while DisplayName keeps the file name's original case.
            Assert.Equal("docx", document.Extension);
            Assert.Equal("Report.DOCX", document.DisplayName);
            Assert.Equal(Path.Combine("work", "in"), document.SourceFolder);
            Assert.Equal(Status.Waiting, document.Status.Status);

            var done = DocumentStatuses.Done(3);
            document.Status = done;
            // Assigning the same status instance again raises nothing, so only the first of these
            // two sets is recorded.
            document.Status = done;
            document.DetectedSourceLanguage = new CultureInfo("en");
            // A second, separately created CultureInfo("en") counts as equal to the first and
            // raises no event.
            document.DetectedSourceLanguage = new CultureInfo("en");
            // TermbaseId, TermbaseDictionaryId, Id and Key change without notifying, which is why
            // exactly two names are recorded.
            document.TermbaseId = Guid.NewGuid();
            document.TermbaseDictionaryId = 1;
            document.Id = "id";
            document.Key = "key";
            Assert.Equal(new[] { nameof(Document.Status), nameof(Document.DetectedSourceLanguage) }, raised);

            // A status equal by Status alone still replaces the old one.
            document.Status = DocumentStatuses.Done(4);
            Assert.Equal(4, document.Status.TranslatedCharacterCount);
            // Replacing Done(3) with Done(4) notifies once more, bringing the count from two to
            // three.
            Assert.Equal(3, raised.Count);
        }
    }
}
