/*
 * Extension queries over a set of accounting keys: one tests whether a key string is the
 * general-reversal key of any entry, the other looks at the keys that carry an
 * AccountContraSplitSplitZero value.
 */
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public static class IEnumerableAccountingKeyExtension
    {
        public static bool GetIsGeneralReversalAffair(this IEnumerable<IAccountingKey> accountingKeys, string accountingKey)
        {
            Condition.ArgumentIsNotNull(accountingKeys, "accountingKeys");
            Condition.ArgumentIsNotNull(accountingKey, "accountingKey");

            // Generalumkehrung kann nur gebucht werden wenn der Buchungsschlüssel ein Zweistelliger-String ist
            if (accountingKey.Length != 2)
            {
                return false;
            }

            // Plain string equality, e.g. "20" is true only if some key's KeyGeneralReversal is
            // exactly "20".
            return accountingKeys.Any(k => k.KeyGeneralReversal == accountingKey);
        }

        public static bool IsSingleOrNoneMandatoryClient(this IEnumerable<IAccountingKey> accountingKeys)
        {
            // Keys with a null AccountContraSplitSplitZero are dropped first; the array lets both
            // checks run on the same filtered set without enumerating the source again.
            IAccountingKey[] filteredAccountingKeys = accountingKeys.Where(k => k.AccountContraSplitSplitZero != null).ToArray();

            return filteredAccountingKeys.None() || filteredAccountingKeys.IsSingle();
        }
    }
}
