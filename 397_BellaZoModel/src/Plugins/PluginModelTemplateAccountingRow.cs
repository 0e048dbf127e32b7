/*
 * Maps template rows to stored records. On save it converts the decimal amount and quantity to
 * long integers through accounting units, and on load it converts them back. Each loaded row is
 * attached to its circle, and loading rows triggers loading their accounts.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Model.Plugins
{
    public sealed class PluginModelTemplateAccountingRow : PluginModelDeletable<TemplateAccountingRow>
    {
        public PluginModelTemplateAccountingRow()
        {
            this.Config = Properties.Resources.ConfigTemplateAccountingRow;
            this.AutoLoad = false;
        }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public MelnoFen.Lib.IPluginModel<TemplateAccountingCircle> PluginModelTemplateAccountingCircle { get; set; }

        protected override void AfterSelect(TemplateAccountingRow templateAccountingRow)
        {
            templateAccountingRow.TemplateAccountingCircle.Add(templateAccountingRow);
        }
        /// <summary>
        /// The amount is converted with the circle's default unit and the quantity with the row's
        /// own unit. Column order is circle, amount, unit, quantity.
        /// </summary>
        protected override object[] ObjectToInsertParams(TemplateAccountingRow templateAccountingRow)
        {
            long amount = templateAccountingRow.TemplateAccountingCircle.DefaulAccountingUnit.Convert(templateAccountingRow.Amount);
            long quantity = templateAccountingRow.AccountingUnit.Convert(templateAccountingRow.Quantity);

            return new object[] { templateAccountingRow.TemplateAccountingCircle, amount, templateAccountingRow.AccountingUnit, quantity };
        }
        protected override TemplateAccountingRow RowToObject()
        {
            var defaulAccountingUnit = PluginModelFacade.Default<IAccountingUnit>();
            var accountingUnitQuantity = this.Read<IAccountingUnit>(3);

            var templateAccountingCircle = this.Read<TemplateAccountingCircle>(1);
            // The amount is converted back with the facade's default unit, not a stored one. It
            // therefore round-trips only while that unit matches the one the circle used at save
            // time. Loaded circles are built with this same default.
            decimal amount = defaulAccountingUnit.Convert(ReadInt(2));
            decimal quantity = accountingUnitQuantity.Convert(ReadInt(4));

            return new TemplateAccountingRow(templateAccountingCircle, amount, accountingUnitQuantity, quantity);
        }
        protected override void UpdateDependedData()
        {
            base.Load<AccountingRowAccount>();
        }
    }
}
