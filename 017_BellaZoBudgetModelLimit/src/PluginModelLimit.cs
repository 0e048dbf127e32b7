/*
 * Maps budget limits between database rows and ILimit objects. Amounts pass through the plan's
 * accounting unit Convert on write and read, and each limit is added to its position's collection
 * after insert or select.
 */
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Budget.ModelLimit
{
    public sealed class PluginModelLimit : PluginModel<ILimit>
    {
        public PluginModelLimit() => Config = BellaZo.Budget.ModelLimit.Properties.Resources.Config;
        protected override void AfterInsert(ILimit link)
        {
            // The check keeps a limit that is already in its position's collection from being
            // added twice.
            if (!link.Position.Contains(link)) link.Position.Add(link);
        }
        protected override void AfterSelect(ILimit link) => link.Position.Add(link);
        /// <summary>
        /// The order here is position, period, account, amount, which RowToObject reads back as
        /// columns 1 to 4.
        /// </summary>
        protected override object[] ObjectToInsertParams(ILimit link) => new object[] { link.Position, link.Period, link.Account, link.Plan.AccountingUnit.Convert(link.Amount) };
        protected override ILimit RowToObject()
        {
            IPosition position = Read<IPosition>(1);
            // The amount is read as an integer and converted through the position's plan
            // accounting unit.
            decimal amount = position.Plan.AccountingUnit.Convert(ReadInt(4));
            return new Limit(position, Read<IPeriod>(2), Read<IAccount>(3), amount);
        }
    }
}
