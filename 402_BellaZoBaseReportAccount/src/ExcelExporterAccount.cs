/*
 * Adapts the accounting-circle Excel export to per-account reports, where each item is a tuple of
 * account, full balance and account rows. Its overrides supply the progress text, a unique
 * worksheet name per account, the visible columns for non-default export choices, and the sheet
 * header.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportAccount.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.Base.ReportAccount
{
    public class ExcelExporterAccount : ExcelExporterAccountingCircle
    {
        public ExcelExporterAccount(IAccountingUnit defaultAccountingUnit, ReportParameterAccountingCircle parameter)
            : base(defaultAccountingUnit, parameter)
        {
        }

        #region ExcelExporterAccountingCircle

        protected override string GetTextProgressReportMultipleAccounts(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> tuple)
        {
            // Progress shows the account caption followed by the account's ToString text.
            return Resources.CaptionAccount + " " + tuple.Item1.ToString();
        }

        protected override string GetWorksheetCaption(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data)
        {
            // A repeated account number gets the next free suffix "-1", "-2", ..., so a second sheet
            // for account 4000 is titled "4000-1".
            if (ExistsWorkSheet(data.Item1.Number))
            {
                int suffix = 1;
                while (ExistsWorkSheet(data.Item1.Number + "-" + suffix))
                {
                    suffix++;
                }
                return data.Item1.Number + "-" + suffix;
            }
            else
            {
                // The first sheet for an account number uses the bare number, with no suffix.
                return data.Item1.Number;
            }
        }

        protected override void UpdateVisibleColumns()
        {
            // For the default export, the current VisibleColumns and column indexes stay
            // unchanged.
            if (!IsDefaultExport)
            {
                // Selection 2 has 13 columns: those of selection 3 plus mandatory-client number,
                // account number and accounting text. Any other selection keeps the current list
                // but still recomputes indexes.
                if (SelectedExport == 2)
                {
                    VisibleColumns = new string[] { "ColumnJournal", "ColumnAccountingDate", "ColumnDocumentDate", "ColumnDocumentNumber", "ColumnAccountingCircleText", "ColumnMandatoryClientNumber", "ColumnAccountNumber", "ColumnContraAccountTypeNumber", "ColumnContraAccountNumber", "ColumnContraAccountName", "ColumnDebit", "ColumnCredit", "ColumnAccountingText" };
                }
                else if (SelectedExport == 3)
                {
                    VisibleColumns = new string[] { "ColumnJournal", "ColumnAccountingDate", "ColumnDocumentDate", "ColumnDocumentNumber", "ColumnAccountingCircleText", "ColumnContraAccountTypeNumber", "ColumnContraAccountNumber", "ColumnContraAccountName", "ColumnDebit", "ColumnCredit" };
                }

                // Runs after the list is chosen so the first and second visible indexes match it.
                AssignIndexFirstAndSecondVisibleColumns();
            }
        }

        protected override void WriteHeader(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data, int lastVisibleColumn)
        {
            // The header spans from the first visible column to lastVisibleColumn. For example,
            // FirstDataColumn 1 and IndexFirstVisibleColumn 3 give 1 + 3 - 1 = 3.
            WriteShapeHeader(FirstDataColumn + IndexFirstVisibleColumn - 1, lastVisibleColumn, new string[] { Resources.CaptionAccount, data.Item1.ToStringRpic() });
        }

        #endregion ExcelExporterAccountingCircle
    }
}
