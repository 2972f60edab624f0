/*
 * Writes warnings to standard error: the template, then its values joined with commas.
 */
using System;
using DeepL.Utilities.Logging;

namespace Example
{
    sealed class ConsoleLogger : ILogger
    {
        public void Warning(string messageTemplate, params object[] values) =>
            Console.Error.WriteLine($"warning: {messageTemplate} {string.Join(", ", values)}");
    }
}
