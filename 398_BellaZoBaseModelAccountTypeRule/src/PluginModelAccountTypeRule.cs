/*
 * Stores rules that each link two account types, and keeps both types' in-memory rule lists in
 * step with the stored rows. Loaded rows become rules through RowToObject, and AfterSelect then
 * attaches each one to both of its types. Inserts write both types as parameters, and AfterInsert
 * attaches the rule only where it is absent.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.Base.ModelAccountTypeRule
{
    public sealed class PluginModelAccountTypeRule: PluginModelDeletable<AccountTypeRule>
    {
        public PluginModelAccountTypeRule()
        {
            Config = Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override void AfterInsert(AccountTypeRule accountTypeRule)
        {
            // The Contains check keeps a type from listing the same rule twice.
            if (!accountTypeRule.AccountType1.GetRules().Contains(accountTypeRule))
            {
                accountTypeRule.AccountType1.Add(accountTypeRule);
            }

            if (!accountTypeRule.AccountType2.GetRules().Contains(accountTypeRule))
            {
                accountTypeRule.AccountType2.Add(accountTypeRule);
            }
        }
        protected override void AfterSelect(AccountTypeRule accountTypeRule)
        {
            // Unlike AfterInsert, this attaches the rule without checking for it first.
            accountTypeRule.AccountType1.Add(accountTypeRule);
            accountTypeRule.AccountType2.Add(accountTypeRule);
        }

        protected override object[] ObjectToInsertParams(AccountTypeRule accountTypeRule)
        {
            return new object[] {
                accountTypeRule.AccountType1,
                accountTypeRule.AccountType2
            };
        }
        protected override AccountTypeRule RowToObject()
        {
            return new AccountTypeRule(Read<IAccountType>(1), Read<IAccountType>(2));
        }
    }
}
