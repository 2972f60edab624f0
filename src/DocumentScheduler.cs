/*
 * Runs document translations in the background and tracks them in an observable list. AddDocuments
 * puts each new document into the list and into the pending map with its own cancellation source,
 * then schedules Process on the work scheduler; PDFs first wait for a privacy prompt. Process
 * uploads the file, polls until it is analysed, checks the termbase direction, starts the
 * translation, polls until it is done and downloads the result. OnCompletion then reports success,
 * cancellation or error. Status changes made during this work are posted to the main scheduler,
 * while polling sleeps run on the work scheduler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Models.DocumentTranslation.Messages;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.Glossary;
using DeepL.Models.Statistics.Domain;
using DeepL.Utilities.Events;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.FileSystem;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Scheduling;

namespace DeepL.Models.DocumentTranslation
{
    internal class DocumentScheduler : IDocumentScheduler, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs the public read-only Documents view. Documents stay here after they finish; they
        /// leave only through RemoveDocument or a completed cancellation.
        /// </summary>
        readonly ObservableCollection<Document> allFiles = new ObservableCollection<Document>();
        /// <summary>
        /// Holds one entry per document that is still being processed. An entry here makes
        /// AddDocuments skip the document, and the entry is removed when the run completes or is
        /// cancelled.
        /// </summary>
        readonly ConcurrentDictionary<Document, Subscription> pending = new ConcurrentDictionary<Document, Subscription>();
        readonly IDocumentSchedulerSettings settings;
        readonly IEventPublisher events;
        readonly IDocumentTranslate documentTranslate;
        readonly IStopwatch stopwatch;
        readonly ILogger logger;
        readonly IGlossaryRequester glossaryRequester;
        readonly IPrivacyPolicyConfirm privacyPolicyConfirm;
        readonly DocumentTranslationExceptionMapper translationExceptionMapper = new DocumentTranslationExceptionMapper();
        readonly IFileSystem fileSystem;

        public DocumentScheduler(
            IDocumentTranslate documentTranslate, 
            IDocumentSchedulerSettings settings, 
            ILogger logger, 
            IEventPublisher events, 
            IStopwatch stopwatch, 
            IGlossaryRequester glossaryRequester, 
            IPrivacyPolicyConfirm privacyPolicyConfirm,
            IFileSystem fileSystem)
        {
            // The wrapper shows callers each change to allFiles but gives them no way to change
            // it.
            Documents = new ReadOnlyObservableCollection<Document>(allFiles);
            this.documentTranslate = documentTranslate;
            this.settings = settings;
            this.events = events;
            this.stopwatch = stopwatch;
            this.logger = logger;
            this.glossaryRequester = glossaryRequester;
            this.privacyPolicyConfirm = privacyPolicyConfirm;
            this.fileSystem = fileSystem;
        }

        public ReadOnlyObservableCollection<Document> Documents { get; }

        /// <summary>
        /// Read from the settings on each use, so polling and processing follow whatever background
        /// scheduler the settings currently hold.
        /// </summary>
        IScheduler WorkScheduler => settings.HaveBackgroundScheduler.BackgroundScheduler;

        /// <summary>
        /// Starts with an empty handler so that raising the event needs no null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Returns null until upload has set both Id and Key; the polling loops treat null as a
        /// Failed status and do not call the server.
        /// </summary>
        DocumentKey GetKey(Document document)
        {
            if (document.Id == null || document.Key == null)
            {
                return null;
            }

            return new DocumentKey
            {
                Id = document.Id,
                Key = document.Key
            };
        }

        /// <summary>
        /// The action is queued, not run at once, so a status written this way is not yet visible
        /// to the code that follows the call.
        /// </summary>
        void OnMainScheduler(Action action)
        {
            settings.HaveMainScheduler.MainScheduler.Schedule(action);
        }

        /// <summary>
        /// The whole pipeline runs on the work scheduler. Any exception ends the run, and
        /// OnCompletion is awaited in every case, so the pending entry is always released.
        /// </summary>
        async Task Process(Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel)
        {
            Exception relevantException = null;
            int? elapsedTranslationTimeMillis = null;

            try
            {
                await Upload(document, explicitPdfConsent, cancel);

                try
                {
                    // The timing covers only analysis, the termbase check, the start and the
                    // translation wait; upload and download are excluded. Because of the finally
                    // block, the time is recorded even when one of these steps throws. If Upload
                    // fails, the time stays null.
                    stopwatch.Start();
                    await WaitingForAnalysis(document, cancel);
                    await GetAndCheckTermbase(document, cancel);
                    await StartTranslation(document, cancel);
                    await WaitingForTranslation(document, cancel);
                }
                finally
                {
                    stopwatch.Stop();
                    elapsedTranslationTimeMillis = (int)stopwatch.Elapsed.TotalMilliseconds;
                }

                await Download(document, cancel);
            }
            catch (Exception exception)
            {
                logger.Warning("Could not translate document: {Exception}", exception);
                // Each step wraps its failures with the mapper. If the wrapped inner exception
                // shows a cancellation, it is replaced by a Cancelled
                // DocumentTranslationException, so OnCompletion takes the cancellation path and
                // not the error path.
                relevantException = TryGetInnerCancelledException(exception) ?? exception;
            }

            await OnCompletion(document, elapsedTranslationTimeMillis, relevantException);
        }

        async Task Upload(Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel)
        {
            // These two checks run before the try block, so their exceptions reach Process without
            // being mapped and carry no inner exception.
            if (!fileSystem.IsFileExists(document.FileName))
            {
                throw new DocumentTranslationException(DocumentErrorKind.NonexistingDocument);
            }
            if (fileSystem.GetFileSizeBytes(document.FileName) == 0)
            {
                throw new DocumentTranslationException(DocumentErrorKind.FileHasZeroBytes);
            }

            try
            {
                OnMainScheduler(() => document.Status = DocumentStatuses.Uploading());
                var file = new System.IO.FileInfo(document.FileName);

                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                using (var stream = new System.IO.FileStream(file.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
					var uploadResponseDto = await documentTranslate.UploadAsync(stream, document, explicitPdfConsent, cancel);
                    // Id and Key are set directly on this thread, not through the main scheduler,
                    // so the polling that follows can build a key at once.
                    document.Id = uploadResponseDto.Id;
                    document.Key = uploadResponseDto.Key;
                }
            }
            catch (Exception ex)
            {
                // Every failure, cancellation included, goes through MapUploadException; Process
                // later inspects the result's InnerException to recognise a cancellation.
                throw translationExceptionMapper.MapUploadException(ex);
            }
        }

        async Task WaitingForAnalysis(Document document, CancellationToken cancel)
        {
            try
            {
                // The loop ends when the document's status becomes Cancelled. That status arrives
                // through the main scheduler, so the check can lag behind a queued update. Each
                // pass sleeps first, so the first query comes one polling interval after upload.
                while (document.Status.Status != Status.Cancelled)
                {
                    await WorkScheduler.Sleep(settings.PollingIntervall, cancel);

                    var key = GetKey(document);
                    var status = key is null ? new DocumentStatus(Status.Failed) : await documentTranslate.GetStatusAsync(key, cancel);

                    // The new status is published through the main scheduler, while the checks
                    // below use the local copy so that they do not depend on when the queued
                    // update runs.
                    OnMainScheduler(() => document.Status = status);

                    if (status.Status == Status.Analysed)
                    {
                        // Set here on the work thread so that GetAndCheckTermbase, which runs
                        // next, can read it.
                        document.DetectedSourceLanguage = status.DetectedSourceLanguage;
                        return;
                    }

                    if (status.Status == Status.Failed)
                    {
                        throw new DocumentTranslationException(status.DocumentError);
                    }
                }

                // This is reached only when the loop ended on a Cancelled status; it becomes an
                // error so that the pipeline stops.
                if (document.Status.Status == Status.Cancelled)
                {
                    throw new DocumentTranslationException(DocumentErrorKind.Cancelled);
                }
            }
            catch (Exception exception)
            {
                throw translationExceptionMapper.MapAnalysisException(exception);
            }
        }

        async Task GetAndCheckTermbase(Document document, CancellationToken cancel)
        {
            // Without a termbase nothing is checked and TermbaseDictionaryId stays as it was.
            if (document.TermbaseId is null)
            {
                return;
            }

            try
            {
                if (document.DetectedSourceLanguage is null)
                {
                    throw new DocumentTranslationException(DocumentErrorKind.NoSourceLanguageDetected);
                }

                var termbase = await glossaryRequester.GetTermbase(document.TermbaseId.Value, cancel);
                // Takes the first dictionary whose languages match by two-letter ISO name,
                // ignoring case. For example, a detected "en-US" source and a "de-DE" target match
                // a dictionary from "en" to "de".
                var correctDirection = termbase.TermDictionaryInfos.FirstOrDefault(info =>
                    info.SourceLanguage.TwoLetterISOLanguageName.Equals(document.DetectedSourceLanguage.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase) &&
                    info.TargetLanguage.TwoLetterISOLanguageName.Equals(document.TargetLanguage.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase));
                
                if (correctDirection != null)
                {
                    document.TermbaseDictionaryId = correctDirection.Id;
                }
                else
                {
                    // TermbaseId is cleared before the throw, so if the same document is added
                    // again, it skips the termbase check.
                    document.TermbaseId = null;
                    throw new DocumentTranslationException(DocumentErrorKind.InvalidTermbase);
                }
            }
            catch (Exception exception)
            {
                throw translationExceptionMapper.MapTermbaseException(exception);
            }
        }

        async Task StartTranslation(Document document, CancellationToken cancel)
        {
            try
            {
                await documentTranslate.StartTranslation(document, cancel);
            }
            catch (Exception exception)
            {
                throw translationExceptionMapper.MapStartTranslationException(exception);
            }
        }

        async Task WaitingForTranslation(Document document, CancellationToken cancel)
        {
            try
            {
                // This works like the analysis loop, but the server may still report Analysed
                // here. In that case translation is started again and polling goes on.
                while (document.Status.Status != Status.Cancelled)
                {
                    await WorkScheduler.Sleep(settings.PollingIntervall, cancel);

                    var key = GetKey(document);
                    var status = key is null ? new DocumentStatus(Status.Failed) : await documentTranslate.GetStatusAsync(key, cancel);

                    OnMainScheduler(() => document.Status = status);

                    if (status.Status == Status.Analysed)
                    {
                        await StartTranslation(document, cancel);
                    }

                    // On Done, the loop returns and OnSuccess later reads the translated character
                    // count from this polled status.
                    if (status.Status == Status.Done)
                    {
                        return;
                    }

                    if (status.Status == Status.Failed)
                    {
                        throw new DocumentTranslationException(status.DocumentError);
                    }
                }

                if (document.Status.Status == Status.Cancelled)
                {
                    throw new DocumentTranslationException(DocumentErrorKind.Cancelled);
                }
            }
            catch (Exception exception)
            {
                throw translationExceptionMapper.MapWaitingException(exception);
            }
        }

        async Task Download(Document document, CancellationToken cancel)
        {
            // This reads the document's current status, which may still lag behind updates queued
            // on the main scheduler.
            if (document.Status.Status == Status.Cancelled)
            {
                throw new DocumentTranslationException(DocumentErrorKind.Cancelled);
            }

            try
            {
                var key = new DocumentKey
                {
                    Id = document.Id,
                    Key = document.Key
                };

                // File.Create creates the target file, or empties it if it exists, before any
                // bytes are received.
                using (var destination = System.IO.File.Create(document.TargetFileName))
                {
                    await documentTranslate.DownloadFileAsync(key, destination, cancel);
                }
            }
            catch (Exception exception)
            {
                throw translationExceptionMapper.MapDownloadException(exception);
            }
        }

        /// <summary>
        /// Only the immediate InnerException is examined. TaskCanceledException is listed before
        /// OperationCanceledException, its base type, and an RPC error with the Cancelled status
        /// code also counts as a cancellation. Any other inner exception, or none, gives null, and
        /// Process then keeps the original exception.
        /// </summary>
        DocumentTranslationException TryGetInnerCancelledException(Exception exception)
        {
            return exception.InnerException switch
                {
                    DocumentTranslationException e when e.DocumentErrorKind == DocumentErrorKind.Cancelled => e,
                    TaskCanceledException e => new DocumentTranslationException(DocumentErrorKind.Cancelled, e),
                    OperationCanceledException e => new DocumentTranslationException(DocumentErrorKind.Cancelled, e),
                    DocumentTranslationRpcException { StatusCode: RpcExceptionStatusCode.Cancelled } e => new DocumentTranslationException(DocumentErrorKind.Cancelled, e),
                    _ => null
                };
        }

        /// <summary>
        /// The action runs on the main scheduler after the polled statuses queued before it, so
        /// document.Status is then the last polled status. If that status is not Done, a Done
        /// status with the same character count replaces it. The completed event carries that count
        /// and the elapsed time.
        /// </summary>
        void OnSuccess(Document document, int? elapsedTranslationTimeMillis = null)
        {
            OnMainScheduler(
                () =>
                {
                    var charCountBeforeSetStatus = document.Status.TranslatedCharacterCount;
                    var latestStatus = document.Status;
                    if (latestStatus.Status != Status.Done || charCountBeforeSetStatus != latestStatus.TranslatedCharacterCount)
                        document.Status = DocumentStatuses.Done(charCountBeforeSetStatus);

                    events.Publish(new DocumentTranslationCompleted(document, charCountBeforeSetStatus, elapsedTranslationTimeMillis));
                });
        }

        /// <summary>
        /// The document is taken off the list before it is marked Cancelled; both happen on the
        /// main scheduler.
        /// </summary>
        void OnCancelled(Document document)
        {
            OnMainScheduler(
                () =>
                {
                    allFiles.Remove(document);
                    document.Status = DocumentStatuses.Cancelled();
                });
        }

        void OnError(Document document, Exception exception, int? elapsedTranslationTimeMillis = null)
        {
            // A Failed status that came from the server is kept, so its detailed error code is not
            // replaced by the exception text. It is checked on the main scheduler, after the polled
            // statuses queued there.
            DocumentStatus status = BuildFailedStatus(exception);
            OnMainScheduler(() =>
            {
                if (document.Status.Status != Status.Failed)
                {
                    document.Status = status;
                }
            });

            // Worked through: an IOException gives a Failed status with kind None and an empty
            // code, and the statistic kind Unknown.
            DocumentTranslationStatisticErrorKind statisticErrorKind = DetermineStatisticErrorKind(exception);

            // This second action is queued after the status update, so the detailed code it reads
            // is either the one just built or the one from a Failed status the server kept. The
            // file size is read when the action runs.
            OnMainScheduler(() =>
            {
                var documentTranslationStatisticData = new DocumentTranslationStatisticData(
                    document.Extension,
                    document.TargetLanguage,
                    statisticErrorKind,
                    fileSystem.GetFileSizeBytes(document.FileName),
                    elapsedTranslationTimeMillis,
                    formality: document.Formality.ToStatisticFormality(),
                    detailedErrorCode: document.Status.DocumentError?.DetailedErrorCode
                );

                var errorMessage = new DocumentTranslationStatistic(kind: DocumentTranslationStatisticKind.DocumentTranslationFailed, data: documentTranslationStatisticData);

                events.Publish(errorMessage);
            });
        }

        /// <summary>
        /// Only a DocumentTranslationException supplies a detailed code and a kind; any other
        /// exception keeps its message but gets an empty code and kind None.
        /// </summary>
        static DocumentStatus BuildFailedStatus(Exception exception)
        {
            var message = exception.Message;
            var detailedCode = (exception as DocumentTranslationException)?.DetailedErrorCode ?? string.Empty;
            var kind = (exception as DocumentTranslationException)?.DocumentErrorKind ?? DocumentErrorKind.None;
            return DocumentStatuses.Failed(message,
                detailedCode,
                kind
            );
        }

        /// <summary>
        /// Error kinds map by name, except TooManyCharacters, which maps to
        /// TooManyCharactersInSingleTranslation. Cancelled and any unlisted kind, and every
        /// exception that is not a DocumentTranslationException, map to Unknown.
        /// </summary>
        static DocumentTranslationStatisticErrorKind DetermineStatisticErrorKind(Exception exception)
        {
            return exception switch
            {
                DocumentTranslationException e => e.DocumentErrorKind switch
                {
                    DocumentErrorKind.NonexistingDocument => DocumentTranslationStatisticErrorKind.NonExistingDocument,
                    DocumentErrorKind.FileHasZeroBytes => DocumentTranslationStatisticErrorKind.FileHasZeroBytes,
                    DocumentErrorKind.FileTooBigForUpload => DocumentTranslationStatisticErrorKind.FileTooBigForUpload,
                    DocumentErrorKind.ExtensionNotAllowed => DocumentTranslationStatisticErrorKind.ExtensionNotAllowed,
                    DocumentErrorKind.QuotaLimitReached => DocumentTranslationStatisticErrorKind.QuotaLimitReached,
                    DocumentErrorKind.UnsupportedTargetLanguage => DocumentTranslationStatisticErrorKind.UnsupportedTargetLanguage,
                    DocumentErrorKind.LanguagesEqual => DocumentTranslationStatisticErrorKind.LanguagesEqual,
                    DocumentErrorKind.TooManyTranslationErrors => DocumentTranslationStatisticErrorKind.TooManyTranslationErrors,
                    DocumentErrorKind.TranslationFailed => DocumentTranslationStatisticErrorKind.TranslationFailed,
                    DocumentErrorKind.UploadFailed => DocumentTranslationStatisticErrorKind.UploadFailed,
                    DocumentErrorKind.DocumentSaveFailed => DocumentTranslationStatisticErrorKind.DocumentSaveFailed,
                    DocumentErrorKind.ExtensionNotSupported => DocumentTranslationStatisticErrorKind.ExtensionNotSupported,
                    DocumentErrorKind.InvalidTermbase => DocumentTranslationStatisticErrorKind.InvalidTermbase,
                    DocumentErrorKind.DownloadFailed => DocumentTranslationStatisticErrorKind.DownloadFailed,
                    DocumentErrorKind.TranslationNotAllowed => DocumentTranslationStatisticErrorKind.TranslationNotAllowed,
                    DocumentErrorKind.TooLargeParagraph => DocumentTranslationStatisticErrorKind.TooLargeParagraph,
                    DocumentErrorKind.PdfEncrypted => DocumentTranslationStatisticErrorKind.PdfEncrypted,
                    DocumentErrorKind.TooManyCharacters => DocumentTranslationStatisticErrorKind.TooManyCharactersInSingleTranslation,
                    DocumentErrorKind.FailedToOpenDocument => DocumentTranslationStatisticErrorKind.FailedToOpenDocument,
                    DocumentErrorKind.UnsupportedEncodingDetected => DocumentTranslationStatisticErrorKind.UnsupportedEncodingDetected,
                    _ => DocumentTranslationStatisticErrorKind.Unknown
                },
                _ => DocumentTranslationStatisticErrorKind.Unknown
            };
        }

        /// <summary>
        /// TryRemove makes this do nothing when CancelDocument has already taken the entry. It
        /// disposes the source but never signals it.
        /// </summary>
        void DisposeSubscription(Document document)
        {
            if (pending.TryRemove(document, out var subscription))
            {
                subscription.Dispose();
            }
        }

        /// <summary>
        /// The pending entry goes first, so the document can be added again, and CancelDocument no
        /// longer affects this run. The server is told to cancel only on the cancellation path,
        /// after the local removal has been queued.
        /// </summary>
        async Task OnCompletion(Document document, int? elapsedTranslationTimeMillis = null, Exception exception = null)
        {
            DisposeSubscription(document);

            if (exception == null)
            {
                OnSuccess(document, elapsedTranslationTimeMillis);
            }
            else
            {
                if (exception is DocumentTranslationException {DocumentErrorKind: DocumentErrorKind.Cancelled })
                {
                    OnCancelled(document);
                    await TryCancelDocumentOnServer(document);
                }
                else
                {
                    OnError(document, exception, elapsedTranslationTimeMillis);
                }
            }
        }

        /// <summary>
        /// This is skipped when the upload never returned an Id and Key. No cancellation token is
        /// passed, and a failure is only logged, so the local cancellation still stands.
        /// </summary>
        async Task TryCancelDocumentOnServer(Document document)
        {
            if (document.Key == null || document.Id == null)
            {
                return;
            }

            try
            {
                var key = new DocumentKey { Id = document.Id, Key = document.Key };
                await documentTranslate.CancelAsync(key);
            }
            catch (Exception exception)
            {
                logger.Warning("Exception during trying to cancel document on server for {Document}: {Exception}", document, exception);
            }
        }

        /// <summary>
        /// Owns one document's cancellation source; the pending map stores it until the run
        /// completes or is cancelled.
        /// </summary>
        sealed class Subscription : IDisposable
        {
            public CancellationTokenSource CancellationTokenSource { get; }

            public Subscription(CancellationTokenSource cancellationTokenSource)
            {
                CancellationTokenSource = cancellationTokenSource;
            }
            
            /// <summary>
            /// Cancel disposes the source right after signalling, so its Token must be read before
            /// this; a token read earlier still reports the cancel.
            /// </summary>
            public void Cancel()
            {
                CancellationTokenSource.Cancel();
                Dispose();
            }

            public void Dispose()
            {
                CancellationTokenSource.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the document was scheduled. It returns false for a document
        /// already pending, for a PDF the user declined, for a PDF whose consent check failed, and
        /// for a PDF removed during the prompt.
        /// </summary>
        public async Task<bool> AddDocument(Document document)
        {
            return (await AddDocuments(new List<Document>{document})).Any();
        }

        public async Task<IList<Document>> AddDocuments(IEnumerable<Document> documents)
        {
            var documentsAdded = new List<Document>();
            // A document still in pending is skipped, but a finished one can be added again
            // because OnCompletion has removed its entry.
            var filteredDocuments = documents.Where(doc => !pending.ContainsKey(doc)).ToList();
            if (!filteredDocuments.Any())
            {
                return documentsAdded;
            }

            foreach (var document in filteredDocuments)
            {
                // The old Id is cleared so that GetKey returns null until the new upload succeeds.
                document.Id = null;
                document.Status = DocumentStatuses.Pending();
            }

            // Non-PDF documents are scheduled at once with consent NotGiven, before any PDF prompt
            // appears.
            foreach (var otherDocument in filteredDocuments.Where(doc=> FileExtensions.GetExtension(doc.FileName) != FileExtensions.PdfExtension).ToList())
            {
                allFiles.Add(otherDocument);
                var cancellationSource = new CancellationTokenSource();
                pending.TryAdd(otherDocument,new Subscription(cancellationSource));
                // The token is read before scheduling, because Subscription.Cancel disposes the
                // source. The scheduled task is not awaited, so this method returns without
                // waiting for the translation.
                var cancel = cancellationSource.Token;

                WorkScheduler.ScheduleAsync(() => Process(otherDocument, DocumentTranslateExplicitPdfConsent.NotGiven, cancel));
                documentsAdded.Add(otherDocument);
            }

            var pdfDocuments = filteredDocuments.Where(doc => FileExtensions.GetExtension(doc.FileName) == FileExtensions.PdfExtension).ToList();
            if (pdfDocuments.Any())
            {
                // PDFs enter the list and the pending map before the prompt, so they are shown,
                // and can be removed or cancelled, while the user decides.
                foreach (var pdfDocument in pdfDocuments)
                {
                    allFiles.Add(pdfDocument);
                    var cancellationSource = new CancellationTokenSource();
                    pending.TryAdd(pdfDocument, new Subscription(cancellationSource));
                }

                var pdfConfirmResult = await privacyPolicyConfirm.AskUserForDataPrivacyConfirm();
                // Only an explicit Confirm sends Confirm consent; SilentConfirm still schedules
                // the documents, but with NotConfirm consent.
                var explicitPdfConsent = pdfConfirmResult == AskForConfirmationResult.Confirm ? DocumentTranslateExplicitPdfConsent.Confirm : DocumentTranslateExplicitPdfConsent.NotConfirm;
                switch (pdfConfirmResult)
                {
                    case AskForConfirmationResult.SilentConfirm:
                    case AskForConfirmationResult.Confirm:
                        foreach (var pdfDocument in pdfDocuments)
                        {
                            // Reuses the source created before the prompt; a document removed or
                            // cancelled during the prompt has no pending entry and is skipped.
                            if (!pending.TryGetValue(pdfDocument, out var subscription))
                            {
                                continue;
                            }

                            var cancel = subscription.CancellationTokenSource.Token;
                            WorkScheduler.ScheduleAsync(() => Process(pdfDocument, explicitPdfConsent, cancel));
                            documentsAdded.Add(pdfDocument);
                        }

                        break;
                    // When the user declines, each PDF is removed from the list, and its
                    // subscription is cancelled and dropped, so none is scheduled.
                    case AskForConfirmationResult.NotConfirm:
                    {
                        foreach (var pdfDocument in pdfDocuments)
                        {
                            RemoveDocument(pdfDocument);
                        }
                        break;
                    }
                    // On error the PDFs stay in the list, marked Failed, and are not scheduled.
                    // Their pending entries remain, so AddDocuments skips them until
                    // RemoveDocument or CancelDocument drops those entries.
                    case AskForConfirmationResult.Error:
                        OnMainScheduler(() =>
                        {
                            foreach (var pdfDocument in pdfDocuments)
                            {
                                pdfDocument.Status = DocumentStatuses.Failed("Error while retrieving pdf consent", string.Empty, DocumentErrorKind.TranslationFailed);
                            }
                        });
                        break;
                }
            }

            return documentsAdded;
        }

        /// <summary>
        /// Adds documents to the list only; nothing is scheduled and no pending entry is made, so
        /// these documents can later be passed to AddDocuments.
        /// </summary>
        public void InsertDocuments(IEnumerable<Document> documents)
        {
            foreach (var document in documents)
            {
                allFiles.Add(document);
            }
        }

        /// <summary>
        /// Removes the document directly, not through the main scheduler, and then cancels it if it
        /// is still pending.
        /// </summary>
        public void RemoveDocument(Document document)
        {
            allFiles.Remove(document);
            CancelDocument(document);
        }

        /// <summary>
        /// Signals the document's token and drops its entry; the running step then fails with a
        /// cancellation, and OnCompletion takes the cancellation path. A document that is not
        /// pending is left alone.
        /// </summary>
        public void CancelDocument(Document document)
        {
            if(pending.TryRemove(document, out var subscription))
            {
                subscription.Cancel();
            }
        }

        /// <summary>
        /// Forwards the request to the translation service without changing it.
        /// </summary>
        public async Task<Quotas> GetQuotas(CancellationToken cancel = default)
        {
            return await documentTranslate.GetQuotas(cancel);
        }
    }
}
