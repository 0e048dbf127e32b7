/*
 * Adds a context command to edit a row account's note. CanExecute allows it only with the access
 * right that Init defines and only for rows of a circle. Execute shows the current text in a
 * dialog and, on OK, stores the edited text through the transaction data facade inside a repeated
 * transaction.
 */
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.EditAccountingText.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.EditAccountingText
{
    /// <summary>
    /// Context command on an account of a circle's row: edits its note (Anmerkung) in a dialog and
    /// stores it through the transaction data, booked or draft.
    /// </summary>
    [ContextFunction(
        typeof(AccountingRowAccount),
        Resources = typeof(Resources),
        Caption = "CaptionContextFunction",
        Category = ContextFunctionCategory.Edit,
        Rank = Constants.RANK_EDIT_ACCOUNTING_TEXT)]
    public sealed class PluginEditAccountingText : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Only accounts of a circle's rows have a stored note.
        /// </summary>
        public bool CanExecute(AccountingRowAccount accountingRowAccount)
        {
            // Both checks must hold: the access right and a row that is an AccountingCircleRow.
            return PluginAuth.Access(Constants.ACCESS_BOOK_EDIT_ROW_ACCOUNT_TEXT) && accountingRowAccount.AccountingRow is AccountingCircleRow;
        }

        public void Execute(AccountingRowAccount accountingRowAccount)
        {
            using (var form = new FormEditAccountingText { AccountingText = accountingRowAccount.Text })
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The edited text is read into a local once, and every attempt of the repeater
                // stores that value.
                var text = form.AccountingText;
                if (PluginTransactionRepeater.Clone(Resources.ActionNameSave).Start(() => PluginTransactionDataFacade.CreateText(accountingRowAccount, text)))
                {
                    // The in-memory note changes only when Start returns true, so a failed save
                    // leaves the shown note as it was.
                    accountingRowAccount.Text = text;
                }
            }
        }

        public override void Init()
        {
            // This defines the access right that CanExecute checks.
            PluginAuth.Define(Constants.ACCESS_BOOK_EDIT_ROW_ACCOUNT_TEXT, Resources.AccessCaption, Resources.AccessDescription);
        }
    }
}
