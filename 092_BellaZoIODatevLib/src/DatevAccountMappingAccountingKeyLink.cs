/*
 * Ties one accounting key to one DATEV account mapping and reads both the BellaZo account and the
 * DATEV account through that mapping, so the link always shows the mapping's current accounts.
 * Neither end may be null, and each end is registered separately as an implicit deletion guide.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Links an accounting key to an account mapping; deleted with the mapping or the key.
    /// </summary>
    public class DatevAccountMappingAccountingKeyLink : UserDeletableObject, IDatevAccountMappingAccountingKeyLink
    {
        public DatevAccountMappingAccountingKeyLink(IDatevAccountMapping accountMapping, IAccountingKey accountingKey)
        {
            Condition.ArgumentIsNotNull(accountMapping, nameof(accountMapping));
            Condition.ArgumentIsNotNull(accountingKey, nameof(accountingKey));

            AccountMapping = accountMapping;
            AccountingKey = accountingKey;
            AddImplicitDeletionGuide(accountMapping);
            AddImplicitDeletionGuide(accountingKey);
        }

        public IAccountingKey AccountingKey { get; }

        public IDatevAccountMapping AccountMapping { get; }

        public IAccount BellaZoAccount => AccountMapping.AccountBellaZo;

        public IDatevAccount DatevAccount => AccountMapping.AccountDatev;

        /// <summary>
        /// The cast yields null when the mapping is not an IUserDeletableObject, and the link then
        /// has no parent.
        /// </summary>
        public override IUserDeletableObject Parent => AccountMapping as IUserDeletableObject;

        public override string ToString() => AccountingKey.ToString();
    }
}
