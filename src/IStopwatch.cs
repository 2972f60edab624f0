using System;

namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Measures the translation time of a document; Start begins a new measurement.
    /// </summary>
    public interface IStopwatch
    {
        void Start();
        void Stop();
        TimeSpan Elapsed { get; }
    }
}
