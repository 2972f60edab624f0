/*
 * Fetches a termbase by id, asynchronously, with optional cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.Models.Glossary
{
    public interface IGlossaryRequester
    {
        Task<Termbase> GetTermbase(Guid termbaseId, CancellationToken cancel = default);
    }
}
