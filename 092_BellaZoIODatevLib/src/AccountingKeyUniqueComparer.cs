/*
 * Lists the accounting keys that could still be assigned to a DATEV account mapping, matched by
 * percentage. A split main account offers keys whose Percentage equals its PercentBook, minus keys
 * already linked through a mapping to a non-automatic DATEV account. A non-split account on an
 * automatic DATEV account offers keys matching the percentage of any of its non-zero splits that
 * the mapping does not yet hold. All other cases yield an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public static class AccountingKeyUniqueComparer
    {
        public static IEnumerable<IAccountingKey> GetPossibleAccountingKeys(IDatevAccountMapping accountMapping, IAccountingKey[] accountingKeys, IDatevAccountMappingAccountingKeyLink[] keyLinks)
        {
            Condition.ArgumentIsNotNull(accountMapping, nameof(accountMapping));

            IAccount account = accountMapping.AccountBellaZo;
            if (! (account is IMainAccount mainAccount))
                return new IAccountingKey[] {};

            if (mainAccount.Split)
            {
                IEnumerable<IAccountingKey> possibleKeys = accountingKeys.Where(k => k.Percentage == mainAccount.PercentBook);
                // ToDictionary throws if two of these links share the same accounting key.
                var assignedInAutomaticAccounts = keyLinks.Where(l => ! l.AccountMapping.AccountDatev.IsAutomatic)
                                                          .ToDictionary(l => l.AccountingKey, l => l.BellaZoAccount);

                return possibleKeys.WhereNot(key => assignedInAutomaticAccounts.ContainsKey(key));
            }

            if (accountMapping.AccountDatev.IsAutomatic)
            {
                return mainAccount.GetSplits()
                                  .Where(s => s.PercentBook != 0)
                                  .ToArray()
                                  .SelectMany(a => accountingKeys.Where(k => k.Percentage == a.PercentBook && ! accountMapping.AccountingKeys.Contains(k)));
            }

            return new IAccountingKey[] {};
        }
    }
}
