// Stand-in for the document translation service, not the service: it keeps uploads in memory,
// reports one fixed language as detected, and its "translation" is the original content.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.Account;
using DeepL.Models.DocumentTranslation;

namespace Stubs
{
    public sealed class InMemoryDocumentTranslate : IDocumentTranslate
    {
        readonly Dictionary<string, StoredDocument> documents = new Dictionary<string, StoredDocument>();
        readonly CultureInfo detectedLanguage;
        readonly int documentLimit;
        int documentsUploaded;
        long charactersTranslated;

        public InMemoryDocumentTranslate(CultureInfo detectedLanguage, int documentLimit)
        {
            this.detectedLanguage = detectedLanguage;
            this.documentLimit = documentLimit;
        }

        public async Task<DocumentKey> UploadAsync(Stream source, Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel = default)
        {
            var content = new MemoryStream();
            await source.CopyToAsync(content, cancel);
            var key = new DocumentKey { Id = Guid.NewGuid().ToString("N"), Key = Guid.NewGuid().ToString("N") };
            lock (documents)
            {
                if (documentsUploaded >= documentLimit)
                {
                    throw new DocumentTranslationRpcException(RpcExceptionStatusCode.ResourceExhausted, string.Empty, null);
                }

                documentsUploaded++;
                documents[key.Id] = new StoredDocument(key.Key, content.ToArray());
            }

            return key;
        }

        public Task<DocumentStatus> GetStatusAsync(DocumentKey documentKey, CancellationToken cancel = default)
        {
            cancel.ThrowIfCancellationRequested();
            lock (documents)
            {
                var stored = Find(documentKey.Id, documentKey.Key);
                if (stored is null)
                {
                    return Task.FromResult(DocumentStatuses.Failed("No such document", string.Empty, DocumentErrorKind.NonexistingDocument));
                }

                stored.Status = stored.Status.Status switch
                {
                    Status.Waiting => DocumentStatuses.Analysing(),
                    Status.Analysing => DocumentStatuses.Analysed(detectedLanguage),
                    Status.Analysed when stored.LanguagesEqual => DocumentStatuses.Failed("Source and target language are equal", string.Empty, DocumentErrorKind.LanguagesEqual),
                    Status.Analysed when stored.TranslationStarted => DocumentStatuses.Translating(),
                    Status.Translating => Translated(stored),
                    _ => stored.Status
                };
                return Task.FromResult(stored.Status);
            }
        }

        public Task StartTranslation(Document document, CancellationToken cancel = default)
        {
            cancel.ThrowIfCancellationRequested();
            lock (documents)
            {
                var stored = Find(document.Id, document.Key) ?? throw new DocumentTranslationRpcException();
                stored.TranslationStarted = true;
                stored.LanguagesEqual = document.TargetLanguage.TwoLetterISOLanguageName == detectedLanguage?.TwoLetterISOLanguageName;
            }

            return Task.CompletedTask;
        }

        public async Task DownloadFileAsync(DocumentKey documentKey, Stream destination, CancellationToken cancel = default)
        {
            byte[] content;
            lock (documents)
            {
                var stored = Find(documentKey.Id, documentKey.Key);
                if (stored?.Status.Status != Status.Done)
                {
                    throw new DocumentTranslationRpcException();
                }

                content = stored.Content;
            }

            await destination.WriteAsync(content, cancel);
        }

        public Task CancelAsync(DocumentKey documentKey, CancellationToken cancel = default)
        {
            lock (documents)
            {
                if (Find(documentKey.Id, documentKey.Key) != null)
                {
                    documents.Remove(documentKey.Id);
                }
            }

            return Task.CompletedTask;
        }

        public Task<Quotas> GetQuotas(CancellationToken cancel = default)
        {
            var now = DateTimeOffset.UtcNow;
            var month = new DateTimeOffset(now.Year, now.Month, 1, 0, 0, 0, TimeSpan.Zero);
            lock (documents)
            {
                return Task.FromResult(new Quotas(new TimeInterval(month, month.AddMonths(1)), default(TeamStatus),
                    new Quota(documentLimit, documentsUploaded), new Quota(0, charactersTranslated), Quota.Empty));
            }
        }

        public void Dispose()
        {
        }

        StoredDocument Find(string id, string key) =>
            id != null && documents.TryGetValue(id, out var stored) && stored.Key == key ? stored : null;

        DocumentStatus Translated(StoredDocument stored)
        {
            var characters = Encoding.UTF8.GetString(stored.Content).Length;
            charactersTranslated += characters;
            return DocumentStatuses.Done(characters);
        }

        sealed class StoredDocument
        {
            public string Key { get; }
            public byte[] Content { get; }
            public DocumentStatus Status { get; set; } = DocumentStatuses.Waiting();
            public bool TranslationStarted { get; set; }
            public bool LanguagesEqual { get; set; }

            public StoredDocument(string key, byte[] content)
            {
                Key = key;
                Content = content;
            }
        }
    }
}
