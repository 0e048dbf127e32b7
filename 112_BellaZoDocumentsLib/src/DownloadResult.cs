/*
 * Collects one outcome string per downloaded document, keyed by the document info. Proccesed
 * counts entries whose outcome is null or empty, so Count minus Proccesed gives those with a
 * non-empty outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Documents.Lib
{
	public class DownloadResult
	{
		private readonly Dictionary<DocumentInfo, string> _documents =
			new Dictionary<DocumentInfo, string>();

		public Dictionary<DocumentInfo, string> Documents => _documents;

		public void Add(DocumentInfo documentInfo, string processed)
		{
			if (documentInfo == null) throw new ArgumentNullException(nameof(documentInfo));

			// Adding the same document info twice throws, as Dictionary.Add rejects duplicate
			// keys.
			_documents.Add(documentInfo, processed);
		}

		public IEnumerable<DocumentInfo> RequestedDocuments { get; set; }

		public int Count => _documents.Count;

		public int Proccesed => _documents.Count(pair => string.IsNullOrEmpty(pair.Value));
	}
}
