/*
 * Exports continuous obligations to an Excel workbook, with one column per entry of the ordered
 * column definitions and one row per obligation. WriteToExcel runs the steps in a fixed order: it
 * creates the workbook and worksheet, writes a title row and a selection-detail row, then sets
 * column widths, writes captions and data rows, hides columns and saves. Ordered position i always
 * maps to sheet column _FIRST_OUTPUT_COLUMN + i, which keeps widths, captions, cells and hiding
 * aligned. Width and cell content are chosen by matching each definition's ColumnName against
 * fixed strings. Names with no matching case get the default width or an empty cell.
 */
using BellaZo.Base.Lib;
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.ContinuousObligations.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public class ExcelExporterContinuousObligation : ExcelExporterBase
    {
        /// <summary>
        /// Offset added to every ordered-list index to get the sheet column. With 1, index 0 lands
        /// in sheet column 1.
        /// </summary>
        private const int _FIRST_OUTPUT_COLUMN = 1;
        private readonly IColumnDefinition[] _columnsOrdered;
        /// <summary>
        /// Always a subset of _columnsOrdered, as the constructor checks. These columns are still
        /// written and are only hidden at the end.
        /// </summary>
        private readonly IColumnDefinition[] _hiddenColumns;

        public ExcelExporterContinuousObligation(IAccountingUnit defaultAccountingUnit,
                                                 IColumnDefinition[] columnsOrdered, IColumnDefinition[] hiddenColumns)
                : base(defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(columnsOrdered, nameof(columnsOrdered));
            Condition.ArgumentIsNotNull(hiddenColumns, nameof(hiddenColumns));
            // Every hidden definition must appear in the ordered list, because hiding looks up
            // positions there. An empty hidden array passes this check.
            Condition.ArgumentIs(hiddenColumns, h => h.All(c1 => columnsOrdered.Contains(c1)),
                                 nameof(hiddenColumns), "");
            _columnsOrdered = columnsOrdered;
            _hiddenColumns = hiddenColumns;
        }

        /// <summary>
        /// Text written after the selection caption on the detail row.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// Used both as the worksheet name and as the title row text.
        /// </summary>
        public string Header { get; set; }

        public void WriteToExcel(string file, ContinuousObligation[] continuousObligations)
        {
            CreateWorkBook(file);
            CreateWorksheet(Header);
            Worksheet.Workbook.CalcMode = OfficeOpenXml.ExcelCalcMode.Automatic;

            // The returned values are ordered-list positions. Like every other column, they become
            // sheet columns by adding _FIRST_OUTPUT_COLUMN.
            var indexFirstVisibleColumn = this.GetIndexFirstVisibleColumn(_columnsOrdered, _hiddenColumns);
            WriteHeaderRow(_FIRST_OUTPUT_COLUMN + indexFirstVisibleColumn, Header);
            // The selection caption goes in the first computed column and Details in the next
            // computed column, both on the detail row.
            WriteDetailRow(_FIRST_OUTPUT_COLUMN + indexFirstVisibleColumn, Properties.Resources.CaptionSelection,
                           _FIRST_OUTPUT_COLUMN + this.GetIndexNextVisibleColumn(_columnsOrdered, _hiddenColumns, indexFirstVisibleColumn), Details);
            // Extra row advance between the detail row and the column captions that follow.
            CurrentRowIndex++;

            SetColumnWidth();
            WriteColumnsHeaders();
            WriteRows(continuousObligations);
            // Hiding runs after all writes, so hidden columns still hold their caption and data
            // and show them again if unhidden in Excel.
            HideNotVisibleColumns();
            Save();
        }

        private void HideNotVisibleColumns()
        {
            for (var i = 0; i < _columnsOrdered.Count(); i++)
            {
                // Membership is tested against the hidden definitions. Position i is hidden as
                // sheet column _FIRST_OUTPUT_COLUMN + i, the same column WriteRow filled.
                if (_hiddenColumns.Contains(_columnsOrdered[i]))
                {
                    HideColumns(_FIRST_OUTPUT_COLUMN + i);
                }
            }
        }

        private void SetColumnWidth()
        {
            for (int i = 0; i < _columnsOrdered.Length; i++)
            {
                var currentColumn = _FIRST_OUTPUT_COLUMN + i;
                // Widths are in Excel column-width units. columnAccountingUnit, and every name not
                // listed here such as columnDue or Id, keeps the sheet's default width.
                switch (_columnsOrdered[i].ColumnName)
                {
                    case "columnAccountingUnit":
                        break;
                    case "columnTag":
                    case "columnText":
                    case "columnMemo":
                    case "columnDescription":
                        SetColumnWidth(currentColumn, 30);
                        break;
                    case "columnName":
                    case "documentNumberType":
                        SetColumnWidth(currentColumn, 30);
                        break;
                    case "columnAmount":
                        SetColumnWidth(currentColumn, 15);
                        break;
                    case "columnNumber":
                        SetColumnWidth(currentColumn, 10);
                        break;
                    case "columnBegin":
                    case "columnEnd":
                    case "columnMaxAccountingDate":
                    case "columnNextDate":
                        SetColumnWidth(currentColumn, 12);
                        break;
                    case "columnUserName":
                    case "columnLastEditUser":
                        SetColumnWidth(currentColumn, 30);
                        break;
                    case "columnTimeCreation":
                    case "columnLastEditTime":
                    case "columnUserLogin":
                        SetColumnWidth(currentColumn, 18);
                        break;
                    default:
                        break;
                }
            }
        }

        private void WriteColumnsHeaders()
        {
            // Captions of all ordered columns, hidden ones included, go into one row starting at
            // the first output column, so caption i sits above data column i.
            WriteHeaderRowColumns(_FIRST_OUTPUT_COLUMN, _columnsOrdered.Select(c => c.ColumnCaption).ToArray());
        }

        /// <summary>
        /// Fills one obligation across all ordered columns and then moves to the next row. Tag
        /// order depends on whether the whole export covers a single mandatory client.
        /// </summary>
        private void WriteRow( ContinuousObligation continuousObligation, bool singleMandatoryClient)
        {
            FormatAsDetailData();
            for ( var i = 0; i < _columnsOrdered.Length; i++ )
            {
                var currentColumn = _FIRST_OUTPUT_COLUMN + i;
                switch ( _columnsOrdered[i].ColumnName )
                {
                    case "columnBegin":
                        WriteDates( currentColumn, continuousObligation.Begin );
                        break;
                    case "columnEnd":
                        // A null End is written as default(DateTime) rather than an empty cell.
                        // The same applies below to the maximum accounting date, the next date
                        // and, as zero, the amount.
                        WriteDates( currentColumn, continuousObligation.End.GetValueOrDefault() );
                        break;
                    case "columnTag":
                        // With a single mandatory client the tags are plainly alphabetical.
                        // Otherwise the mandatory client's tag is placed first.
                        WriteStringsWrapText( currentColumn, singleMandatoryClient
                            ? continuousObligation.GetTagsInAlphabeticalOrder()
                            : continuousObligation.GetTagsInAlphabeticalOrderMandatoryClientTagFirst() );
                        break;
                    case "columnDue":
                        WriteStrings( currentColumn, continuousObligation.GetDue().ToString() );
                        break;
                    case "columnText":
                        WriteStringsWrapText( currentColumn, continuousObligation.Text );
                        break;
                    case "columnMemo":
                        // Only the exact Environment.NewLine sequence is removed, and lines are
                        // joined with no separator: "a" + NewLine + "b" becomes "ab". Memo is
                        // dereferenced, so it is expected to be non-null.
                        WriteStringsWrapText( currentColumn, continuousObligation.Memo.Replace(Environment.NewLine, string.Empty) );
                        break;
                    case "columnName":
                        WriteStrings( currentColumn, continuousObligation.Name );
                        break;
                    case "documentNumberType":
                        // The document type name is read only when HasData is true. Otherwise the
                        // cell gets an empty string.
                        WriteStrings( currentColumn, continuousObligation.HasData
                            ? continuousObligation.DocumentType.Name
                            : string.Empty);
                        break;
                    case "columnTimeCreation":
                        WriteTimeStamps( currentColumn, continuousObligation.TimeCreation);
                        break;
                    case "columnLastEditTime":
                        // Uses the last entry of Data as the latest edit, so this column expects
                        // Data to be ordered oldest first; the cell stays empty when Data is empty.
                        if ( continuousObligation.Data.Any() )
                            WriteTimeStamps( currentColumn, continuousObligation.Data.Last().TimeCreation );
                        break;
                    case "columnLastEditUser":
                        // Takes the creating user of the same last Data entry, so this column and
                        // the last-edit time describe one edit.
                        if ( continuousObligation.Data.Any() )
                            WriteStrings( currentColumn, continuousObligation.Data.Last().UserCreation.Name );
                        break;
                    case "columnAmount":
                        // A null amount is written as a zero currency value.
                        WriteCurrencies( currentColumn, continuousObligation.GetAmount().GetValueOrDefault() );
                        break;
                    case "columnNumber":
                        WriteStrings( currentColumn, continuousObligation.Number );
                        break;
                    case "columnMaxAccountingDate":
                        WriteDates( currentColumn, continuousObligation.MaxAccountingDate.GetValueOrDefault() );
                        break;
                    case "columnNextDate":
                        WriteDates( currentColumn, continuousObligation.GetNextDate().GetValueOrDefault() );
                        break;
                    // Matched by the property name "Id" rather than a "column"-prefixed name, so a
                    // definition must use exactly that ColumnName.
                    case nameof(ContinuousObligation.Id):
                        WriteStrings( currentColumn, continuousObligation.Id.ToString() );
                        break;
                    case "columnDescription":
                        WriteStringsWrapText( currentColumn, continuousObligation.Description );
                        break;
                    case "columnUserName":
                        WriteStrings( currentColumn, continuousObligation.UserCreation.Name );
                        break;
                    case "columnUserLogin":
                        WriteStrings( currentColumn, continuousObligation.UserCreation.Login );
                        break;
                }
            }
            CurrentRowIndex++;
        }

        private void WriteRows(ContinuousObligation[] continuousObligations)
        {
            // Computed once for the whole export so that every row uses the same tag ordering.
            // Obligations are grouped by MandatoryClient to see whether only one client occurs.
            var isSingleMandatoryClient = continuousObligations.GroupBy(c => c.MandatoryClient).IsSingle();
            foreach (var continuousObligation in continuousObligations)
            {
                WriteRow(continuousObligation, isSingleMandatoryClient);
            }
        }
    }
}
