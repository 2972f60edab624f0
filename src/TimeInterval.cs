/*
 * Immutable pair of begin and end timestamps that rejects a begin later than its end and compares
 * by value. Equal begin and end are allowed, as in Empty, where both are DateTimeOffset.MinValue.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace DeepL.Models.DocumentTranslation
{
    /// <summary>Represents a begin and end timestamp.</summary>
    [ImmutableObject(true)]
    [DataObject]
    public sealed class TimeInterval : IEquatable<TimeInterval>
    {
        public TimeInterval(DateTimeOffset begin, DateTimeOffset end)
        {
            if (begin > end)
            {
                // The exception names end as the offending parameter, even though the check
                // compares both arguments.
                throw new ArgumentOutOfRangeException(nameof(end));
            }

            Begin = begin;
            End = end;
        }

        public DateTimeOffset Begin { get; }
        public DateTimeOffset End { get; }

        [NotNull]
        public static TimeInterval Empty { get; } = new TimeInterval(DateTimeOffset.MinValue, DateTimeOffset.MinValue);

        public override bool Equals(object obj) => obj is TimeInterval other && Equals(other);

        /// <summary>
        /// DateTimeOffset equality compares instants, so the same moment expressed in different
        /// offsets counts as equal.
        /// </summary>
        public bool Equals(TimeInterval other) => Begin == other.Begin && End == other.End;

        /// <summary>
        /// Because both parts are XORed, any interval whose Begin equals its End, Empty included,
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode() => Begin.GetHashCode() ^ End.GetHashCode();
    }
}
