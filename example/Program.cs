/*
 * Command-line example that builds the library's container from console and in-memory
 * implementations and queues each supported file for translation into the language given first. It
 * then waits until every added document has a terminal status and a published outcome, and prints
 * the service's quotas. Status changes are printed as they happen, through each document's
 * PropertyChanged event. Main returns 2 when there are too few arguments and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.Glossary;
using DeepL.Utilities.Events;
using DeepL.Utilities.FileSystem;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Scheduling;
using Stubs;

namespace Example
{
    /// <summary>
    /// Translates the given files through the library, as a desktop program joins it, against the
    /// in-memory stand-in of the service.
    /// </summary>
    static class Program
    {
        static async Task<int> Main(string[] args)
        {
            // Exit code 2 reports a usage error before any container is built.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <target language> <file>...");
                return 2;
            }

            // An unknown culture name throws here, before anything is registered.
            var targetLanguage = new CultureInfo(args[0]);
            var publisher = new ConsoleEventPublisher();
            var builder = new ContainerBuilder();
            builder.RegisterModule<DocumentTranslationModule>();
            // The stub reports English as detected and accepts ten uploads: an English target
            // fails as languages-equal, and an eleventh upload is refused with ResourceExhausted.
            builder.RegisterInstance(new InMemoryDocumentTranslate(new CultureInfo("en"), 10)).As<IDocumentTranslate>();
            // The termbase map is empty, so any termbase id would be unknown; the documents
            // created below carry none.
            builder.RegisterInstance(new InMemoryGlossaryRequester(new Dictionary<Guid, Termbase>())).As<IGlossaryRequester>();
            builder.RegisterType<ConsoleLogger>().As<ILogger>();
            builder.RegisterInstance(publisher).As<IEventPublisher>();
            builder.RegisterType<ConsolePrivacyPolicyConfirm>().As<IPrivacyPolicyConfirm>();
            builder.RegisterType<SystemFileSystem>().As<IFileSystem>();
            builder.RegisterType<SystemStopwatch>().As<IStopwatch>();
            // One Schedulers object serves both interfaces. Because the container owns it,
            // disposing the container disposes its event-loop thread.
            builder.RegisterType<Schedulers>().As<IHaveMainScheduler>().As<IHaveBackgroundScheduler>().SingleInstance();
            // Disposed when Main returns, which also ends the main scheduler's thread.
            using var container = builder.Build();

            var scheduler = container.Resolve<IDocumentScheduler>();
            var supportedFileExtensions = container.Resolve<ISupportedFileExtensions>();
            var documents = new List<Document>();
            foreach (var fileName in args.Skip(1))
            {
                // Unsupported files are reported and never reach the scheduler.
                if (!supportedFileExtensions.IsFileDocumentTranslationSupported(fileName, true))
                {
                    Console.WriteLine($"Skipped {fileName}: not supported for document translation");
                    continue;
                }

                // Example: "docs/report.docx" with target "de" becomes "docs/report.de.docx".
                // GetDirectoryName can return null, and the empty string then makes Combine use
                // the bare file name.
                var targetFileName = Path.Combine(Path.GetDirectoryName(fileName) ?? string.Empty,
                    $"{Path.GetFileNameWithoutExtension(fileName)}.{args[0]}{Path.GetExtension(fileName)}");
                var document = new Document(fileName, targetLanguage, DateTimeOffset.Now, targetFileName, DocTransFormality.Unspecified);
                // Attached before AddDocuments, so the first status change is printed as well.
                document.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(Document.Status))
                    {
                        Console.WriteLine($"{document.DisplayName}: {Describe(document.Status)}");
                    }
                };
                documents.Add(document);
            }

            // The returned list can hold fewer documents than were passed, as the scheduler tests
            // show for refused PDFs; the wait below counts outcomes against this list.
            var added = await scheduler.AddDocuments(documents);
            // Done is set before the download, so the published outcome of each document is awaited too.
            while (publisher.Outcomes < added.Count || scheduler.Documents.ToList().Any(document => !IsFinished(document.Status.Status)))
            {
                // The loop has no timeout, so a document that never reaches Done, Failed or
                // Cancelled keeps the program waiting.
                await Task.Delay(50);
            }

            // The document quota holds the stub's upload count and its limit of ten. The character
            // count is summed by the stub each time a document reaches Done.
            var quotas = await scheduler.GetQuotas(CancellationToken.None);
            Console.WriteLine($"Document quota: {quotas.DocumentQuota.Count} of {quotas.DocumentQuota.Limit}");
            Console.WriteLine($"Characters translated: {quotas.CharacterQuota.Count}");
            Console.WriteLine($"Quota interval: {quotas.Interval.Begin:yyyy-MM-dd} to {quotas.Interval.End:yyyy-MM-dd}");
            return 0;
        }

        /// <summary>
        /// These are the terminal states that end the wait loop; any other status keeps it polling.
        /// </summary>
        static bool IsFinished(Status status) => status == Status.Done || status == Status.Failed || status == Status.Cancelled;

        /// <summary>
        /// Example: a Failed status with a QuotaLimitReached error prints "Failed
        /// (QuotaLimitReached)". A Done status without a character count falls to the default arm
        /// and prints "Done".
        /// </summary>
        static string Describe(DocumentStatus status) => status.Status switch
        {
            Status.Failed => $"Failed ({status.DocumentError?.Kind})",
            Status.Done when status.TranslatedCharacterCount.HasValue => $"Done ({status.TranslatedCharacterCount} characters)",
            _ => status.Status.ToString()
        };
    }
}
