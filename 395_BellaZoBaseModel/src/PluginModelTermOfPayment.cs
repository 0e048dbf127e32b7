/*
 * Stores payment terms. Each term is tied to a term-of-payment account, and every selected or
 * inserted term is added to that account's terms. Rows map column 1 to the account, column 2 to
 * days and column 3 to percent, and inserts write Parent, Days and Percent in that order. Loading
 * is not automatic.
 */
using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelTermOfPayment : PluginModelDeletable<TermOfPayment>
	{
        //#############################################################################################################

        public PluginModelTermOfPayment()
        {
            this.Config = Base.Model.Properties.Resources.ConfigTermOfPayment;
            this.AutoLoad = false;
        }
        //#############################################################################################################

        protected override void AfterInsert(TermOfPayment term)
        {
            // The Contains check avoids adding, after an insert, a term that the account already
            // holds. Selected terms are added without this check.
            if (!term.Account.GetTerms().Contains(term))
            {
                term.Account.Add(term);
            }
        }

        protected override void AfterSelect(TermOfPayment term)
        {
            term.Account.Add(term);
        }

        protected override object[] ObjectToInsertParams(TermOfPayment term)
        {
            return new object[]
            {
                term.Parent,
                term.Days,
                term.Percent,
            };
        }

        protected override TermOfPayment RowToObject()
        {
            // Column 2 is unboxed as uint before narrowing to int, so its value must be a boxed
            // uint or the cast throws. In an unchecked context a value above int.MaxValue turns
            // negative, for example 4294967295 becomes -1.
            return new TermOfPayment
            (
                base.Read<ITermOfPaymentAccount>(1),
                (int)(uint)base.ReadValue(2),
                base.ReadDecimal(3)
            );
        }
        //#############################################################################################################
    }
}
