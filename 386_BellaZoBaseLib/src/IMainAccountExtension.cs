using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Properties of main accounts that their tags give.
    /// </summary>
    public static class IMainAccountExtension
    {
        /// <summary>
        /// A money account (cash, bank) is a main account tagged "Geldkonto"
        /// (<see cref="Constants.TAG_ACCOUNT_MONEY_ACCOUNT"/>).
        /// </summary>
        public static bool IsMoneyAccount(this IMainAccount account)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            return account.HasTag(Constants.TAG_ACCOUNT_MONEY_ACCOUNT);
        }
    }
}
