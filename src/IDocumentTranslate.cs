using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.Glossary;
using DeepL.Models.Account;

namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Server operations for one document's lifecycle: upload, start, status polling, download and
    /// cancel. Every call can end in cancellation or a server communication error.
    /// </summary>
    public interface IDocumentTranslate : IDisposable
    {
        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task DownloadFileAsync(DocumentKey documentKey, Stream destination, CancellationToken cancel = default);

        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task<DocumentStatus> GetStatusAsync(DocumentKey documentKey, CancellationToken cancel = default);

        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task<DocumentKey> UploadAsync(Stream source, Document document, DocumentTranslateExplicitPdfConsent explicitPdfConsent, CancellationToken cancel = default);

        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task StartTranslation(Document document, CancellationToken cancel = default);

        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task CancelAsync(DocumentKey documentKey, CancellationToken cancel = default);

        /// <exception cref="OperationCanceledException">This operation was cancelled.</exception>
        /// <exception cref="RpcException">There was an error communicating with the server.</exception>
        Task<Quotas> GetQuotas(CancellationToken cancel = default);
    }
}
