/*
 * Writes open-item balances to a single-sheet Excel workbook: a title block, two header rows, one
 * row per balance sorted by number and then name, and a sum row below. The constructor only stores
 * the report parameter and the balances, and WriteToExcel does all the work in one pass before
 * saving. Whether _parameter.Mandates is null sets the layout. When it is set, two mandate columns
 * are inserted after the first three, which shifts every later column right by two. GetHeader1,
 * GetHeader2, GetVisibility and the row loop must therefore all yield the same columns in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ClearOpenItems
{
    public sealed class ExcelExporterClearOpenItems : ExcelExporterBase
    {
        private readonly List<SimpleBalance> _balances;
        private readonly ReportParameterClearOpenItems _parameter;

        public ExcelExporterClearOpenItems(IAccountingUnit defaultAccountingUnit, ReportParameterClearOpenItems parameter, List<SimpleBalance> balances)
            : base(defaultAccountingUnit)
        {
            // Null parameter or balances are rejected here, so the rest of the class can use both
            // fields without checks.
            Condition.ArgumentIsNotNull(parameter, "parameter");
            Condition.ArgumentIsNotNull(balances, "balances");
            _parameter = parameter;
            _balances = balances;
        }

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            CreateWorksheet(Properties.Resources.AccessCaption);
            WriteHeaderRow(1, Properties.Resources.AccessCaption, _parameter.MandatoryClient.ToString());
            WriteDetailRowAssessment(1, _parameter.Assessment);
            WriteDetailRowMandatoryClient(1, _parameter.MandatoryClient);
            WriteDetailRowMainAccount(1, _parameter.Account);
            CurrentRowIndex++;
            // The two values returned here are used as the row positions of the first and second
            // header rows in the merges below.
            int number = WriteHeaderRowColumns(1, GetHeader1().ToArray());
            int index = WriteHeaderRowColumns(1, GetHeader2().ToArray());
            // The first three columns share the same open-item caption in the first header row, so
            // they are merged across into one cell.
            MergeH(number, 1, 3);
            if (_parameter.Mandates != null)
            {
                // With mandates there are eleven columns. Columns 4–5 share the mandate name and
                // 8–9 share the development caption. Columns 6, 7, 10 and 11 repeat the same text
                // in both header rows, so they are merged down.
                MergeH(number, 4, 5);
                MergeV(number, index, 6);
                MergeV(number, index, 7);
                MergeH(number, 8, 9);
                MergeV(number, index, 10);
                MergeV(number, index, 11);
                SetColumnWidths(10, 30, 30, 10, 30, 15, 9, 12, 17, 12, 30);
            }
            else
            {
                // Without mandates the same pattern shifts two columns left, giving nine columns
                // and nine widths.
                MergeV(number, index, 4);
                MergeV(number, index, 5);
                MergeH(number, 6, 7);
                MergeV(number, index, 8);
                MergeV(number, index, 9);
                SetColumnWidths(10, 30, 30, 15, 9, 12, 17, 12, 30);
            }
            // This is the first data row; the sum formula later spans from here to the last
            // written row.
            int currentRowIndex = CurrentRowIndex;
            foreach(SimpleBalance balance in _balances.OrderByNumber().ThenBy(b => b.Name))
            {
                int index_ = 1;
                // The cast throws if a balance's Account is not an IOpenItemAccount.
                IOpenItemAccount openItemAccount = (IOpenItemAccount)balance.Account;
                WriteStrings(index_++, openItemAccount.Number);
                WriteStrings(index_++, openItemAccount.Name);
                WriteStrings(index_++, openItemAccount.Description);
                if (_parameter.Mandates != null)
                {
                    // The second entry of Accounts supplies the mandate number and name. It is
                    // read only when the mandate columns exist, so the column count stays aligned
                    // with the headers.
                    IAccount account = balance.Accounts[1];
                    WriteStrings(index_++, account.GetIfNotNull<IAccount, string>(m => m.Number));
                    WriteStrings(index_++, account.GetIfNotNull<IAccount, string>(m => m.Name));
                }
                WriteCurrencies(index_++, balance.Amount);
                // This counts balances in the whole list with an equal Amount, the balance itself
                // included. For amounts 10, 10 and 5 the column shows 2, 2 and 1.
                WriteIntegers(index_++, _balances.Count(b => balance.Amount == b.Amount));
                WriteStrings(index_++, MelnoFen.Lib.Util.LastChangeToString(balance.LastChangeDebit, balance.MultipleDebits));
                WriteStrings(index_++, MelnoFen.Lib.Util.LastChangeToString(balance.LastChangeCredit, balance.MultipleCredits));
                WriteDates(index_++, openItemAccount.TermsStart);
                // index_ is not incremented because terms of payment is the last column.
                WriteStrings(index_, TermOfPayment.ToString(openItemAccount.GetAvailableTerms()));
                FormatAsDetailData();
                CurrentRowIndex++;
            }
            WriteStrings(1, "Σ");
            // The amount column is 6 with mandates (3 + 2 + 1) and 4 without. The row span is the
            // number of data rows, so five balances give 5.
            WriteSumFormulasBottom(_parameter.Mandates != null ? 6 : 4, CurrentRowIndex - currentRowIndex, 1);
            FormatAsSubtotal();
            // One flag per column, starting at column 1, in the same order as the headers.
            SetColumnVisibility(1, GetVisibility().ToArray());
            Save();
        }

        private IEnumerable<bool> GetVisibility()
        {
            yield return VisibleColumns.Contains("ColumnNumber");
            yield return VisibleColumns.Contains("ColumnName");
            yield return VisibleColumns.Contains("ColumnDescription");
            if (_parameter.Mandates != null)
            {
                // Mandate column keys carry the mandate's Id as a suffix, so they only match keys
                // built for that same mandate.
                yield return VisibleColumns.Contains("columnDynamicNumber" + _parameter.Mandates.Id);
                yield return VisibleColumns.Contains("columnDynamicName" + _parameter.Mandates.Id);
            }
            yield return VisibleColumns.Contains("ColumnAmount");
            yield return VisibleColumns.Contains("ColumnCount");
            yield return VisibleColumns.Contains("ColumnLastChangeDebit");
            yield return VisibleColumns.Contains("ColumnLastChangeCredit");
            yield return VisibleColumns.Contains("ColumnTermsStart");
            yield return VisibleColumns.Contains("ColumnTerms");
        }

        private IEnumerable<string> GetHeader1()
        {
            yield return Lib.Properties.Resources.DisplayNameOpenItem;
            yield return Lib.Properties.Resources.DisplayNameOpenItem;
            yield return Lib.Properties.Resources.DisplayNameOpenItem;
            if (_parameter.Mandates != null)
            {
                yield return _parameter.Mandates.Name;
                yield return _parameter.Mandates.Name;
            }
            yield return Lib.Properties.Resources.DisplayNameSubtotal;
            yield return Lib.Properties.Resources.DisplayNameQuantity;
            yield return Lib.Properties.Resources.DisplayNameDevelopmentAndCompensation;
            yield return Lib.Properties.Resources.DisplayNameDevelopmentAndCompensation;
            yield return Lib.Properties.Resources.DisplayNameDate;
            yield return Lib.Properties.Resources.DisplayNameTermsOfPayment;
        }

        private IEnumerable<string> GetHeader2()
        {
            yield return MelnoFen.Lib.Properties.Resources.DisplayNameNumber;
            yield return MelnoFen.Lib.Properties.Resources.DisplayNameName;
            yield return MelnoFen.Lib.Properties.Resources.DisplayNameDescription;
            if (_parameter.Mandates != null)
            {
                yield return MelnoFen.Lib.Properties.Resources.DisplayNameNumber;
                yield return MelnoFen.Lib.Properties.Resources.DisplayNameName;
            }
            yield return Lib.Properties.Resources.DisplayNameSubtotal;
            yield return Lib.Properties.Resources.DisplayNameQuantity;
            yield return Lib.Properties.Resources.DisplayNameAccountingSideDebit;
            yield return Lib.Properties.Resources.DisplayNameAccountingSideCredit;
            yield return Lib.Properties.Resources.DisplayNameDate;
            yield return Lib.Properties.Resources.DisplayNameTermsOfPayment;
        }
    }
}
