// Stand-in for the glossary service, not the service: it serves the termbases it was given.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.Glossary;

namespace Stubs
{
    public sealed class InMemoryGlossaryRequester : IGlossaryRequester
    {
        readonly IReadOnlyDictionary<Guid, Termbase> termbases;

        public InMemoryGlossaryRequester(IReadOnlyDictionary<Guid, Termbase> termbases)
        {
            this.termbases = termbases;
        }

        public Task<Termbase> GetTermbase(Guid termbaseId, CancellationToken cancel = default)
        {
            cancel.ThrowIfCancellationRequested();
            return termbases.TryGetValue(termbaseId, out var termbase)
                ? Task.FromResult(termbase)
                : throw new KeyNotFoundException($"No termbase {termbaseId}");
        }
    }
}
