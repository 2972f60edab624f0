/*
 * Immutable snapshot of the document, character and team document quotas, together with their time
 * interval and the team status. Empty combines TimeInterval.Empty, the default TeamStatus and
 * three Quota.Empty values.
 */
using DeepL.Models.Account;
using JetBrains.Annotations;
using System;
using System.ComponentModel;

namespace DeepL.Models.DocumentTranslation
{
    [ImmutableObject(true)]
    [DataObject]
    public sealed class Quotas
    {
        [NotNull]
        public Quota DocumentQuota { get; }
        [NotNull]
        public Quota CharacterQuota { get; }
        [NotNull]
        public Quota TeamDocumentQuota { get; }
        [NotNull]
        public TimeInterval Interval { get; }
        [NotNull]
        public TeamStatus TeamStatus { get; }

        /// <summary>
        /// A null interval throws ArgumentNullException. The other arguments are stored exactly as
        /// passed, without any checks.
        /// </summary>
        public Quotas(TimeInterval interval, TeamStatus teamStatus, Quota documentQuota, Quota characterQuota, Quota teamDocumentQuota)
        {
            Interval = interval ?? throw new ArgumentNullException(nameof(interval));
            TeamStatus = teamStatus;
            DocumentQuota = documentQuota;
            CharacterQuota = characterQuota;
            TeamDocumentQuota = teamDocumentQuota;
        }

        /// <summary>Default quota.</summary>
        [NotNull]
        public static Quotas Empty { get; } = new Quotas(TimeInterval.Empty, default, Quota.Empty, Quota.Empty, Quota.Empty);
    }
}
