/*
 * Rebooks the balance of one selected open item onto the same open item with a mandate the user
 * picks. Call first collects the unlocked accounts of the main account's set whose type is the
 * Mandates account type of the most recent payment setting of the main account's client. With none
 * found it only shows an information box. After the dialog is confirmed, it builds one accounting
 * circle holding a single row and books it, debiting and crediting the same main account and open
 * item by the absolute balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.CompleteMandate.Properties;
using BellaZo.Payment.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Payment.CompleteMandate
{
    /// <summary>
    /// Context function of the payment window on an open item whose direct debit lacks its
    /// mandate: the user picks one of the unlocked mandates of the open item's main account in
    /// <see cref="FormSelectMandate"/>, and the open item's balance is rebooked onto the open
    /// item with that mandate.
    /// </summary>
    public sealed class PluginCompleteMandate : TemplatePluginContextFunction<MandateCompletionSupporter>
    {
        public PluginCompleteMandate()
        {
            CaptionSingular = Resources.MenuCaption;
            Rank = "payment-complete_mandate";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override void Call(MandateCompletionSupporter supporter)
        {
            var mainAccount = supporter.OpenItem.MainAccount;
            // If the client has no payment setting, Recent() can yield null, so
            // accountTypeMandates is null; the filter below then matches no account and the
            // no-mandate message shows.
            var accountTypeMandates = PluginModelFacade.GetAvailable<PaymentSetting>()
                .Where(s => s.MandatoryClient == mainAccount.MandatoryClient).Recent()?.Mandates;
            var mandates = mainAccount.GetSet().OfType<IInternalAccount>()
                .Where(a => accountTypeMandates != null && a.Type == accountTypeMandates && !a.IsLocked)
                .ToList();
            if (mandates.None())
            {
                MessageBoxEx.Show(Resources.MessageNoMandateText, Resources.MenuCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (var form = new FormSelectMandate())
            {
                form.Add(mandates);
                // Any result but OK, such as Cancel, ends without booking anything.
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }
                var accountingUnit = PluginModelFacade.Default<IAccountingUnit>();
                // The absolute value keeps both sides equal whatever the balance's sign: a balance
                // of -120.50 books 120.50 as debit and as credit.
                var amount = Math.Abs(supporter.Balance.Amount);
                var circle = new AccountingCircle(accountingUnit, null, PluginModelFacade.Default<IDocumentType>(), PluginAuth.Current);
                var row = new AccountingCircleRow(circle, amount, accountingUnit, amount);
                circle.Add(row);
                // Only the debit side carries the chosen mandate, so the amount moves from the
                // open item without mandate onto the same open item with it.
                row.Add(AccountingSide.Debit, mainAccount, supporter.OpenItem, form.Mandate);
                row.Add(AccountingSide.Credit, mainAccount, supporter.OpenItem);
                circle.Add(new AccountingCircleData(DateTime.Today, DateTime.Today, supporter.OpenItem.Number, Resources.TextAccounting, string.Empty, PluginAuth.Current));
                PluginTransactionDataFacade.Book(new List<AccountingCircle> { circle });
            }
        }
    }
}
