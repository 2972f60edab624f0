/*
 * Drives the document scheduler end to end through Caller, against the in-memory service or a
 * scripted one. The scripted service's gate, errors and recorded consents, status requests,
 * cancellations and dictionary id let each test steer and observe the run. The tests cover the
 * status sequence and completion message, the PDF consent prompt, the choice of termbase
 * direction, cancelling and removing, the mapping of failures to statuses and statistics,
 * re-adding documents, inserted documents, and quotas. Most tests wait through Caller.Message or
 * Caller.Until, so a state that is never reached fails with a timeout after ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Models.DocumentTranslation.Messages;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.Glossary;
using DeepL.Models.Statistics.Domain;
using Stubs;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class DocumentSchedulerTests
    {
        [Fact]
        public async Task TranslatesDocumentAndPublishesCompletion()
        {
            // English is detected and the default target is "de", so the languages differ and the
            // ten-upload limit is not reached.
            using var caller = new Caller(new InMemoryDocumentTranslate(new CultureInfo("en"), 10));
            // "Hello, wörld" is 13 bytes in UTF-8 because "ö" takes two, but the stub decodes the
            // bytes before counting, so the expected count is 12 characters.
            var document = caller.NewDocument("a.txt", "Hello, wörld");
            var statuses = Caller.Track(document);

            await caller.Scheduler.AddDocuments(new[] { document });
            var completed = await caller.Message<DocumentTranslationCompleted>();

            Assert.Same(document, completed.Document);
            Assert.Equal(12, completed.TranslatedCharacterCount);
            Assert.NotNull(completed.ElapsedTranslationTimeMillis);
            // The stub's first status request already turns Waiting into Analysing, so Waiting is
            // never seen. Pending and Uploading are expected before that request, and Translating
            // only after StartTranslation.
            Assert.Equal(new[] { Status.Pending, Status.Uploading, Status.Analysing, Status.Analysed, Status.Translating, Status.Done }, statuses);
            Assert.Equal(12, document.Status.TranslatedCharacterCount);
            // The stub returns the uploaded bytes unchanged, so the target file equals the source.
            Assert.Equal("Hello, wörld", File.ReadAllText(document.TargetFileName));
        }

        /// <summary>
        /// Confirm is expected to upload the PDFs with consent Confirm, and SilentConfirm with
        /// NotConfirm. The text file needs no prompt and is uploaded with NotGiven in both cases.
        /// </summary>
        [Theory]
        [InlineData(AskForConfirmationResult.Confirm, DocumentTranslateExplicitPdfConsent.Confirm)]
        [InlineData(AskForConfirmationResult.SilentConfirm, DocumentTranslateExplicitPdfConsent.NotConfirm)]
        public async Task ConsentedPdfIsUploadedWithItsConsentAfterOnePrompt(AskForConfirmationResult answer, DocumentTranslateExplicitPdfConsent consent)
        {
            var service = new ScriptedTranslate();
            using var caller = new Caller(service) { Consent = answer };
            // Passed in the order b, c, a; the expected prompt snapshot still reads a, b, c, and a
            // single prompt covers both PDFs.
            var documents = new[] { caller.NewDocument("b.pdf", "pdf"), caller.NewDocument("c.pdf", "pdf"), caller.NewDocument("a.txt", "text") };

            var added = await caller.Scheduler.AddDocuments(documents);
            // One published outcome per document before anything is checked.
            await Caller.Until(() => caller.Published.Count == 3);

            Assert.Equal(3, added.Count);
            Assert.Equal(new[] { "a.txt", "b.pdf", "c.pdf" }, Assert.Single(caller.Prompts));
            // Both sides are sorted because the order of uploads is not asserted.
            Assert.Equal(new[] { DocumentTranslateExplicitPdfConsent.NotGiven, consent, consent }.OrderBy(c => c), service.Consents.OrderBy(c => c));
        }

        [Fact]
        public async Task PdfRemovedDuringThePromptIsSkippedAndTheOtherIsUploaded()
        {
            var service = new ScriptedTranslate();
            using var caller = new Caller(service);
            var removed = caller.NewDocument("b.pdf", "pdf");
            // The PDF is removed while the prompt is open; it is then expected to be skipped,
            // leaving only c.pdf to upload.
            caller.DuringPrompt = () => caller.Scheduler.RemoveDocument(removed);

            var added = await caller.Scheduler.AddDocuments(new[] { removed, caller.NewDocument("c.pdf", "pdf") });
            await caller.Message<DocumentTranslationCompleted>();

            Assert.Equal("c.pdf", Assert.Single(added).DisplayName);
            // Exactly one upload reached the service.
            Assert.Single(service.Consents);
            Assert.DoesNotContain(removed, caller.Scheduler.Documents);
        }

        /// <summary>
        /// NotConfirm leaves the PDF Pending and takes it off the list. Error marks it Failed and
        /// keeps it listed. Neither uploads anything, and AddDocument returns false in both cases.
        /// </summary>
        [Theory]
        [InlineData(AskForConfirmationResult.NotConfirm, false, Status.Pending)]
        [InlineData(AskForConfirmationResult.Error, true, Status.Failed)]
        public async Task RefusedOrFailedConsentUploadsNoPdf(AskForConfirmationResult answer, bool listed, Status status)
        {
            var service = new ScriptedTranslate();
            using var caller = new Caller(service) { Consent = answer };
            var pdf = caller.NewDocument("b.pdf", "pdf");

            Assert.False(await caller.Scheduler.AddDocument(pdf));
            // The expected status can be set after AddDocument returns, so the test waits for it.
            await Caller.Until(() => pdf.Status.Status == status);

            Assert.Equal(listed, caller.Scheduler.Documents.Contains(pdf));
            Assert.Empty(service.Consents);
        }

        [Fact]
        public async Task TermbaseDirectionOfDetectedAndTargetLanguageIsSetBeforeTranslation()
        {
            var termbaseId = Guid.NewGuid();
            var service = new ScriptedTranslate("en-US");
            using var caller = new Caller(service, Glossary(termbaseId));

            await caller.Scheduler.AddDocument(caller.NewDocument("a.txt", "text", "de-DE", termbaseId));
            await caller.Message<DocumentTranslationCompleted>();

            // The service detects en-US and the target is de-DE. Of the directions de→en (1),
            // en→fr (2) and en→de (3), the expected id is 3, so matching is expected to ignore the
            // region.
            Assert.Equal(3, service.DictionaryIdAtStart);
        }

        /// <summary>
        /// With "fr" detected, there is no fr→de direction: the document fails as InvalidTermbase
        /// and its termbase id is cleared. With no detected language it fails as
        /// NoSourceLanguageDetected and keeps the id. No dictionary id is set in either case.
        /// </summary>
        [Theory]
        [InlineData("fr", DocumentErrorKind.InvalidTermbase, false)]
        [InlineData(null, DocumentErrorKind.NoSourceLanguageDetected, true)]
        public async Task TermbaseThatCannotApplyFailsTheDocument(string detectedLanguage, DocumentErrorKind kind, bool termbaseKept)
        {
            var termbaseId = Guid.NewGuid();
            using var caller = new Caller(new ScriptedTranslate(detectedLanguage), Glossary(termbaseId));
            var document = caller.NewDocument("a.txt", "text", "de", termbaseId);

            await caller.Scheduler.AddDocument(document);
            await caller.Message<DocumentTranslationStatistic>();

            Assert.Equal(kind, document.Status.DocumentError.Kind);
            Assert.Equal(termbaseKept, document.TermbaseId.HasValue);
            Assert.Null(document.TermbaseDictionaryId);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task CancelOrRemoveStopsRunningDocumentAndCancelsItOnServer(bool remove)
        {
            // The gate task is never completed, so the document keeps running until it is stopped.
            var service = new ScriptedTranslate { Gate = new TaskCompletionSource().Task };
            using var caller = new Caller(service);
            var document = caller.NewDocument("a.txt", "text");
            await caller.Scheduler.AddDocument(document);
            // Waits for the first status request, so the stop arrives while the document is
            // running on the service.
            await Caller.Until(() => service.StatusRequests > 0);

            if (remove)
            {
                caller.Scheduler.RemoveDocument(document);
            }
            else
            {
                caller.Scheduler.CancelDocument(document);
            }

            // Both paths are expected to cancel on the server, end in Cancelled, drop the document
            // from the list and publish nothing.
            await Caller.Until(() => service.CancelledIds.Contains(document.Id) && document.Status.Status == Status.Cancelled);
            Assert.DoesNotContain(document, caller.Scheduler.Documents);
            Assert.Empty(caller.Published);
        }

        [Fact]
        public async Task DocumentCancelledBeforeItsRunStartsIsCancelled()
        {
            using var caller = new Caller(new ScriptedTranslate());
            // A private event loop becomes the background scheduler. Its first queued item blocks
            // until release is set, so the document's run cannot start before CancelDocument.
            using var background = new EventLoopScheduler();
            using var release = new ManualResetEventSlim();
            caller.BackgroundScheduler = background;
            background.Schedule(release.Wait);
            var document = caller.NewDocument("a.txt", "text");

            await caller.Scheduler.AddDocument(document);
            caller.Scheduler.CancelDocument(document);
            // Released only after the cancel, so the run starts with the document already
            // cancelled.
            release.Set();

            await Caller.Until(() => document.Status.Status == Status.Cancelled);
            Assert.DoesNotContain(document, caller.Scheduler.Documents);
        }

        [Fact]
        public async Task CancellationInsideServiceErrorTakesCancelPath()
        {
            // A service error whose inner exception is a TaskCanceledException is expected to be
            // treated as a cancellation, not as a failure.
            var service = new ScriptedTranslate { StatusError = new DocumentTranslationException(DocumentErrorKind.TranslationFailed, new TaskCanceledException()) };
            using var caller = new Caller(service);
            var document = caller.NewDocument("a.txt", "text");

            await caller.Scheduler.AddDocument(document);

            await Caller.Until(() => service.CancelledIds.Contains(document.Id) && document.Status.Status == Status.Cancelled);
            Assert.DoesNotContain(document, caller.Scheduler.Documents);
            Assert.Empty(caller.Published);
        }

        /// <summary>
        /// The rows cover a missing file, an empty file, a limit of zero uploads, and two server
        /// failures with their codes. Only the server failures are expected to carry a measured
        /// time and the server's message and code. The team limit maps to the Unknown statistic
        /// kind.
        /// </summary>
        [Theory]
        [InlineData(null, 10, null, DocumentErrorKind.NonexistingDocument, DocumentTranslationStatisticErrorKind.NonExistingDocument, false)]
        [InlineData("", 10, null, DocumentErrorKind.FileHasZeroBytes, DocumentTranslationStatisticErrorKind.FileHasZeroBytes, false)]
        [InlineData("text", 0, null, DocumentErrorKind.QuotaLimitReached, DocumentTranslationStatisticErrorKind.QuotaLimitReached, false)]
        [InlineData("text", 10, "905_too_many_characters", DocumentErrorKind.TooManyCharacters, DocumentTranslationStatisticErrorKind.TooManyCharactersInSingleTranslation, true)]
        [InlineData("text", 10, "803_team_document_limit_reached", DocumentErrorKind.TeamQuotaLimitReached, DocumentTranslationStatisticErrorKind.Unknown, true)]
        public async Task FailureSetsMappedStatusAndPublishesStatistic(string content, int documentLimit, string serverCode, DocumentErrorKind kind, DocumentTranslationStatisticErrorKind statisticKind, bool timed)
        {
            // With a document limit of 0 the upload fails, which the third row expects as
            // QuotaLimitReached.
            var service = new ScriptedTranslate(documentLimit: documentLimit);
            if (serverCode != null)
            {
                // The service is set to answer status requests with this Failed status.
                service.Status = DocumentStatuses.Failed("failed on the server", serverCode, kind);
            }

            using var caller = new Caller(service);
            // A busy main scheduler still holds the server's Failed status when the run fails.
            caller.MainScheduler.Schedule(() => Thread.Sleep(200));
            var document = caller.NewDocument("a.txt", content, "de", formality: DocTransFormality.Informal);

            await caller.Scheduler.AddDocument(document);
            var statistic = await caller.Message<DocumentTranslationStatistic>();

            Assert.Equal(Status.Failed, document.Status.Status);
            Assert.Equal(kind, document.Status.DocumentError.Kind);
            Assert.Equal(serverCode ?? string.Empty, document.Status.DocumentError.DetailedErrorCode);
            Assert.Equal(serverCode != null, document.Status.DocumentError.Message == "failed on the server");
            Assert.Equal(DocumentTranslationStatisticKind.DocumentTranslationFailed, statistic.Kind);
            // The extension is expected without its dot.
            Assert.Equal("txt", statistic.Data.Extension);
            Assert.Equal("de", statistic.Data.TargetLanguage.Name);
            Assert.Equal(statisticKind, statistic.Data.ErrorKind);
            // The contents are ASCII, so the byte size equals the string length; a null content
            // means no file and a size of 0.
            Assert.Equal(content?.Length ?? 0, statistic.Data.FileSizeBytes);
            Assert.Equal(timed, statistic.Data.ElapsedTranslationTimeMillis.HasValue);
            Assert.Equal(DocTransStatisticFormality.Informal, statistic.Data.Formality);
            Assert.Equal(serverCode ?? string.Empty, statistic.Data.DetailedErrorCode);
        }

        [Fact]
        public async Task DocumentInProgressIsSkippedAndFinishedOneIsUploadedAgain()
        {
            var gate = new TaskCompletionSource();
            var service = new ScriptedTranslate { Gate = gate.Task };
            using var caller = new Caller(service);
            var document = caller.NewDocument("a.txt", "text");

            Assert.True(await caller.Scheduler.AddDocument(document));
            // A document still in progress is refused, and the gate keeps it in progress here.
            Assert.False(await caller.Scheduler.AddDocument(document));
            gate.SetResult();
            await caller.Message<DocumentTranslationCompleted>();
            var firstId = document.Id;

            // Once finished, the same document is accepted again and uploaded under a new id.
            Assert.True(await caller.Scheduler.AddDocument(document));
            await Caller.Until(() => caller.Published.Count == 2);
            Assert.Equal(2, service.Consents.Count);
            Assert.NotEqual(firstId, document.Id);
        }

        [Fact]
        public async Task InsertedDocumentsAreListedAndNotProcessed()
        {
            var service = new ScriptedTranslate();
            using var caller = new Caller(service);
            var inserted = new[] { caller.NewDocument("a.txt", "text"), caller.NewDocument("b.pdf", "pdf") };

            // Inserted documents are expected at the head of the list and to stay Waiting. The PDF
            // among them triggers no prompt, and neither document is uploaded.
            caller.Scheduler.InsertDocuments(inserted);
            await caller.Scheduler.AddDocument(caller.NewDocument("c.txt", "text"));
            await caller.Message<DocumentTranslationCompleted>();

            Assert.Equal(inserted, caller.Scheduler.Documents.Take(2));
            Assert.All(inserted, document => Assert.Equal(Status.Waiting, document.Status.Status));
            // Only c.txt reached the service.
            Assert.Single(service.Consents);
            Assert.Empty(caller.Prompts);
        }

        [Fact]
        public async Task QuotasComeFromTheService()
        {
            // A limit of 7, with nothing uploaded yet.
            using var caller = new Caller(new InMemoryDocumentTranslate(new CultureInfo("en"), 7));

            var quotas = await caller.Scheduler.GetQuotas(default);

            Assert.Equal(7, quotas.DocumentQuota.Limit);
            Assert.Equal(0, quotas.DocumentQuota.Count);
            // The stub's character quota is Quota(0, 0), which is expected to count as empty, like
            // the team quota's Quota.Empty.
            Assert.True(quotas.CharacterQuota.IsEmpty);
            Assert.True(quotas.TeamDocumentQuota.IsEmpty);
            // The stub's interval is the current UTC month, so the present moment lies inside it.
            Assert.InRange(DateTimeOffset.UtcNow, quotas.Interval.Begin, quotas.Interval.End);
        }

        /// <summary>
        /// Exactly one direction, en→de, matches. Its reverse (de→en) and one direction sharing its
        /// source (en→fr) sit beside it.
        /// </summary>
        static InMemoryGlossaryRequester Glossary(Guid termbaseId)
        {
            var termbase = new Termbase(new[]
            {
                new TermDictionaryInfo(1, new CultureInfo("de"), new CultureInfo("en")),
                new TermDictionaryInfo(2, new CultureInfo("en"), new CultureInfo("fr")),
                new TermDictionaryInfo(3, new CultureInfo("en"), new CultureInfo("de"))
            });
            return new InMemoryGlossaryRequester(new Dictionary<Guid, Termbase> { [termbaseId] = termbase });
        }
    }
}
