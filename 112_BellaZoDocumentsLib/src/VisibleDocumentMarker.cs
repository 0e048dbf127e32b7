namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// Which documents the explorer shows; None means not chosen yet.
	/// </summary>
	public enum VisibleDocumentMarker
	{
		None = 0,
		All,
		NotBooked,
		MissingExpectedMetadata,
		Archived
	}
}
