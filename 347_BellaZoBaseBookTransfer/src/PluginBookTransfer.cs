/*
 * Adds a commit action on accounting row accounts that hands one circle row to the book plugin for
 * transfer. The CanExecute check gates on an access right and the row's shape. Execute marks the
 * row pending, then calls the book plugin with a list holding that row's circle.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using BellaZo.Base.Lib;

namespace BellaZo.Base.BookTransfer
{
    [ContextFunction(
        typeof(AccountingRowAccount),
        Resources = typeof(Properties.Resources),
        Caption = "MenüCaptionTransferCommon",
        Category = ContextFunctionCategory.Commit,
        Rank = "base-40_book_40_transfer",
        Execute = nameof(InitiateBookTransfer),
        CanExecute = nameof(CanBookTransfer)
    )]
    public class PluginBookTransfer : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBook PluginBook { get; set; }

        public bool CanBookTransfer(AccountingRowAccount accountingRowAccount)
        {
            // Without the access right, or for a dynamic row, the action is never offered.
            if (!PluginAuth.Access("accounting/accounting/1book")
                || accountingRowAccount.IsDynamic)
            {
                return false;
            }

            // Only a circle row without a split on both sides qualifies, which keeps the cast
            // below valid.
            return accountingRowAccount.AccountingRow is AccountingCircleRow
                && (!accountingRowAccount.AccountingRow.HasSplitOnBothSides());
        }

        public bool CanBookTransfer(IEnumerable<AccountingRowAccount> accountingRowAccounts)
        {
            // Only the first selected account decides, and an empty selection makes First throw.
            return CanBookTransfer(accountingRowAccounts.First());
        }

        public void InitiateBookTransfer(IEnumerable<AccountingRowAccount> accountingRowAccounts)
        {
            InitiateBookTransfer(accountingRowAccounts.First());
        }

        public void InitiateBookTransfer(AccountingRowAccount accountingRowAccount)
        {

            // The row is marked pending before the book plugin is called with its circle.
            PluginBook.SetPendingToTransfer(accountingRowAccount);
            var accountingCircles = new ArrayList();
            // This cast throws for a row that is not a circle row.
            accountingCircles.Add(((AccountingCircleRow)accountingRowAccount.AccountingRow).AccountingCircle);
            PluginBook.Call(accountingCircles);
        }
    }
}
