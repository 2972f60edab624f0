using System;

namespace DeepL.Models.DocumentTranslation
{
    internal static class Constants
    {
        /// <summary>
        /// How often the scheduler asks the server for a document's status.
        /// </summary>
        public static readonly TimeSpan DocTransSchedulerInterval = TimeSpan.FromSeconds(1);
    }
}
