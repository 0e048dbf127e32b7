/*
 * Finds the first visible dynamic report column whose proxy supports document export, and runs
 * that proxy's exporter delegate over a set of accounting circles. IsDocumentExportRequested and
 * ExportDocuemnts share one lookup, GetReportColumnProxyDocumentExport. A column qualifies only
 * when its proxy flag is set and its key appears in the visible-column list. The result is tagged
 * with the qualifying column's key, so the caller knows which column produced it.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportsLib
{
  public class ExcelExportDocumentExporterUtil
  {
    /// <summary>
    /// Keys are column names that are matched against _visibleColumns. When several columns
    /// qualify, the dictionary's enumeration order decides which one is used.
    /// </summary>
    private readonly Dictionary<string, ReportColumnProxy> _dynamicColumns;
    private readonly string[] _visibleColumns;

    public ExcelExportDocumentExporterUtil(Dictionary<string, ReportColumnProxy> dynamicColumns, string[] visibleColumns)
    {
      Condition.ArgumentIsNotNull(dynamicColumns, nameof(dynamicColumns));
      Condition.ArgumentIsNotNull(visibleColumns, nameof(visibleColumns));

      _dynamicColumns = dynamicColumns;
      _visibleColumns = visibleColumns;
    }

    public bool IsDocumentExportRequested()
    {
      return GetReportColumnProxyDocumentExport().IsNotNull();
    }

    public DocumentExportResult ExportDocuemnts(AccountingCircle[] accountingCircles, string exportDirectory, Form parentForm)
    {
      Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
      Condition.ArgumentIs(exportDirectory, d => !string.IsNullOrEmpty(d), nameof(exportDirectory));

      var columnProxy = GetReportColumnProxyDocumentExport();
      if (columnProxy.IsNull())
      {
        return null;
      }

      // The delegate is invoked late-bound with the circles, the directory and the form. Any
      // return value that is not a DocumentExportResult, including null, makes the method return
      // null.
      var documentExportResult = columnProxy.DocumentExporter.DynamicInvoke(accountingCircles.ToArray(), exportDirectory, parentForm);
      if (documentExportResult is DocumentExportResult)
      {
        var result = (DocumentExportResult) documentExportResult;
        // Looks up the key by reference to the chosen proxy. Single throws if the same proxy
        // instance is stored under two keys.
        result.Column = _dynamicColumns.Single(pair => ReferenceEquals(pair.Value, columnProxy)).Key;
        return result;
      }

      return null;
    }

    private ReportColumnProxy GetReportColumnProxyDocumentExport()
    {
      if (_dynamicColumns.None(IsDocumentExportSupported))
      {
        return null;
      }

      return _dynamicColumns.First(IsDocumentExportSupported).Value;
    }

    private bool IsDocumentExportSupported(KeyValuePair<string, ReportColumnProxy> keyValuePair)
    {
      return keyValuePair.Value.SupportDocumentExport && _visibleColumns.Contains(keyValuePair.Key);
    }
  }
}
