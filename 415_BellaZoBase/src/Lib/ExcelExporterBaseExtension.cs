/*
 * Extension methods for ExcelExporterBase that find visible column indexes and write one report
 * cell per accounting circle. The index helpers scan columns by position and skip any column
 * contained in hiddenColumns. WriteDynamicColumn writes either a hyperlink to the circle's
 * exported document or the value that the column proxy's delegate returns for the circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public static class ExcelExporterBaseExtension
	{
		public static int GetIndexFirstVisibleColumn<T>(this ExcelExporterBase excelExporterBase, T columns, T hiddenColumns) 
			where T : IEnumerable<object>
		{
			// Starting from -1 makes the scan begin at index 0.
			return excelExporterBase.GetIndexNextVisibleColumn(columns, hiddenColumns, -1);
		}

		public static int GetIndexLastVisibleColumn<T>(this ExcelExporterBase excelExporterBase, T columns, T hiddenColumns) 
			where T : IEnumerable<object>
		{
			// Scans from the end; throws InvalidOperationException when columns is empty or every
			// column is hidden.
			for (int i = columns.Count() - 1; i >= 0; i--)
			{
				if (!hiddenColumns.Contains(columns.ElementAt(i)))
				{
					return i;
				}
			}

			throw new InvalidOperationException();
		}

		public static int GetIndexNextVisibleColumn<T>(this ExcelExporterBase excelExporterBase, T columns, T hiddenColumns, int currentVisibleColumn) 
			where T : IEnumerable<object>
		{
			for (int i = currentVisibleColumn + 1; i < columns.Count(); i++)
			{
				if (!hiddenColumns.Contains(columns.ElementAt(i)))
				{
					return i;
				}
			}

			// When nothing visible follows, returns 0 if currentVisibleColumn is 0 and
			// currentVisibleColumn + 1 otherwise; for example, from -1 with all columns hidden it
			// returns 0, and from 3 it returns 4.
			return currentVisibleColumn == 0 ? 0 : currentVisibleColumn + 1;
		}

		public static void WriteDynamicColumn(
			this ExcelExporterBase excelExporter, 
			string column,
			int columnIndex, 
			ReportColumnProxy columnProxy, 
			AccountingCircle accountingCircle, 
			DocumentExportResult documentExportResult)
		{
			if (IsLinkToExternalDocumentRequested(column, accountingCircle, documentExportResult))
			{
				string file = documentExportResult.LinksAccountingCircleDocumentFileName[accountingCircle];

				// The link target is made relative to the export directory, and its display text
				// is the part after the last backslash.
				excelExporter.WriteFileHyperLink(
					columnIndex,
					GetRealtiveFileName(file, excelExporter),
					file.Split('\\').Last());
			}
			else
			{
				excelExporter.WriteValue(
					columnIndex,
					columnProxy.GetValue.DynamicInvoke(accountingCircle));
			}
		}

		private static string GetRealtiveFileName(string file, ExcelExporterBase excelExporter)
		{
			// filnamnets intern. börjar med '\\'

			string substring = file.Replace(excelExporter.ExportDirectory, string.Empty);

			// Replace drops every occurrence of ExportDirectory, and a leading backslash left
			// behind is removed, so C:\Exp\docs\a.pdf with directory C:\Exp becomes docs\a.pdf.
			if (substring[0] != '\\')
			{
				return substring;
			}

			return substring.Remove(0, 1);
		}
		
		private static bool IsLinkToExternalDocumentRequested(string column, AccountingCircle accountingCircle, DocumentExportResult documentExportResult)
		{
			// Passes false to GetIfNotNull as the result to use when documentExportResult is null.
			return documentExportResult.GetIfNotNull(r => r.IsLinkToExternalDocumentRequested(column, accountingCircle), false);
		}
	}
}
