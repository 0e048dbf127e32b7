/*
 * Records which accounting circles have an exported document file name and for which column
 * external links are requested. IsLinkToExternalDocumentRequested needs both a matching Column and
 * an entry for the circle; HasDocument checks only the entry.
 */
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class DocumentExportResult
	{
		public DocumentExportResult()
		{
			LinksAccountingCircleDocumentFileName = new Dictionary<AccountingCircle, string>();
		}

		public string Column { get; set; }

		public Dictionary<AccountingCircle, string> LinksAccountingCircleDocumentFileName { get; set; }

		public bool IsLinkToExternalDocumentRequested(string column, AccountingCircle accountingCircle)
		{
			// A null or empty column fails here before any lookup.
			Condition.ArgumentIs(column, c => !string.IsNullOrEmpty(c), "column", "");
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

			return Column == column && LinksAccountingCircleDocumentFileName.ContainsKey(accountingCircle);
		}

		public bool HasDocument(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
			return LinksAccountingCircleDocumentFileName.ContainsKey(accountingCircle);
		}
	}
}
