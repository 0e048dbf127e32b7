/*
 * Stores rules that link two accounts and keeps each rule in the rule collections of both
 * accounts. Rows give the rule type from column 3 and the two accounts from columns 1 and 2.
 * Inserts write the same three values in the order account, account, type. Loading is not
 * automatic.
 */
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{

	public sealed class PluginModelRule : PluginModelDeletable<Rule>
	{
        //#############################################################################################################

        public PluginModelRule()
        {
            this.Config = Base.Model.Properties.Resources.ConfigRule;
            this.AutoLoad = false;
        }
        //#############################################################################################################

        protected override void AfterInsert(Rule rule)
        {
            // The Contains checks stop a rule that an account already holds from being added a
            // second time. Each side is checked on its own, so one account may get the rule while
            // the other already had it.
            if (!rule.Account1.GetRules().Contains(rule))
            {
                rule.Account1.Add(rule);
            }

            if (!rule.Account2.GetRules().Contains(rule))
            {
                rule.Account2.Add(rule);
            }
        }

        protected override void AfterSelect(Rule rule)
        {
            // Loaded rules are attached to both accounts without any check.
            rule.Account1.Add(rule);
            rule.Account2.Add(rule);
        }

        protected override object[] ObjectToInsertParams(Rule rule)
        {
            return new object[]
            {
                rule.Account1,
                rule.Account2,
                rule.Type
            };
        }

        protected override Rule RowToObject()
        {
            // The constructor takes the type first, so the read order differs from the column
            // order.
            return new Rule
            (
                base.ReadEnum<RuleType>(3),
                base.Read<IAccount>(1),
                base.Read<IAccount>(2)
            );
        }
        //#############################################################################################################
    }
}
