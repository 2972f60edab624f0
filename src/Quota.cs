/*
 * Immutable pair of a limit and a used count.
 */
using System.ComponentModel;
using JetBrains.Annotations;

namespace DeepL.Models.DocumentTranslation
{
    [ImmutableObject(true)]
    [DataObject]
    public sealed class Quota
    {
        public long Count { get; }
        public long Limit { get; }

        /// <summary>
        /// True only when both values are zero, as in Empty; a count of zero with a non-zero limit
        /// is not empty.
        /// </summary>
        public bool IsEmpty => Count == 0 && Limit == 0;

        /// <summary>
        /// The limit comes first and the count second, the reverse of the property order.
        /// </summary>
        public Quota(long limit, long count)
        {
            Limit = limit;
            Count = count;
        }

        /// <summary>Default quota.</summary>
        [NotNull]
        public static Quota Empty { get; } = new Quota(0, 0);
    }
}
