/*
 * Wraps a Stopwatch. Start restarts it from zero, so Elapsed covers only the time since the latest
 * Start.
 */
using System;
using System.Diagnostics;
using DeepL.Models.DocumentTranslation;

namespace Example
{
    sealed class SystemStopwatch : IStopwatch
    {
        readonly Stopwatch stopwatch = new Stopwatch();

        public void Start() => stopwatch.Restart();

        public void Stop() => stopwatch.Stop();

        public TimeSpan Elapsed => stopwatch.Elapsed;
    }
}
