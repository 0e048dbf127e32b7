/*
 * Moves an account's balance onto another account as a booking. CanTransfer enables the context
 * function only when the balance's own flag allows it. Transfer fills a modal form with the
 * balance's account, amount and end date as defaults. Only when the user confirms with OK does it
 * build an accounting circle with one row, book it and then run the book pipes on it.
 */
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.TransferBalance.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.TransferBalance
{
    /// <summary>
    /// Bucht den Saldo eines Kontos auf ein anderes Konto um: <see cref="FormTransfer"/> schlägt
    /// Betrag und Datum des Saldos vor, das Zielkonto wählt der Benutzer.
    /// </summary>
    [ContextFunction(typeof(SimpleBalance),
        Resources = typeof(Resources),
        CanExecute = nameof(CanTransfer),
        Execute = nameof(Transfer),
        Rank = "base-40_book_40_transfer_balance")]
    public sealed class PluginTransferBalance : Plugin, IPluginTransferBalance
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public bool CanTransfer(SimpleBalance balance)
        {
            return balance.CanTransfer;
        }

        /// <summary>
        /// Bucht den Saldo um: der Betrag geht aus dem Konto des Saldos (Haben) auf das gewählte
        /// Konto (Soll).
        /// </summary>
        public void Transfer(SimpleBalance balance)
        {
            using (var form = new FormTransfer())
            {
                form.AddRange(PluginModelFacade.GetAvailable<Assessment>().ToList());
                form.AddRange(PluginModelFacade.GetAvailable<IDocumentType>().ToList());
                form.Account = balance.Account;
                // Preselects the first available document type; when none is available this is
                // null.
                form.DocumentType = PluginModelFacade.GetAvailable<IDocumentType>().FirstOrDefault();
                form.AccountingDate = balance.EndProgression;
                form.DocumentDate = balance.EndProgression;
                form.AccountingText = string.Format(Resources.AccountingTextTransfer, balance.Account);
                form.Amount = balance.Amount;

                // The dialog's owner comes from the MDI plugin looked up through the kernel. Any
                // result other than OK, such as closing the dialog, returns without booking
                // anything.
                if (form.ShowDialog(Kernel.GetPlugin<IPluginMdi>().GetIfNotNull(p => p.MdiParent)) != DialogResult.OK)
                {
                    return;
                }

                var unit = balance.DefaultAccountingUnit;
                var circle = new AccountingCircle(unit, form.Assessment, form.DocumentType, PluginAuth.Current);
                circle.Add(new AccountingCircleData(form.AccountingDate, form.DocumentDate, form.DocumentNumber, form.AccountingText, form.Memo, PluginAuth.Current));
                var row = new AccountingCircleRow(circle, form.Amount, unit, form.Amount);
                // The account picked in the form is debited and the balance's account is credited
                // with the same amount. For example, 100 leaves the source account on the credit
                // side and arrives on the target on the debit side.
                row.Add(AccountingSide.Debit, form.Account);
                row.Add(AccountingSide.Credit, balance.Account);
                circle.Add(row);

                // Booking happens before the pipes are invoked, so the pipes receive a circle that
                // has already been booked.
                PluginTransactionDataFacade.Book(circle);
                PluginBookPipeInvoker.InvokePipes(circle);
            }
        }
    }
}
