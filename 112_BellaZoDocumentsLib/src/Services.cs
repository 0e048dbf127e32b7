using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	public static class Services
	{
		/// <summary>
		/// The folder below the temporary folder where documents are written to be shown.
		/// </summary>
		public static string DocumentFolder => Path.Combine(Path.GetTempPath(), "BellaZo", "Documents");

		/// <summary>
		/// Writes the document's content, once loaded, to a file of its name (in a folder of its
		/// own) and hands it to the system to show it; the task gives the process of the viewer.
		/// </summary>
		public static Task<Process> ShowDocument(DocumentInfo documentInfo, Task<byte[]> content)
		{
			Condition.ArgumentIsNotNull(documentInfo, nameof(documentInfo));
			Condition.ArgumentIsNotNull(content, nameof(content));

			return content.ContinueWith(t =>
			{
				var folder = Path.Combine(DocumentFolder, documentInfo.Id.ToString());
				Directory.CreateDirectory(folder);
				var file = Path.Combine(folder, Util.ToValidFileName(documentInfo.Name));
				File.WriteAllBytes(file, t.Result);
				return Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
			});
		}
	}
}
