namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The program's own storage: folders and documents in its database.
	/// </summary>
	public interface IPluginAdapterBellaZo : IPluginAdapter
	{
	}
}
