/*
 * Classifies account types by the marker interface they implement, either into an account degree
 * or through paired is and is-not predicates.
 */
namespace BellaZo.Base.Lib
{
    public static class IAccountTypeExtension
    {
        public static AccountDegree ToAccountDegree(this IAccountType accountType)
        {
            // The checks run in the order main, internal, open item, so a type implementing
            // several of these interfaces gets the degree of the first match.
            if (accountType is IMainAccountType)
            {
                return AccountDegree.Double;
            }
            if (accountType is IInternalAccountType)
            {
                return AccountDegree.Internal;
            }
            if (accountType is IOpenItemAccountType)
            {
                return AccountDegree.OpenItem;
            }
            // A null type or one without any of the three interfaces ends here, because an is test
            // on null is false.
            return AccountDegree.Undefined;
        }

        public static bool IsOpenItemType(this IAccountType accountType)
        {
            return accountType is IOpenItemAccountType;
        }
        public static bool IsNotOpenItemType(this IAccountType accountType)
        {
            // Because an is test on null is false, every IsNot predicate returns true for a null
            // type.
            return !accountType.IsOpenItemType();
        }

        public static bool IsMainType(this IAccountType accountType)
        {
            return accountType is IMainAccountType;
        }
        public static bool IsNotMainType(this IAccountType accountType)
        {
            return !accountType.IsMainType();
        }

        public static bool IsInternalType(this IAccountType accountType)
        {
            return accountType is IInternalAccountType;
        }
        public static bool IsNotInternalType(this IAccountType accountType)
        {
            return !accountType.IsInternalType();
        }

        /// <summary>
        /// Open-item types are not user managed unless they also implement the main or internal
        /// interface.
        /// </summary>
        public static bool IsUserManaged(this IAccountType accountType)
        {
            return accountType.IsMainType() || accountType.IsInternalType();
        }
    }
}
