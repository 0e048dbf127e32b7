/*
 * Defines a context function for accounting circles whose availability check reports false for
 * every circle and whose execution does nothing. Private helpers pick out the circle's single
 * persisted open item and check the circle's source identifier against two fixed values.
 */
using System.Linq;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Payment.ManageSolvency.Properties;

namespace BellaZo.Payment.ManageSolvency
{
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Resources), Caption = "Caption", Category = ContextFunctionCategory.AccountingCircle, Rank = "payment-manage_solvency")]
    public sealed class PluginManageSolvency : Plugin
    {
        public bool CanExecute(AccountingCircle accountingCircle)
        {
            accountingCircle.ArgumentIsNotNull("accountingCircle");

            return false;
        }

        public void Execute(AccountingCircle accountingCircle)
        {
        }

        private static IOpenItemAccount GetUniquePersistedOpenItem(AccountingCircle accountingCircle)
        {
            var openItems = accountingCircle.GetOpenItems().Where(op => op.IsPersisted).Distinct();

            // Returns null when there are no distinct persisted open items or more than one; equal
            // duplicates collapse first, so one item listed twice still counts as unique.
            return openItems.IsSingle() ? openItems.Single() : null;
        }

        private static bool HasUniquePersistedOpenItem(AccountingCircle accountingCircle)
        {
            return GetUniquePersistedOpenItem(accountingCircle) != null;
        }

        private static bool IsSourceSupported(AccountingCircle accountingCircle)
        {
            return accountingCircle.Source.Id == "75D33C6A-1AE7-41E0-960F-8C3E1876E774" || accountingCircle.Source.Id == "7D593660-3F41-427A-9E99-F971ED44D96A";
        }
    }
}
