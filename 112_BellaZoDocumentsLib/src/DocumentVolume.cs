namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The size of the documents kept by the program, in the largest unit that leaves at least 1.
	/// </summary>
	public class DocumentVolume
	{
		public DocumentVolume(decimal sizeOfDocuments, string unitOfMeasurementSizeOfDocuments)
		{
			SizeOfDocuments = sizeOfDocuments;
			UnitOfMeasurementSizeOfDocuments = unitOfMeasurementSizeOfDocuments;
		}

		public decimal SizeOfDocuments { get; }

		public string UnitOfMeasurementSizeOfDocuments { get; }
	}
}
