/*
 * Contract for a component that exposes an observable, read-only list of documents. It lets
 * callers add, insert, remove or cancel documents, fetch quotas, and observe property changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.Models.DocumentTranslation
{
    public interface IDocumentScheduler : INotifyPropertyChanged
    {
        ReadOnlyObservableCollection<Document> Documents { get; }

        Task<IList<Document>> AddDocuments(IEnumerable<Document> documents);
        Task<bool> AddDocument(Document document);
        void InsertDocuments(IEnumerable<Document> document);
        void RemoveDocument(Document document);
        void CancelDocument(Document document);
        Task<Quotas> GetQuotas(CancellationToken cancel);
    }
}
