/*
 * Implements IDocumentTranslate by passing calls on to an InMemoryDocumentTranslate while
 * recording PDF consents, cancelled ids, the dictionary id seen at start and the number of status
 * requests. Tests steer status polling through Gate, StatusError and Status. The recorded values
 * live in concurrent queues and are counted with Interlocked and Volatile, so a test can read them
 * while calls run on other threads.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Stubs;

namespace DeepL.Models.DocumentTranslation.Tests
{
    /// <summary>
    /// Test double of the service: it hands on to the in-memory stand-in, records what it is
    /// asked, and gives the answers or errors that a test sets.
    /// </summary>
    sealed class ScriptedTranslate : IDocumentTranslate
    {
        readonly InMemoryDocumentTranslate service;
        int statusRequests;

        public ScriptedTranslate(string detectedLanguage = "en", int documentLimit = 10)
        {
            // A null language is passed on as a null culture, because new CultureInfo(null) would
            // throw.
            service = new InMemoryDocumentTranslate(detectedLanguage is null ? null : new CultureInfo(detectedLanguage), documentLimit);
        }

        public ConcurrentQueue<DocumentTranslateExplicitPdfConsent> Consents { get; } = new ConcurrentQueue<DocumentTranslateExplicitPdfConsent>();
        public ConcurrentQueue<string> CancelledIds { get; } = new ConcurrentQueue<string>();
        /// <summary>
        /// Volatile.Read pairs with the Interlocked.Increment in GetStatusAsync, so a test thread
        /// sees the latest count.
        /// </summary>
        public int StatusRequests => Volatile.Read(ref statusRequests);
        public int? DictionaryIdAtStart { get; private set; }

        /// <summary>Status requests wait for it.</summary>
        public Task Gate { get; set; } = Task.CompletedTask;
        public Exception StatusError { get; set; }
        public DocumentStatus Status { get; set; }

        public Task<DocumentKey> UploadAsync(Stream source, Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel = default)
        {
            Consents.Enqueue(explicitPdfConsent);
            return service.UploadAsync(source, document, explicitPdfConsent, cancel);
        }

        public async Task<DocumentStatus> GetStatusAsync(DocumentKey documentKey, CancellationToken cancel = default)
        {
            // The request is counted before waiting on Gate, so a test can tell that a poll has
            // arrived while the Gate still holds it.
            Interlocked.Increment(ref statusRequests);
            // Passing the token to WaitAsync lets cancellation end the wait even if Gate never
            // completes.
            await Gate.WaitAsync(cancel);
            // A set StatusError is thrown first. Otherwise a scripted Status is returned, and only
            // when neither is set does the in-memory service answer.
            return StatusError is null ? Status ?? await service.GetStatusAsync(documentKey, cancel) : throw StatusError;
        }

        public Task StartTranslation(Document document, CancellationToken cancel = default)
        {
            // Records the dictionary id at the moment translation starts, so a test can check what
            // was set before this call.
            DictionaryIdAtStart = document.TermbaseDictionaryId;
            return service.StartTranslation(document, cancel);
        }

        public Task DownloadFileAsync(DocumentKey documentKey, Stream destination, CancellationToken cancel = default) =>
            service.DownloadFileAsync(documentKey, destination, cancel);

        public Task CancelAsync(DocumentKey documentKey, CancellationToken cancel = default)
        {
            CancelledIds.Enqueue(documentKey.Id);
            return service.CancelAsync(documentKey, cancel);
        }

        public Task<Quotas> GetQuotas(CancellationToken cancel = default) => service.GetQuotas(cancel);

        public void Dispose() => service.Dispose();
    }
}
