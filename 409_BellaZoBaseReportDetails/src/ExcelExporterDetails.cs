/*
 * Exports a Details set to an Excel workbook through the base exporter. WriteToExcel creates the
 * sheet and writes the title and period, then two header rows merged into one caption block, an
 * optional carry-forward row, one row per filtered and sorted detail, and a sum row that uses a
 * worksheet formula. Eleven fixed columns are followed by dynamic columns whose captions, values,
 * header merges and hiding all walk the same proxy dictionary, so its order sets their positions
 * from column 12 on. SetDynamicColumnProxies and ShowCancelation must be set before WriteToExcel
 * is called.
 */
using C1.Win.C1FlexGrid;
using OfficeOpenXml;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.ReportDetails
{
  public sealed class ExcelExporterDetails : ExcelExporterBase 
  {
    /// <summary>
    /// Sheet column indices are 1-based, as in EPPlus cell addressing. The fixed layout is journal
    /// 1, creator name 2, login 3, creation time 4, source 5, dates 6 and 7, document number 8,
    /// text 9, amount 10 and memo 11, and the header arrays list their captions in that same order.
    /// </summary>
    const int _COLUMN_ACCOUNTING_DATE       = 6;

    const int _COLUMN_ACCOUNTING_TEXT       = 9;

    const int _COLUMN_AMOUNT                = 10;
 
    const int _COLUMN_DOCUMENT_DATE         = 7;

    const int _COLUMN_DOCUMENT_NUMBER       = 8;

    const int _COLUMN_JOURNAL               = 1;

    const int _COLUMN_MEMO                  = 11;

    const int _COLUMN_SOURCE                = 5;
    
    const int _COLUMN_TIME_CREATION         = 4;
    
    const int _COLUMN_USER_CREATION_LOGIN   = 3;

    const int _COLUMN_USER_CREATION_NAME    = 2;

    readonly Details _details;

    /// <summary>
    /// Enumeration order gives each dynamic column its sheet position, the first at _COLUMN_MEMO +
    /// 1 = 12. The dictionary starts empty, so without SetDynamicColumnProxies only the eleven
    /// fixed columns are written.
    /// </summary>
    Dictionary<Column, ReportColumnProxy> _dynamicColumnProxies = new Dictionary<Column, ReportColumnProxy>();

    public ExcelExporterDetails(IAccountingUnit defaultAccountingUnit, Details details) :
      base(defaultAccountingUnit)
    {
      Condition.ArgumentIsNotNull(details, nameof(details));

      _details = details;
    }

    public Boolean ShowCancelation {
      get;
      set;
    }

    public void SetDynamicColumnProxies(Dictionary<Column, ReportColumnProxy> proxies)
    {
      Condition.ArgumentIsNotNull(proxies, nameof(proxies));

      // The caller's dictionary is kept by reference, so any change made to it before the export
      // still shows in the sheet.
      _dynamicColumnProxies = proxies;
    }

    /// <summary>
    /// WriteToExcel advances CurrentRowIndex only after each call, so all these writes go to one
    /// row.
    /// </summary>
    public void WriteDetailRow(Int32 column, Detail detail)
    {
      WriteStrings(_COLUMN_JOURNAL, detail.AccountingCircle.Journal);

      WriteStrings(_COLUMN_USER_CREATION_NAME,  detail.AccountingCircle.UserCreation.Name);
      WriteStrings(_COLUMN_USER_CREATION_LOGIN, detail.AccountingCircle.UserCreation.Login);

      WriteTimeStamps(_COLUMN_TIME_CREATION, detail.AccountingCircle.TimeCreation);

      WriteStrings(_COLUMN_SOURCE, detail.AccountingCircle.Source.Caption);

      WriteDates(_COLUMN_ACCOUNTING_DATE, detail.AccountingCircle.AccountingDate);

      WriteDates(_COLUMN_DOCUMENT_DATE, detail.AccountingCircle.DocumentDate);

      WriteStrings(_COLUMN_DOCUMENT_NUMBER, detail.AccountingCircle.DocumentNumber);

      WriteStrings(_COLUMN_ACCOUNTING_TEXT, detail.AccountingCircle.Text);

      WriteCurrencies(_COLUMN_AMOUNT, GetAccountingUnit(), detail.Balance.Amount);

      WriteStrings(_COLUMN_MEMO, detail.AccountingCircle.Memo);

      WriteDynamicColumns(detail);
    }

    public override void WriteToExcel(String file)
    {
      CreateWorkBook(file);

      CreateWorksheet(_details.Text);

      WriteHeaderRow(1, "Einzelbeträge", _details.Text);
      WriteDetailRowPeriod(1, _details.Begin, _details.End);

      CurrentRowIndex++;

      // The returned row numbers are passed to MergeColumnHeaders to join the two header rows.
      Int32 firstHeaderRow  = WriteHeaderRowColumns(1, GetColumnHeaderFirstRow().ToArray());
      Int32 secondHeaderRow = WriteHeaderRowColumns(1, GetColumnHeaderSecondRow().ToArray());

      MergeColumnHeaders(firstHeaderRow, secondHeaderRow);

      // This is taken before the optional carry-forward row, so the SUM range below covers the
      // Vortrag amount as well as every detail.
      Int32 firstDetailRow  = CurrentRowIndex;

      if (_details.Forward != null) {
        FormatAsSubtotal();
        // The label spans columns 1 to 9, the cells to the left of the amount in column 10.
        Worksheet.Cells[CurrentRowIndex, 1, CurrentRowIndex, 9].Merge = true;
        Worksheet.Cells[CurrentRowIndex, 1, CurrentRowIndex, 9].Value = "Vortrag";
        WriteCurrencies(_COLUMN_AMOUNT, GetAccountingUnit(), _details.Forward.GetValueOrDefault());

        CurrentRowIndex++;
      }

      // Formatting runs before the increment, while CurrentRowIndex still points at the row just
      // filled.
      foreach (Detail detail in GetDetails()) {
        WriteDetailRow(1, detail);

        FormatAsDetailData();

        if (detail.AccountingCircle.IsCancelation) {
          FormatAsCancelation();
        }

        CurrentRowIndex++;
      }

      FormatAsSubtotal();
      Worksheet.Cells[CurrentRowIndex, 1, CurrentRowIndex, 9].Merge = true;
      Worksheet.Cells[CurrentRowIndex, 1, CurrentRowIndex, 9].Value = "Σ";
      // Example: with firstDetailRow 5, a carry-forward row at 5 and details at 6 to 8 put the sum
      // at row 9, and the formula sums the amount column from row 5 to row 8.
      Worksheet.Cells[CurrentRowIndex, _COLUMN_AMOUNT].Formula = $"=SUM({GetExcelColumnName(_COLUMN_AMOUNT)}{firstDetailRow}:{GetExcelColumnName(_COLUMN_AMOUNT)}{CurrentRowIndex - 1})";

      SetColumnWidths(8, 12, 12, 15, 18, 12, 12, 26, 15, 15, 30);
      SetCurrencyFormat(firstDetailRow, _COLUMN_AMOUNT, CurrentRowIndex, _COLUMN_AMOUNT, GetAccountingUnit());

      // Hiding runs after everything is written, so hidden columns still hold their headers and
      // data.
      HideNotVisibleColumns();
      Save();
    }

    /// <summary>
    /// Quantified details use their own accounting unit for currency formatting. Otherwise, or when
    /// they carry none, the unit passed to the constructor is used.
    /// </summary>
    IAccountingUnit GetAccountingUnit() =>
      _details.Quantified ? _details.AccountingUnit ?? DefaultAccountingUnit : DefaultAccountingUnit;

    /// <summary>
    /// Creator name and login share the creation-user caption in the first row, where MergeH joins
    /// columns 2 and 3; the second row gives them separate captions.
    /// </summary>
    IEnumerable<String> GetColumnHeaderFirstRow() =>
      new String[] {
        Lib.Properties.Resources.DisplayNameJournal,
        MelnoFen.Lib.Properties.Resources.DisplayNameUserCreation,
        MelnoFen.Lib.Properties.Resources.DisplayNameUserCreation,
        MelnoFen.Lib.Properties.Resources.DisplayNameTimeCreation
      }
      .Concat(GetHeaderFollowingColumns());

    IEnumerable<String> GetColumnHeaderSecondRow() =>
      new String[] {
        Lib.Properties.Resources.DisplayNameJournal,
        MelnoFen.Lib.Properties.Resources.DisplayNameName,
        MelnoFen.Lib.Properties.Resources.DisplayNameLogin,
        MelnoFen.Lib.Properties.Resources.DisplayNameTimeCreation
      }
      .Concat(GetHeaderFollowingColumns());

    /// <summary>
    /// A cancelation is left out only when ShowCancelation is off and another entry in the set
    /// names it through IdCancelation. For example, if entry 7 is a cancelation and entry 3 has
    /// IdCancelation 7, entry 7 is dropped, while a cancelation that no entry points to stays. A
    /// missing IdCancelation compares as 0. Results are sorted by accounting date, then persisted
    /// before unpersisted, then by JournalMin.
    /// </summary>
    IEnumerable<Detail> GetDetails() =>
      _details
        .Where(d => !d.AccountingCircle.IsCancelation || ShowCancelation || _details.All(a => a.AccountingCircle.IdCancelation.GetValueOrDefault() != d.AccountingCircle.Id))
        .OrderBy(d => d.AccountingCircle.AccountingDate)
        .ThenByDescending(d => d.AccountingCircle.IsPersisted)
        .ThenBy(d => d.AccountingCircle.JournalMin);

    IEnumerable<String> GetHeaderDynamicColumns() =>
      _dynamicColumnProxies.Select(pair => pair.Value.Caption);

    /// <summary>
    /// This tail is shared by both header rows: captions for columns 5 to 11, then one caption per
    /// dynamic column in dictionary order.
    /// </summary>
    IEnumerable<String> GetHeaderFollowingColumns() =>
      new String[] {
        Lib.Properties.Resources.DisplayNameSource,
        Lib.Properties.Resources.DisplayNameAccountingDate,
        Lib.Properties.Resources.DisplayNameDocumentDate,
        Lib.Properties.Resources.DisplayNameDocumentNumber,
        Lib.Properties.Resources.DisplayNameAccountingText,
        Lib.Properties.Resources.DisplayNameAmount,
        Lib.Properties.Resources.DisplayNameAccountingMemo
      }
      .Concat(GetHeaderDynamicColumns());

    /// <summary>
    /// Each fixed column whose grid name is missing from VisibleColumns is hidden, so an empty
    /// array hides every fixed column.
    /// </summary>
    void HideNotVisibleColumns()
    {
      if (!VisibleColumns.Contains("ColumnJournal"))
      {
        HideColumns(_COLUMN_JOURNAL);
      }

      if (!VisibleColumns.Contains("ColumnCreationUserName"))
      {
        HideColumns(_COLUMN_USER_CREATION_NAME);
      }
                              
      if (!VisibleColumns.Contains("ColumnCreationUserLogin"))
      {
        HideColumns(_COLUMN_USER_CREATION_LOGIN);
      }

      if (!VisibleColumns.Contains("ColumnCreationTime"))
      {
        HideColumns(_COLUMN_TIME_CREATION);
      }

      if (!VisibleColumns.Contains("ColumnSource"))
      {
        HideColumns(_COLUMN_SOURCE);
      }

      if (!VisibleColumns.Contains("ColumnAccountingDate"))
      {
        HideColumns(_COLUMN_ACCOUNTING_DATE);
      }

      if (!VisibleColumns.Contains("ColumnDocumentDate"))
      {
        HideColumns(_COLUMN_DOCUMENT_DATE);
      }

      if (!VisibleColumns.Contains("ColumnDocumentNumber"))
      {
        HideColumns(_COLUMN_DOCUMENT_NUMBER);
      }

      if (!VisibleColumns.Contains("ColumnText"))
      {
        HideColumns(_COLUMN_ACCOUNTING_TEXT);
      }

      if (!VisibleColumns.Contains("ColumnAmount"))
      {
        HideColumns(_COLUMN_AMOUNT);
      }

      if (!VisibleColumns.Contains("ColumnMemo"))
      {
        HideColumns(_COLUMN_MEMO);
      }

      HideNotVisibleDynamicColumns();
    }

    /// <summary>
    /// columnIndex counts 1, 2, … in the same order WriteDynamicColumns used, so the n-th proxy
    /// sits at column _COLUMN_MEMO + n and is hidden when its Column.Name is not visible.
    /// </summary>
    void HideNotVisibleDynamicColumns()
    {
      Int32 columnIndex = 0;

      foreach (KeyValuePair<Column, ReportColumnProxy> pair in _dynamicColumnProxies)
      {
        columnIndex++;

        if (!VisibleColumns.Contains(pair.Key.Name))
        {
          HideColumns(_COLUMN_MEMO + columnIndex);
        }
      }
    }

    /// <summary>
    /// Both header rows repeat the same caption in every column except 2 and 3, so those columns
    /// are merged vertically. Columns 2 and 3 are merged only across the first row, which keeps
    /// their separate second-row captions.
    /// </summary>
    void MergeColumnHeaders(Int32 firstHeaderRow, Int32 secondHeaderRow)
    {
      MergeV(firstHeaderRow, secondHeaderRow, 1);

      MergeH(firstHeaderRow, 2, 3);

      MergeV(firstHeaderRow, secondHeaderRow, 4);
      MergeV(firstHeaderRow, secondHeaderRow, 5);
      MergeV(firstHeaderRow, secondHeaderRow, 6);
      MergeV(firstHeaderRow, secondHeaderRow, 7);
      MergeV(firstHeaderRow, secondHeaderRow, 8);
      MergeV(firstHeaderRow, secondHeaderRow, 9);
      MergeV(firstHeaderRow, secondHeaderRow, _COLUMN_AMOUNT);
      MergeV(firstHeaderRow, secondHeaderRow, _COLUMN_MEMO);

      for (Int32 dynamicColumnIndex = 0; dynamicColumnIndex < _dynamicColumnProxies.Count; dynamicColumnIndex++)
      {
        // Index 0 maps to column 12, the same position WriteDynamicColumns and
        // HideNotVisibleDynamicColumns give the first proxy.
        MergeV(firstHeaderRow, secondHeaderRow, _COLUMN_MEMO + dynamicColumnIndex + 1);
      }
    }

    void WriteDynamicColumn(Int32 column, ReportColumnProxy proxy, Detail detail)
    {
      // GetValue is invoked late-bound with the accounting circle as its only argument, so a
      // delegate that expects a different parameter count or type throws here.
      WriteValue(column, proxy.GetValue.DynamicInvoke(detail.AccountingCircle));
    }

    void WriteDynamicColumns(Detail detail)
    {
      Int32 column = 1;

      foreach (ReportColumnProxy proxy in _dynamicColumnProxies.Values)
      {
        WriteDynamicColumn(_COLUMN_MEMO + column++, proxy, detail);
      }
    }
  }
}
