/*
 * Applies impartial, partial or filter settings to every balance in a sequence and changes each
 * balance in place. The sequence is first copied into a list so that ForEach can run over it.
 */
namespace BellaZo.Base.Lib
{
    using System.Linq;
    using System.Collections.Generic;
    using MelnoFen.Lib;

    public static class IEnumerableBalanceExtension
    {
        public static void ToImpartial(this IEnumerable<Balance> balances)
        {
            Condition.ArgumentIsNotNull<IEnumerable<Balance>>(balances, "balances");

            balances.ToList().ForEach(b => b.SetImpartial());
        }

        public static void ToPartial(this IEnumerable<Balance> balances, IAccountingUnit accountingUnit, bool quantified)
        {
            Condition.ArgumentIsNotNull<IEnumerable<Balance>>(balances, "balances");
            Condition.ArgumentIsNotNull<IAccountingUnit>(accountingUnit, "accountingUnit");

            // Unlike SetFilter, partial mode requires an accounting unit regardless of the
            // quantified flag.
            balances.ToList().ForEach(b => b.SetPartial(accountingUnit, quantified));
        }

        public static void SetFilter(this IEnumerable<Balance> balances, IAccountingUnit accountingUnit, bool quantified)
        {
            Condition.ArgumentIsNotNull<IEnumerable<Balance>>(balances, "balances");
            // The accounting unit may be null only when quantified is false, so SetFilter(null,
            // false) passes and SetFilter(null, true) is rejected.
            Condition.ArgumentIs<bool>(quantified, q => !q || accountingUnit != null, "quantified", "");

            balances.ToList().ForEach(b => b.SetFilter(accountingUnit, quantified));
        }
    }
}
