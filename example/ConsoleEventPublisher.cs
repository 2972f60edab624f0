/*
 * Writes completion and failure-statistic messages to the console and counts every published
 * message, whatever its type, in a counter that Main polls to learn when each added document has
 * reported its outcome.
 */
using System;
using System.Threading;
using DeepL.Models.DocumentTranslation.Messages;
using DeepL.Models.Messages;
using DeepL.Models.Statistics.Domain;
using DeepL.Utilities.Events;

namespace Example
{
    /// <summary>
    /// Prints each published message and counts the outcomes: a completion or a failure statistic.
    /// </summary>
    sealed class ConsoleEventPublisher : IEventPublisher
    {
        /// <summary>
        /// Written only through Interlocked and read through Volatile, so a poller on another
        /// thread sees each increment.
        /// </summary>
        int outcomes;

        public int Outcomes => Volatile.Read(ref outcomes);

        public void Publish(Message message)
        {
            switch (message)
            {
                case DocumentTranslationCompleted completed:
                    Console.WriteLine($"Completed {completed.Document.FileName}: {completed.TranslatedCharacterCount} characters in {completed.ElapsedTranslationTimeMillis} ms");
                    break;
                case DocumentTranslationStatistic statistic:
                    Console.WriteLine($"Failure statistic: {statistic.Data.ErrorKind}, detailed code '{statistic.Data.DetailedErrorCode}'");
                    break;
            }

            // Messages that match neither case are counted too, so Outcomes is the number of
            // published messages.
            Interlocked.Increment(ref outcomes);
        }
    }
}
