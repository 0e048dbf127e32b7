using System.Threading.Tasks;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The Starke DMS: documents ready to be taken over come from it, all others are kept by the
	/// program's own storage.
	/// </summary>
	public interface IPluginAdapterStarkeDms : IPluginAdapter
	{
		Task<DocumentInfoResult> GetDocumentInfosReadyToTransferToBellaZo();
	}
}
