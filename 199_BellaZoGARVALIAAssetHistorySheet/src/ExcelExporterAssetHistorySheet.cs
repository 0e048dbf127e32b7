/*
 * Writes the asset history report into one worksheet: a title block, detail rows, three header
 * rows, then the report rows with their accounts and a final sum row. Column 1 is hidden and holds
 * each row's outline level. Before any row is written, _outlines records for each report row how
 * many lines below it belong to its group, and the SUMIF formulas use those counts. Every step
 * advances CurrentRowIndex, so the steps in WriteToExcel must run in this order.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public sealed class ExcelExporterAssetHistorySheet : ExcelExporterBase
    {
        #region Constants

        /// <summary>
        /// Column 2 serves both as the details column and as the number column, column 3 holds
        /// names, and column 1 is the hidden outline column.
        /// </summary>
        private const int _COLUMN_DETAILS = 2;
        private const int _COLUMN_NAME = 3;
        private const int _COLUMN_NUMBER = 2;
        private const int _COLUMN_OUTLINE = 1;
        private const int _COLUMN_WIDTH_OUTLINE = 2;
        private const int _LAST_COLUMN = 11;

        #endregion

        #region Fields

        private readonly ReportGenerator _reportGenerator;
        /// <summary>
        /// Maps each report row to the number of lines written below it inside its group.
        /// </summary>
        private readonly Dictionary<IReportRow, int> _outlines = new Dictionary<IReportRow, int>();

        #endregion

        #region Constructor

        public ExcelExporterAssetHistorySheet(ReportGenerator reportGenerator) : base(reportGenerator.ReportParameter.AccountingUnit)
        {
            Condition.ArgumentIsNotNull(reportGenerator, "reportGenerator");

            _reportGenerator = reportGenerator;
        }

        #endregion

        #region ExcelExporterBase

        public override void WriteToExcel(string file)
        {
            Condition.ArgumentIsNotNull(file, "file");

            CreateWorkBook(file);

            CreateWorksheet(Properties.Resources.AccessCaption);

            WriteShapeHeader(1, _LAST_COLUMN, new string[]
            {
                Properties.Resources.AccessCaption,
                _reportGenerator.ReportParameter.MandatoryClient.ToString() + " - " + _reportGenerator.ReportParameter.AssessmentSchema.ToString()
            });
            CurrentRowIndex++;

            WriteDetails();
            CurrentRowIndex++;

            ColumnHeader[] headers = _reportGenerator.GetColumnHeaders().ToArray();

            // The outline column's width comes first, followed by each header's width in header
            // order.
            SetColumnWidths(
                new List<int>() { _COLUMN_WIDTH_OUTLINE }
                .Concat(headers.Select(h => h.Width
            )).ToArray());

            HideColumns(_COLUMN_OUTLINE);

            WriteHeaderRowsColumns(headers);

            // Must follow WriteHeaderRowsColumns, because the header rows are found by counting
            // back from CurrentRowIndex.
            MergeHeaderRows();

            RepeatRowsUntil(CurrentRowIndex - 1);

            RepeatColumnsUntil(_COLUMN_DETAILS);

            // Kept so the text colours cover columns 4 to _LAST_COLUMN from the first data row on.
            int firstRow = CurrentRowIndex;

            WriteRows();

            SetTextColors(firstRow, 4, CurrentRowIndex, _LAST_COLUMN);

            Save();
        }

        #endregion

        #region Private_methods

        private void AnalyzeOutlines(IEnumerable<IReportRow> roots)
        {
            foreach (IReportRow r in roots)
            {
                _outlines.Add(r, GetOutlineDetails(r));
            }
        }

        /// <summary>
        /// Counts each row as one line plus everything below it, and records each row's count as it
        /// goes. Example: a child row with 3 accounts records 3. Its parent with 2 accounts and
        /// that one child then gets 2 + (1 + 3) = 6.
        /// </summary>
        private int GetOutlineDetails(IEnumerable<IReportRow> rows)
        {
            int detailLines = 0;

            foreach (IReportRow r in rows)
            {
                detailLines++;
                int childOutlineLines = GetOutlineDetails(r);
                // Dictionary.Add throws on a duplicate key, so the same row object may appear only
                // once in the tree.
                _outlines.Add(r, childOutlineLines);
                detailLines += childOutlineLines;
            }

            return detailLines;
        }

        private int GetOutlineDetails(IReportRow row)
        {
            return row.RowAccounts.Count() + GetOutlineDetails(row.GetChildRows());
        }

        /// <summary>
        /// Example: with CurrentRowIndex 9 the header rows are 6 to 8. Columns 2 and 3 are then
        /// merged across rows 6 to 8, and columns 5 to 7 are merged within row 8.
        /// </summary>
        private void MergeHeaderRows()
        {
            int firstHeaderRow = CurrentRowIndex - 3;
            int secondHeaderRow = CurrentRowIndex - 1;

            Merge(firstHeaderRow, _COLUMN_DETAILS, secondHeaderRow, _COLUMN_NUMBER);
            Merge(firstHeaderRow, _COLUMN_NAME, secondHeaderRow, _COLUMN_NAME);
            Merge(secondHeaderRow, 5, secondHeaderRow, 7);
        }

        private void WriteAccountRow(IAccount account, int outlineValue)
        {
            SetOutlineLevel(_COLUMN_OUTLINE, outlineValue, false, true, -1);
            WriteStrings(_COLUMN_NUMBER, new string[] { account.Number, account.Name });
            // Balances are written as currencies starting at column 4, in the order GetBalances
            // returns them.
            WriteCurrencies(4, _reportGenerator.GetBalances(account).Select(b => b.Value).ToArray());
            CurrentRowIndex++;
        }

        private void WriteAccountRows(IReportRow row, int outlineValue)
        {
            foreach (IAccount a in row.RowAccounts.OrderBy(a => a.Number))
            {
                WriteAccountRow(a, outlineValue);
            }
        }

        private void WriteDetails()
        {
            WriteDetailRowPeriod(_COLUMN_DETAILS, _reportGenerator.ReportParameter.Begin, _reportGenerator.ReportParameter.End);
            WriteDetailRowTransactionData(_COLUMN_DETAILS, _reportGenerator.ReportParameter.TransactionDataBasis);

            // The row schema line is written only when the generator has a row schema.
            if (_reportGenerator.HasRowSchema)
            {
                WriteDetailRow(
                    _COLUMN_DETAILS,
                    Properties.Resources.CaptionRowSchema,
                    _reportGenerator.ReportParameter.RowSchema.Name);
            }
        }

        private void WriteFinalSumRow()
        {
            Worksheet.Cells[CurrentRowIndex, _COLUMN_NUMBER].Value = "Σ";
            // Passes level 0, the outline level of root rows, and the last row written so far, so
            // the sum draws on the root rows.
            WriteSumIfFormulasBottom(CurrentRowIndex, 4, 0, CurrentRowIndex - 1, 8);
            SetStyleBold(CurrentRowIndex);
            CurrentRowIndex++;
        }

        private void WriteHeaderRowsColumns(ColumnHeader[] headers)
        {
            // Row n takes each header's n-th title. Single-title headers repeat their one title on
            // all three rows, and the merge later spans those cells.
            WriteHeaderRowColumns(_COLUMN_DETAILS, headers.Select(h => h.GetTitleAtRow(1)).ToArray());
            WriteHeaderRowColumns(_COLUMN_DETAILS, headers.Select(h => h.GetTitleAtRow(2)).ToArray());
            WriteHeaderRowColumns(_COLUMN_DETAILS, headers.Select(h => h.GetTitleAtRow(3)).ToArray());
        }

        private void WriteRows()
        {
            // Clearing the map lets a repeated export avoid duplicate-key failures in
            // AnalyzeOutlines.
            _outlines.Clear();

            List<IReportRow> roots = _reportGenerator.GenerateRows().Where(r => r.IsRootRow).ToList();

            // Must run before the rows are written, because WriteRows reads _outlines[r] for every
            // row and would throw KeyNotFoundException without an entry.
            AnalyzeOutlines(roots);

            WriteRows(roots, 0);
            WriteFinalSumRow();
        }

        private void WriteRows(IEnumerable<IReportRow> rows, int outlineLevel)
        {
            foreach (IReportRow r in rows)
            {
                SetOutlineLevel(_COLUMN_OUTLINE, outlineLevel, false, false, -1);

                WriteStrings(_COLUMN_NUMBER, new string[] { r.Number });
                WriteStringsWrapText(_COLUMN_NAME, new string[] { r.Name });

                // Passes the child level and the group's line count from _outlines, so the
                // formulas can cover exactly the lines written below this row.
                WriteSumIfFormulas(CurrentRowIndex, 4, outlineLevel + 1, _outlines[r], 8);
                CurrentRowIndex++;

                // Child rows are written before this row's own accounts, and both go at
                // outlineLevel + 1, the order that GetOutlineDetails counted.
                if (r.HasChild)
                {
                    WriteRows(r.GetChildRows(), outlineLevel + 1);
                }
                if (r.HasRowAccount)
                {
                    WriteAccountRows(r, outlineLevel + 1);
                }
            }
        }

        #endregion
    }
}
