/*
 * Gives the program's parts one entry point to the documents. Every storage call is passed to an
 * adapter that the Adapter property picks again from the settings at each call. The links between
 * documents and accounting circles are read and deleted through the model facade. The methods
 * ending in LoadNew call Load on the links first, while the others work with what GetAvailable
 * returns at that moment. FindLink serves both lookups that start from a document, so a document
 * stored here and one known only by its external id are found the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using Constants = BellaZo.Documents.Lib.Constants;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Documents.Facade
{
    /// <summary>
    /// The documents as the program's parts use them: the storage is the adapter named by the
    /// setting BellaZo.Documents.Dms.Adapter.Name (read at each call), else the default adapter
    /// (the program's own); the links between documents and circles are the model's
    /// AccountingCircleLink.
    /// </summary>
    public sealed class PluginFacade : Plugin, IPluginFacade
    {
        [Requirement]
        public IPluginAdapterSelector PluginAdapterSelector { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

        private IPluginAdapter Adapter
        {
            get
            {
                // The setting is read on every access, so a changed setting takes effect at the
                // next call. A null, empty or blank name such as "  " falls back to the default
                // adapter.
                var name = PluginSettingsManagement.GetValue(Constants.SETTING_DMS_ADAPTER_NAME);
                return string.IsNullOrWhiteSpace(name) ? PluginAdapterSelector.GetDefaultAdapter() : PluginAdapterSelector.GetAdapter(name);
            }
        }

        /// <summary>
        /// Every member below that reads links goes through this property, so no member keeps its
        /// own copy of the links between calls.
        /// </summary>
        private IEnumerable<AccountingCircleLink> Links => PluginModelFacade.GetAvailable<AccountingCircleLink>();

        /// <summary>
        /// The storage members from here on only pass their arguments to the adapter chosen for
        /// this call; the checks and results are the adapter's.
        /// </summary>
        public Task Create(Folder folder) => Adapter.Create(folder);

        public Task<int> Create(DocumentInfo document, byte[] data, Func<int, int, bool> progress) => Adapter.Create(document, data, progress);

        public Task DeleteDocument(DocumentInfo document) => Adapter.DeleteDocument(document);

        /// <summary>
        /// Deletes the links of the circle (the document stays).
        /// </summary>
        public void DeleteDocumentLink(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            // ToArray takes the matching links at once, so Delete gets a fixed array, and Any
            // skips the Delete call when the circle has no links.
            var links = Links.Where(l => l.IdAccountingCircle == accountingCircle.Id).ToArray();
            if (links.Any())
            {
                PluginModelFacade.Delete(links);
            }
        }

        public Task<bool> DeleteFolder(Folder folder) => Adapter.DeleteFolder(folder);

        public IEnumerable<AccountingCircle> GetAccountingCirclesLinkedToDocument(AccountingCircle[] accountingCircles)
        {
            // The linked ids go into a set once, so each input circle is checked in constant time.
            // The result keeps the input order and any duplicates, and it leaves out circles
            // without a link.
            var linked = new HashSet<int>(Links.Select(l => l.IdAccountingCircle));
            return accountingCircles.Where(c => linked.Contains(c.Id)).ToList();
        }

        public Task<byte[]> GetDocument(DocumentInfo document, Func<int, int> progress) => Adapter.GetDocument(document, progress);

        /// <summary>
        /// The document linked to the circle; null where the circle has none.
        /// </summary>
        public Task<DocumentInfo> GetDocumentInfo(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            // When a circle has several links, the last one in the list decides.
            var link = Links.LastOrDefault(l => l.IdAccountingCircle == accountingCircle.Id);
            return link == null ? null : Adapter.GetDocumentInfo(link.IdDocumentInfo, link.IdDocumentInfoExternalDms);
        }

        public Task<DocumentInfo> GetDocumentInfo(int id, int? idExternalDms) => Adapter.GetDocumentInfo(id, idExternalDms);

        public Task<List<DocumentInfo>> GetDocumentInfos() => Adapter.GetDocumentInfos();

        public Task<DocumentInfoResult> GetDocumentInfos(int folder) => Adapter.GetDocumentInfos(folder);

        public DocumentInfo[] GetDocumentInfosSimpleSynchron() => Adapter.GetDocumentInfosSimpleSynchron();

        public DocumentInfo[] GetDocumentInfosSimpleSynchronWhereIdGreaterThan(int id) => Adapter.GetDocumentInfosSimpleSynchronWhereIdGreaterThan(id);

        public Task<List<Folder>> GetFolders() => Adapter.GetFolders();

        /// <summary>
        /// The circle the document is linked to (a document of an external DMS not taken over
        /// yet by its id there).
        /// </summary>
        public AccountingCircle GetLinkedAccountingCircle(int idDocumentInfo, int? idDocumentInfoExternalDms)
        {
            // Worked cases: idDocumentInfo 17 finds the last link with IdDocumentInfo 17.
            // idDocumentInfo 0 with external id 42 finds the last link with external id 42. 0 with
            // null finds none, since HasValue is false.
            var link = FindLink(idDocumentInfo, idDocumentInfoExternalDms);
            // This guard runs before link.IdAccountingCircle is read below, so a missing link ends
            // here with the message.
            Condition.IsValidOperationIf(link != null, "Der Beleg ist mit keiner Buchung verknüpft.");
            // Single expects the data source to return exactly one circle for the id and throws on
            // none or several.
            return PluginTransactionDataSourceRealData.GetAccountingCircles(new[] { link.IdAccountingCircle }).Single();
        }

        public bool HasLinkedAccountingCircleLoadNew(int idDocumentInfo, int? idDocumentInfoExternalDms)
        {
            // Load comes first, so FindLink sees the links as they are loaded now and not the ones
            // held before.
            PluginModelFacade.Load<AccountingCircleLink>();
            return FindLink(idDocumentInfo, idDocumentInfoExternalDms) != null;
        }

        public bool HasLinkedDocument(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            // Both overloads end in the id check, so a circle and its id give the same answer.
            return HasLinkedDocument(accountingCircle.Id);
        }

        public bool HasLinkedDocument(int idAccountingCircle) => Links.Any(l => l.IdAccountingCircle == idAccountingCircle);

        public bool HasLinkedDocumentLoadNew(AccountingCircle accountingCircle)
        {
            PluginModelFacade.Load<AccountingCircleLink>();
            return HasLinkedDocument(accountingCircle);
        }

        public Task SetStatusBookedAndBellaZoJournalNumberInExternalDms(int id, string journalNumber) => Adapter.SetStatusBookedAndBellaZoJournalNumberInExternalDms(id, journalNumber);

        public Task SetStatusCancelledInExternalDms(int id) => Adapter.SetStatusCancelledInExternalDms(id);

        public Task SetStatusTransferredAndBookedInExternalDms(int id, string journalNumber) => Adapter.SetStatusTransferredAndBookedInExternalDms(id, journalNumber);

        public Task SetStatusTransferredInExternalDms(int id) => Adapter.SetStatusTransferredInExternalDms(id);

        public Task Update(params Folder[] folders) => Adapter.Update(folders);

        public Task Update(params DocumentInfo[] documents) => Adapter.Update(documents);

        /// <summary>
        /// The link of a stored document by its id, of one not taken over from an external DMS
        /// (id 0 or less) by its id there.
        /// </summary>
        private AccountingCircleLink FindLink(int idDocumentInfo, int? idDocumentInfoExternalDms) =>
            idDocumentInfo > 0
                ? Links.LastOrDefault(l => l.IdDocumentInfo == idDocumentInfo)
                : Links.LastOrDefault(l => idDocumentInfoExternalDms.HasValue && l.IdDocumentInfoExternalDms == idDocumentInfoExternalDms);
    }
}
