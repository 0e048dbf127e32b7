using System.Collections.Generic;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The documents linked to circles, for exports that name them (only circles with a document
	/// are in the result).
	/// </summary>
	public interface IPluginDocumentExportSupporter : IPlugin
	{
		Dictionary<AccountingCircle, DocumentInfo> GetDocumentInfos(AccountingCircle[] accountingCircles);
	}
}
