using System.IO;

namespace BellaZo.Documents.Lib
{
	public static class Util
	{
		/// <summary>
		/// The document's name with its id before the extension, for files of documents that
		/// share a name ("Rechnung.pdf" with id 17 gives "Rechnung_17.pdf").
		/// </summary>
		public static string GetExportFileNameIfNameNotUnique(DocumentInfo documentInfo)
		{
			var name = documentInfo.Name ?? string.Empty;
			return Path.GetFileNameWithoutExtension(name) + "_" + documentInfo.Id + Path.GetExtension(name);
		}

		/// <summary>
		/// The name with every character that a file name cannot hold replaced by '_'.
		/// </summary>
		public static string ToValidFileName(string name) => MelnoFen.Lib.Util.ToValidFileName(name);
	}
}
