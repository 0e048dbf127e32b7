/*
 * Downloads documents on a background task through delegates the caller assigns: LoadDocument
 * fetches bytes, Process stores them under a name and path and returns an outcome string, and
 * ReportProgress may cancel. Documents are grouped by name; a unique name is kept, and duplicates,
 * taken in Id order, get names from Util.GetExportFileNameIfNameNotUnique. Progress is reported
 * once per name group against the total document count, so names A, A and B report 1 of 3, then 2
 * of 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	public class Downloader
	{
		public Func<DocumentInfo, string> GetProgressText;

		public Func<DocumentInfo, Func<int, int>, Task<byte[]>> LoadDocument;

		public Func<byte[], string, string, string> Process;

		public Func<int, int, string, bool> ReportProgress;

		private readonly object _lock = new object();

		public Task<DownloadResult> Download(IEnumerable<DocumentInfo> documentInfos, string path)
		{
			var toDownload = documentInfos.ToArray();
			Condition.ArgumentIsNotNull(toDownload, nameof(documentInfos));

			return Task.Factory.StartNew(() =>
			{
				var result = new DownloadResult { RequestedDocuments = toDownload };
				// The lock serializes concurrent Download calls on one instance, so their
				// delegates never run interleaved.
				lock (_lock)
				{
					var filesToExport = toDownload.Length;
					var filesExported = 0;
					foreach (var g in toDownload.GroupBy(di => di.Name))
					{
						DocumentInfo current = null;
						if (g.IsSingle())
						{
							current = g.Single();
							result.Add(current, Download(current, path));
						}
						else
						{
							foreach (var di in g.OrderBy(di => di.Id))
							{
								current = di;
								result.Add(current, Download(current, path,
									Util.GetExportFileNameIfNameNotUnique(current)));
							}
						}

						// Progress text uses the last document handled in the group; a true return
						// stops all remaining groups, and the result keeps what was already added.
						if (ReportProgress != null)
							if (ReportProgress(++filesExported, filesToExport,
								GetProgressText != null ? GetProgressText(current) : string.Empty))
								break;
					}
				}

				return result;
			});
		}

		private string Download(DocumentInfo documentInfo, string path, string documentName = null)
		{
			// No progress callback is passed to the loader, and Wait blocks the background thread;
			// a failed load surfaces as an exception that faults the returned task.
			var task = LoadDocument(documentInfo, null);
			task.Wait();

			documentName = documentName ?? documentInfo.Name;
			return Process(task.Result, documentName, path);
		}
	}
}
