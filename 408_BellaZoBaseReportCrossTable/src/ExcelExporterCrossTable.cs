/*
 * Builds a spreadsheet cross table in which each cell sums the balance amounts for one pair of
 * accounts: the row account is the balance's first account and the column account is its second.
 * The constructor stores the parameter and the balance list, and SetHiddenColumns stores which
 * columns to hide. WriteToExcel then writes, in order, the title, the header details, two header
 * rows, one data row per row account and a bottom sum row, and saves the file. Each data row and
 * the bottom row use sum formulas.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using LibResources = BellaZo.MelnoFen.Lib.Properties.Resources;

namespace BellaZo.Base.ReportCrossTable
{
    public sealed class ExcelExporterCrossTable : ExcelExporterBase
    {
        /// <summary>
        /// Flat list of balances. WriteToExcel scans it once per cell, matching on Accounts[0] and
        /// Accounts[1].
        /// </summary>
        private readonly List<SimpleBalance> _balances;

        private readonly ReportParameterCrossTable _parameter;

        /// <summary>
        /// Only SetHiddenColumns assigns this field, and WriteToExcel and GetIndexLastVisibleColumn
        /// read it. SetHiddenColumns must therefore run before WriteToExcel.
        /// </summary>
        private List<IAccount> _hiddenColumns;

        private bool _hiddenSumColumn;

        public ExcelExporterCrossTable(IAccountingUnit defaultAccountingUnit, ReportParameterCrossTable parameter, List<SimpleBalance> balances)
            : base(defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(parameter, nameof(parameter));
            Condition.ArgumentIsNotNull(balances, nameof(balances));

            _parameter = parameter;
            _balances = balances;
        }

        public void SetHiddenColumns(IEnumerable<IAccount> hidden, bool hiddenSumColumn)
        {
            Condition.ArgumentIsNotNull(hidden, nameof(hidden));

            // Copying into a list lets Contains be called repeatedly without re-enumerating the
            // caller's sequence.
            _hiddenColumns = hidden.ToList();
            _hiddenSumColumn = hiddenSumColumn;
        }

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            CreateWorksheet(Properties.Resources.AccessCrosstableCaption);

            // This runs before the null entries are appended below, so the count here excludes the
            // extra null column.
            var indexLastVisibleColumn = GetIndexLastVisibleColumn();

            WriteShapeHeader(1, indexLastVisibleColumn, Properties.Resources.AccessCrosstableCaption, _parameter.MandatoryClient.ToString());

            var headerDetails = GetHeaderDetails();

            // The header details go on the row that was current before this increment.
            CurrentRowIndex++;
            WriteShapeHeaderDetails(headerDetails, CurrentRowIndex - 1, 1, indexLastVisibleColumn);

            // Appending null adds a column and a row that collect balances whose account is null.
            // Their labels come from the NotNamed resources through GetNumber and GetName. These
            // calls change the parameter's own lists.
            _parameter.SortedColumnAccounts.Add(null);
            _parameter.SortedRowAccounts.Add(null);

            // Two header rows: the first shows account numbers and the second shows names. Column
            // 1 is number, column 2 is name, then one column per account, then Σ.
            var startRowColumns = WriteHeaderRowColumns(1, new[] { LibResources.DisplayNameNumber, LibResources.DisplayNameName }.Concat(_parameter.SortedColumnAccounts.Select(GetNumber)).Concat(new[] { "Σ" }).ToArray());
            var endRowColumns = WriteHeaderRowColumns(1, new[] { LibResources.DisplayNameNumber, LibResources.DisplayNameName }.Concat(_parameter.SortedColumnAccounts.Select(GetName)).Concat(new[] { "Σ" }).ToArray());

            MergeV(startRowColumns, endRowColumns, 1);
            MergeV(startRowColumns, endRowColumns, 2);
            // With 3 accounts plus the null entry (Count 4), data fills columns 3 to 6 and the Σ
            // column is 2 + 4 + 1 = 7.
            MergeV(startRowColumns, endRowColumns, 2 + _parameter.SortedColumnAccounts.Count + 1);

            SetColumnWidths(new[] { 10, 30 }.Concat(Enumerable.Repeat(15, _parameter.SortedColumnAccounts.Count + 1)).ToArray());

            // Visibility starts at column 3, with one flag per account and a last flag for the Σ
            // column.
            SetColumnVisibility(3, _parameter.SortedColumnAccounts.Select(a => !_hiddenColumns.Contains(a)).Concat(new[] { !_hiddenSumColumn }).ToArray());

            RepeatColumnsUntil(1);
            RepeatRowsUntil(endRowColumns);

            var startRow = CurrentRowIndex;

            foreach (var rowAccount in _parameter.SortedRowAccounts)
            {
                // Each cell is the sum of Amount over the balances matching this row account and
                // that column account. A pair with no matching balance gives 0.
                var numbers = _parameter.SortedColumnAccounts.Select(a => _balances.Where(b => b.Accounts[0] == rowAccount && b.Accounts[1] == a).Sum(b => b.Amount)).ToList();

                // Unless every null value should be shown, a row whose cells are all zero is
                // skipped and takes no sheet row.
                if (NullValueVisibility != NullValueVisibility.All)
                {
                    if (!numbers.Any(b => b != decimal.Zero))
                    {
                        continue;
                    }
                }

                WriteStrings(1, GetNumber(rowAccount), GetName(rowAccount));
                WriteCurrencies(3, GetAccountingUnit(), numbers.ToArray());
                // The row total goes in the column after the last account column and sums columns
                // 3 through 3 + Count − 1.
                WriteSumColumnFormula(3 + _parameter.SortedColumnAccounts.Count, 3, 3 + _parameter.SortedColumnAccounts.Count - 1, GetAccountingUnit());
                FormatAsDetailData();

                CurrentRowIndex++;
            }

            WriteStrings(1, "Σ");
            // The height is the number of data rows actually written, so skipped rows are not
            // counted. The width covers every account column plus the Σ column.
            WriteSumFormulasBottom(3, CurrentRowIndex - startRow, _parameter.SortedColumnAccounts.Count + 1, GetAccountingUnit());
            FormatAsSubtotal();

            SetTextColors(startRow, 3, CurrentRowIndex, 3 + _parameter.SortedColumnAccounts.Count + 1);

            Save();
        }

        private IAccountingUnit GetAccountingUnit()
        {
            // Quantified reports use the explicit accounting unit; all others use the default one.
            return _parameter.Quantified ? _parameter.ExplicitAccountingUnit : DefaultAccountingUnit;
        }

        private static Tuple<string, string> GetHeaderDetailColumnAccountType(ReportParameterCrossTable parameter)
        {
            return new Tuple<string, string>(Properties.Resources.HeaderDetailColumnAccountType, parameter.ColumnAccountType.ToString());
        }

        private static Tuple<string, string> GetHeaderDetailFilterAccountType(ReportParameterCrossTable parameter)
        {
            return new Tuple<string, string>(Properties.Resources.HeaderDetailFilterAccountType, parameter.FilterAccountType.ToString());
        }

        private static Tuple<string, string> GetHeaderDetailRowAccountType(ReportParameterCrossTable parameter)
        {
            return new Tuple<string, string>(Properties.Resources.HeaderDetailRowAccountType, parameter.RowAccountType.ToString());
        }

        private Tuple<string, string>[] GetHeaderDetails()
        {
            // The accounting unit detail appears only when IsExplicitAccountingUnit is false. The
            // filter type detail appears only when it is set.
            return new[] { GetHeaderDetailAssessment(_parameter.Assessment), GetHeaderDetailMandatoryClient(_parameter.MandatoryClient) }
                        .Concat(_parameter.IsExplicitAccountingUnit ? new Tuple<string, string>[] { } : new[] { GetHeaderDetailAccountingUnit(_parameter.ExplicitAccountingUnit ?? DefaultAccountingUnit, _parameter.Quantified) })
                        .Concat(new[]
                        {
                            GetHeaderDetailTransactionData(_parameter.TransactionData),
                            GetHeaderDetailReportPeriod(_parameter.Begin, _parameter.End),
                            GetHeaderDetailColumnAccountType(_parameter),
                            GetHeaderDetailRowAccountType(_parameter)
                        })
                        .Concat(_parameter.FilterAccountType != null ? new[] { GetHeaderDetailFilterAccountType(_parameter) } : new Tuple<string, string>[] { })
                        .ToArray();
        }

        /// <summary>
        /// Gives the last column spanned by the title and header details.
        /// </summary>
        private int GetIndexLastVisibleColumn()
        {
            if (_hiddenColumns.None())
            {
                // With nothing hidden, 4 accounts and a visible Σ column, this is 2 + 4 + 1 = 7.
                return 2 + _parameter.SortedColumnAccounts.Count + (!_hiddenSumColumn ? 1 : 0);
            }

            // FindLastIndex returns the zero-based position of the last account that is not
            // hidden, or −1 if every account is hidden.
            return 2 + _parameter.SortedColumnAccounts.FindLastIndex(a => !_hiddenColumns.Contains(a)) + (!_hiddenSumColumn ? 1 : 0);
        }

        private static string GetName(IAccount account)
        {
            return account.GetIfNotNull(a => a.Name, ReportsLib.Properties.Resources.NotNamedName);
        }

        private static string GetNumber(IAccount account)
        {
            return account.GetIfNotNull(a => a.Number, ReportsLib.Properties.Resources.NotNamedNumber);
        }
    }
}
