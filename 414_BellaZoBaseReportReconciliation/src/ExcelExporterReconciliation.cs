/*
 * Writes the E/A and GuV reconciliation of a ReconciliationResult into an Excel worksheet through
 * ExcelExporterBase. WriteToExcel writes header and detail rows, then an outlined tree: section 1
 * with SumCompensation, section 2 with two blocks of three subtotal groups each, section 3 with
 * SumNominal, and a closing Σ row. Each heading records its row index, its children are written,
 * and only then is its formula written, because the row count is derived from CurrentRowIndex. All
 * amounts go in column _COLUMN_DETAILS + 2.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.Base.ReportReconciliation
{
    public class ExcelExporterReconciliation : ExcelExporterBase
    {
        #region ' fields '

        private readonly ReconciliationQuery _query;
        private readonly ReconciliationResult _result;

        #endregion
        #region ' constants '

        /// <summary>
        /// Both constants are 2, so amounts land in column 4, counts in column 5, and column 1 is
        /// hidden.
        /// </summary>
        private const int _COLUMN_NUMBER = 2;
        private const int _COLUMN_DETAILS = 2;

        #endregion
        #region ' constructors '

        public ExcelExporterReconciliation(
            IAccountingUnit defaultAccountingUnit,
            ReconciliationQuery query,
            ReconciliationResult result) : base(defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(defaultAccountingUnit, "defaultAccountingUnit");
            Condition.ArgumentIsNotNull(result, "result");

            // query must not be null, because WriteToExcel reads it from its first rows on.
            _query = query;
            _result = result;
        }

        #endregion
        #region ' methods '

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            CreateWorksheet(Properties.Resources.AccessCaption);

            WriteHeaderRow(2, 
                Properties.Resources.AccessCaption,
                _query.MandatoryClient.ToString());

            WriteDetailRowMandatoryClient(2, _query.MandatoryClient);
            WriteDetailRowTransactionData(2, _query.TransactionData);
            WriteDetailRowPeriod(2, _query.Begin, _query.End);
            CurrentRowIndex++;

            SetColumnWidths(
                _COLUMN_NUMBER,
                20,
                60,
                30);

            HideColumns(_COLUMN_NUMBER - 1);

            // rowStart_1 marks the Ü row, whose formula at the end covers every row written below
            // it.
            var rowStart_1 = CurrentRowIndex;

            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 0,
                collapsedRow: false,
                collapsedColumn: false);

            WriteStrings(_COLUMN_NUMBER, "Ü", "Überleitungsrechnung");
            CurrentRowIndex++;


            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 1,
                collapsedRow: false,
                collapsedColumn: true);

            WriteStrings(_COLUMN_NUMBER, "1", "E/A");
            // Section 1 writes the precomputed SumCompensation value directly, with no formula.
            WriteDecimals(_COLUMN_DETAILS + 2, _result.SumCompensation);
            CurrentRowIndex++;


            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 1,
                collapsedRow: false,
                collapsedColumn: false);

            WriteStrings(_COLUMN_NUMBER, "2", "GuV ↔ E/A");
            var rowStart_2 = CurrentRowIndex;
            CurrentRowIndex++;


            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 2,
                collapsedRow: true,
                collapsedColumn: false);

            WriteStrings(_COLUMN_NUMBER,
                "E/A → GuV",
                $"E/A zwischen {_result.Query.Begin:d} und {_result.Query.End:d}");

            // The heading row is recorded before the index advances, so that CurrentRowIndex -
            // rowStart_E - 1 counts only the rows beneath it.
            var rowStart_E = CurrentRowIndex;
            CurrentRowIndex++; 

            WriteSubtotalRows(
                "1. GuV <",
                $"E/A zur GuV vor dem {_result.Query.Begin:d}",
                _result.GetCompensationEarlier());

            WriteSubtotalRows(
                "2. GuV ?",
                $"E/A ohne Entsprechung in der GuV",
                _result.GetCompensationOtherOrOpen());

            WriteSubtotalRows(
                "3. GuV >",
                $"E/A zur GuV nach dem {_result.Query.End:d}",
                _result.GetCompensationLater());

            // Each heading passes the column outline level of its direct children, which is 3 here
            // for the subtotal headings. With the heading on row 10 and CurrentRowIndex at 25, the
            // count is 25 - 10 - 1 = 14.
            WriteSumIfFormulas(rowStart_E, _COLUMN_DETAILS + 2, 3, CurrentRowIndex - rowStart_E - 1);


            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 2,
                collapsedRow: true,
                collapsedColumn: false);

            WriteStrings(_COLUMN_NUMBER,
                "GuV → E/A",
                $"GuV zwischen {_result.Query.Begin:d} und {_result.Query.End:d}");

            var rowStart_N = CurrentRowIndex;
            CurrentRowIndex++;

            WriteSubtotalRows(
                "1. E/A <",
                $"GuV zur E/A vor dem {_result.Query.Begin:d}",
                _result.GetNominalEarlier());

            WriteSubtotalRows(
                "2. E/A ?",
                $"GuV ohne Entsprechung in der E/A",
                _result.GetNominalOtherOrOpen());

            WriteSubtotalRows(
                "3. E/A >",
                $"GuV zur E/A nach dem {_result.Query.End:d}",
                _result.GetNominalLater());

            WriteSumIfFormulas(rowStart_N, _COLUMN_DETAILS + 2, 3, CurrentRowIndex - rowStart_N - 1);
            // This is written after both blocks so that the section 2 count includes them; it uses
            // their level, 2.
            WriteSumIfFormulas(rowStart_2, _COLUMN_DETAILS + 2, 2, CurrentRowIndex - rowStart_2 - 1);


            SetOutlineLevel(
                outlineLevelRow: 1,
                outlineLevelColumn: 1,
                collapsedRow: false,
                collapsedColumn: true);

            WriteStrings(_COLUMN_NUMBER, "3", "GuV");
            WriteDecimals(_COLUMN_DETAILS + 2, _result.SumNominal);
            CurrentRowIndex++;


            // The Ü formula spans sections 1 to 3 at level 1, and is written only once all three
            // sections exist.
            WriteSumIfFormulas(rowStart_1, _COLUMN_DETAILS + 2, 1, CurrentRowIndex - rowStart_1 - 1);

            SetOutlineLevel(1, 1, false, false);
            WriteStrings(_COLUMN_NUMBER, "Σ");
            // The Σ row does not advance CurrentRowIndex, so the format ranges below end on this
            // row.
            WriteSumIfFormulasBottom(CurrentRowIndex, _COLUMN_DETAILS + 2, 1, CurrentRowIndex - rowStart_1 - 1);

            // Currency format and text colors cover column 4 from the Ü row to the Σ row; Save
            // comes last.
            SetCurrencyFormat(rowStart_1, _COLUMN_DETAILS + 2, CurrentRowIndex, _COLUMN_DETAILS + 2);
            SetTextColors(rowStart_1, _COLUMN_DETAILS + 2, CurrentRowIndex, _COLUMN_DETAILS + 2);
            Save();
        }

        /// <summary>
        /// Writes a level-3 group heading, its value rows, and then the heading's formula over the
        /// level-4 rows. An empty subtotals sequence yields a count of (r + 1) - r - 1 = 0.
        /// </summary>
        private void WriteSubtotalRows(
            string number,
            string name,
            IEnumerable<ReconciliationSubtotal> subtotals)
        {
            SetOutlineLevel(1, 3, true, false);
            WriteStrings(_COLUMN_NUMBER, number, name);

            var rowStartEarlier = CurrentRowIndex;
            CurrentRowIndex++;

            WriteValueRows(subtotals);
            WriteSumIfFormulas(rowStartEarlier, _COLUMN_DETAILS + 2, 4,
                CurrentRowIndex - rowStartEarlier - 1);
        }

        private void WriteValueRows(
            IEnumerable<ReconciliationSubtotal> subtotals)
        {
            foreach (var subtotal in subtotals)
            {
                SetOutlineLevel(1, 4, true, true);

                WriteStrings(
                    _COLUMN_NUMBER,
                    subtotal.Account.Number,
                    subtotal.Account.Name);

                // The amount is written negated, so a subtotal of 250 shows as -250. The count
                // goes next to it as text, such as "3 Posten".
                WriteDecimals(_COLUMN_DETAILS + 2, -subtotal.Amount);

                WriteStrings(_COLUMN_DETAILS + 3, subtotal.Count + " Posten");
                CurrentRowIndex++;
            }
        }

        #endregion
    }
}
