using System;
using System.Globalization;
using JetBrains.Annotations;

namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Equality compares only Status, so two failures with different errors count as equal. Equals
    /// returns false when given null.
    /// </summary>
    public sealed class DocumentStatus : IEquatable<DocumentStatus>
    {
        /// <summary>
        /// These properties are excluded from automatic change notification by the weaving
        /// attribute.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        public Status Status { get; set; }

        /// <summary>
        /// The estimated translation time remaining. If zero then the time
        /// could not be estimated at the moment. If the document has already been
        /// translated, then Status is Done and RemainingTime is set to zero.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        public TimeSpan Remaining { get; set; }

        /// <summary>Amount of translated characters.</summary>
        public int? TranslatedCharacterCount { get; set; }

        /// <summary>
        /// Describes what went wrong when the operation failed.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [CanBeNull]
        public DocumentError DocumentError { get; set; }

        /// <summary>
        /// Automatically detected culture of document.
        /// </summary>
        [CanBeNull]
        public CultureInfo DetectedSourceLanguage { get; set; }
        public DocumentStatus()
        { }
        /// <summary>
        /// Leaves Remaining at zero, which the Remaining summary reads as "not estimated".
        /// </summary>
        public DocumentStatus(Status status)
        {
            Status = status;
        }

        /// <summary>
        /// GetHashCode is not overridden to match, so hashed collections do not group statuses by
        /// Status.
        /// </summary>
        public bool Equals(DocumentStatus other) => other != null && Status == other.Status;
        
        public override string ToString() => Status.ToString();
     
    }
}
