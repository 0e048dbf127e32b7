using System.Collections.Generic;
using System.Threading.Tasks;
using BellaZo.Base.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The documents as the program's parts use them: the storage of the adapter in use plus the
	/// links between documents and accounting circles.
	/// </summary>
	public interface IPluginFacade : IPluginConnector
	{
		void DeleteDocumentLink(AccountingCircle accountingCircle);

		IEnumerable<AccountingCircle> GetAccountingCirclesLinkedToDocument(AccountingCircle[] accountingCircles);

		/// <summary>
		/// The document linked to the circle.
		/// </summary>
		Task<DocumentInfo> GetDocumentInfo(AccountingCircle accountingCircle);

		AccountingCircle GetLinkedAccountingCircle(int idDocumentInfo, int? idDocumentInfoExternalDms);

		bool HasLinkedAccountingCircleLoadNew(int idDocumentInfo, int? idDocumentInfoExternalDms);

		bool HasLinkedDocument(AccountingCircle accountingCircle);

		bool HasLinkedDocument(int idAccountingCircle);

		bool HasLinkedDocumentLoadNew(AccountingCircle accountingCircle);
	}
}
