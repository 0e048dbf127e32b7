using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The document storage as the program uses it: folders, documents with their contents and
	/// the status of documents of an external DMS. Adapters implement it for one storage each; the
	/// facade hands it on to the adapter in use.
	/// </summary>
	public interface IPluginConnector : IPlugin
	{
		/// <summary>
		/// Stores a new folder and gives it its id and creation time.
		/// </summary>
		Task Create(Folder folder);

		/// <summary>
		/// Stores a new document with its content; the progress is asked (done, total) and answers
		/// true to cancel. The task gives the new id.
		/// </summary>
		Task<int> Create(DocumentInfo document, byte[] data, Func<int, int, bool> progress);

		Task DeleteDocument(DocumentInfo document);

		/// <summary>
		/// False when the folder can't be deleted (it holds folders or documents).
		/// </summary>
		Task<bool> DeleteFolder(Folder folder);

		Task<byte[]> GetDocument(DocumentInfo document, Func<int, int> progress);

		Task<DocumentInfo> GetDocumentInfo(int id, int? idExternalDms);

		Task<List<DocumentInfo>> GetDocumentInfos();

		Task<DocumentInfoResult> GetDocumentInfos(int folder);

		DocumentInfo[] GetDocumentInfosSimpleSynchron();

		DocumentInfo[] GetDocumentInfosSimpleSynchronWhereIdGreaterThan(int id);

		Task<List<Folder>> GetFolders();

		Task SetStatusBookedAndBellaZoJournalNumberInExternalDms(int id, string journalNumber);

		Task SetStatusCancelledInExternalDms(int id);

		Task SetStatusTransferredAndBookedInExternalDms(int id, string journalNumber);

		Task SetStatusTransferredInExternalDms(int id);

		Task Update(params Folder[] folders);

		Task Update(params DocumentInfo[] documents);
	}
}
