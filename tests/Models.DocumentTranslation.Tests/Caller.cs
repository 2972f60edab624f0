/*
 * Test harness that implements the caller-side interfaces itself and registers itself for each of
 * them. One object therefore records published messages, answers the PDF consent prompt, times
 * translations, reads the real file system, and supplies the schedulers and a 5 ms polling
 * interval. Tests create documents in its private temporary folder, watch statuses with Track, and
 * wait with Until or Message. Dispose stops the main event loop and deletes the folder with
 * everything in it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Autofac;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Models.DocumentTranslation.Pdf;
using DeepL.Models.Glossary;
using DeepL.Models.Messages;
using DeepL.Utilities.Events;
using DeepL.Utilities.FileSystem;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Scheduling;
using Stubs;

namespace DeepL.Models.DocumentTranslation.Tests
{
    /// <summary>
    /// The test's side of the library: it joins the module as a caller does, hands in its own
    /// implementations, and keeps what it is told in a folder of its own.
    /// </summary>
    sealed class Caller : ILogger, IEventPublisher, IFileSystem, IStopwatch, IHaveMainScheduler, IHaveBackgroundScheduler, IPrivacyPolicyConfirm, IDocumentSchedulerSettingsConstant, IDisposable
    {
        /// <summary>
        /// The single thread used as the main scheduler; a test can queue work on it to keep it
        /// busy.
        /// </summary>
        readonly EventLoopScheduler mainScheduler = new EventLoopScheduler();
        readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// One folder per instance keeps the files of different Caller objects apart.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public Caller(IDocumentTranslate service, IGlossaryRequester glossary = null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<DocumentTranslationModule>();
            builder.RegisterInstance(service).As<IDocumentTranslate>();
            // When no glossary is given, an empty one is used, so the requester throws
            // KeyNotFoundException for any termbase id.
            builder.RegisterInstance(glossary ?? new InMemoryGlossaryRequester(new Dictionary<Guid, Termbase>())).As<IGlossaryRequester>();
            // ExternallyOwned keeps the container from disposing this object; the test's using
            // statement disposes it instead.
            builder.RegisterInstance(this).As<ILogger>().As<IEventPublisher>().As<IFileSystem>().As<IStopwatch>()
                .As<IHaveMainScheduler>().As<IHaveBackgroundScheduler>().As<IPrivacyPolicyConfirm>().As<IDocumentSchedulerSettingsConstant>()
                .ExternallyOwned();
            Scheduler = builder.Build().Resolve<IDocumentScheduler>();
        }

        public IDocumentScheduler Scheduler { get; }

        /// <summary>
        /// A concurrent queue, because messages can be enqueued by scheduler threads while the test
        /// thread reads them.
        /// </summary>
        public ConcurrentQueue<Message> Published { get; } = new ConcurrentQueue<Message>();

        /// <summary>
        /// Defaults to Confirm, so PDFs are uploaded unless a test sets another answer.
        /// </summary>
        public AskForConfirmationResult Consent { get; set; } = AskForConfirmationResult.Confirm;

        /// <summary>What the user does while the consent prompt is open.</summary>
        public Action DuringPrompt { get; set; } = () => { };

        /// <summary>The names in Documents at each consent prompt.</summary>
        public ConcurrentQueue<string[]> Prompts { get; } = new ConcurrentQueue<string[]>();

        /// <summary>A document whose file holds the content, or is missing where the content is null.</summary>
        public Document NewDocument(string name, string content, string targetLanguage = "de", Guid? termbaseId = null, DocTransFormality formality = DocTransFormality.Unspecified)
        {
            // All documents of one Caller share the folder, so a second document with the same
            // name overwrites the first file.
            var path = Path.Combine(folder, name);
            if (content != null)
            {
                File.WriteAllText(path, content);
            }

            // The target sits in the same folder: "a.txt" becomes "translated.a.txt".
            return new Document(path, new CultureInfo(targetLanguage), DateTimeOffset.Now, Path.Combine(folder, "translated." + name), formality, termbaseId);
        }

        /// <summary>Every status that the document is given from now on.</summary>
        public static ConcurrentQueue<Status> Track(Document document)
        {
            var statuses = new ConcurrentQueue<Status>();
            // The handler is never detached, so it records every change for the document's
            // lifetime.
            document.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Document.Status))
                {
                    statuses.Enqueue(document.Status.Status);
                }
            };
            return statuses;
        }

        public static async Task Until(Func<bool> condition)
        {
            // Checks the condition before the clock, every 5 ms, and throws TimeoutException only
            // after 10 seconds without success.
            var timeout = Stopwatch.StartNew();
            while (!condition())
            {
                if (timeout.Elapsed > TimeSpan.FromSeconds(10))
                {
                    throw new TimeoutException("The scheduler did not get there in time.");
                }

                await Task.Delay(5);
            }
        }

        public async Task<T> Message<T>() where T : Message
        {
            // Returns the first published message of type T. Messages of other types are skipped,
            // and later messages of type T are ignored.
            await Until(() => Published.OfType<T>().Any());
            return Published.OfType<T>().First();
        }

        /// <summary>
        /// Warnings are discarded.
        /// </summary>
        public void Warning(string messageTemplate, params object[] values)
        {
        }

        public void Publish(Message message) => Published.Enqueue(message);

        public bool IsFileExists(string path) => File.Exists(path);

        public long GetFileSizeBytes(string path) => File.Exists(path) ? new FileInfo(path).Length : 0;

        /// <summary>
        /// Restart, so each run is timed from zero.
        /// </summary>
        public void Start() => stopwatch.Restart();

        public void Stop() => stopwatch.Stop();

        public TimeSpan Elapsed => stopwatch.Elapsed;

        public IScheduler MainScheduler => mainScheduler;

        /// <summary>
        /// Settable, so a test can install a scheduler it controls and hold back the document's
        /// run.
        /// </summary>
        public IScheduler BackgroundScheduler { get; set; } = TaskPoolScheduler.Default;

        /// <summary>
        /// 5 ms keeps status polling fast during tests.
        /// </summary>
        public TimeSpan PollingInterval => TimeSpan.FromMilliseconds(5);

        public Task<AskForConfirmationResult> AskUserForDataPrivacyConfirm()
        {
            // The snapshot is taken before DuringPrompt runs, so a removal made during the prompt
            // does not appear in it.
            Prompts.Enqueue(Scheduler.Documents.Select(document => document.DisplayName).ToArray());
            DuringPrompt();
            return Task.FromResult(Consent);
        }

        public void Dispose()
        {
            mainScheduler.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
