using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// One document storage, chosen by its name (setting BellaZo.Documents.Dms.Adapter.Name) or
	/// as the default adapter.
	/// </summary>
	public interface IPluginAdapter : IPluginConnector, IDefaultObject
	{
		string Name { get; }

		/// <summary>
		/// Hands accounts (creditors, cost centres) to the storage as a lookup named by the tag
		/// value.
		/// </summary>
		Task<AccountsExportToExternalDmsResult> ExportLookup(INumberNameDescriptionObject[] toExport, string tagLookup);
	}
}
