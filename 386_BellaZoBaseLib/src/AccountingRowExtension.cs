namespace BellaZo.Base.Lib
{
    using System.Collections.Generic;
    using System.Linq;
    using MelnoFen.Lib;

    public static class AccountingRowExtension
    {
        /// <summary>
        /// The internal account types of the set of the row's main account type on the side that
        /// the row does not book on that side: the accounts a completion may still add.
        /// </summary>
        public static IEnumerable<IInternalAccountType> GetNotBookedInternalAccountTypes(this AccountingRow accountingRow, AccountingSide accountingSide)
        {
            Condition.ArgumentIsNotNull(accountingRow, nameof(accountingRow));
            var main = accountingRow.GetMainAccountingRowAccount(accountingSide);
            if (main == null)
            {
                return new IInternalAccountType[0];
            }
            return main.AccountType.GetSet().OfType<IInternalAccountType>()
                .WhereNot(at => accountingRow.Books(at, accountingSide)).ToList();
        }
    }
}
