/*
 * Decides whether accounts may be deleted. Deletion is refused with a message when any available
 * payment setting still references one of the given accounts, and allowed otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.DeletionConfirmerAccount.Properties;

namespace BellaZo.Payment.DeletionConfirmerAccount
{
    public sealed class PluginDeletionConfirmerAccount : TemplatePluginDeletionConfirmer<IAccount>
    {
        public override DeletionConfirmationResult CanDelete(params IAccount[] accounts)
        {
            // The whole batch is judged together, so one account in use blocks them all. An empty
            // array always yields CanDelete true.
            return PluginModelFacade.GetAvailable<PaymentSetting>().Any(s => IsAccountUsed(s, accounts)) ?
                new DeletionConfirmationResult(accounts) { CanDelete = false, Message = Resources.MessageAccountUsed } :
                new DeletionConfirmationResult(accounts) { CanDelete = true };
        }

        private static bool IsAccountUsed(PaymentSetting setting, IEnumerable<IAccount> accounts)
        {
            // An account counts as used if it is the setting's Payment, TaxOffice or Difference
            // account, matched by the accounts' default equality.
            return accounts.Contains(setting.Payment) || accounts.Contains(setting.TaxOffice) ||
                accounts.Contains(setting.Difference);
        }
    }
}
