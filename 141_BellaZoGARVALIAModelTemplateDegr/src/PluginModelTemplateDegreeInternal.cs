/*
 * Converts template accounting degree internal items between database rows and objects. A row
 * becomes an item built from an assessment item read from column 1 and an internal account read
 * from column 2, and an insert passes those same two values as parameters. After each insert or
 * select, the item is added to its own assessment item.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;


namespace BellaZo.GARVALIA.ModelTemplateDegreeInternalItem
{
    public sealed class PluginModelTemplateDegreeInternal : PluginModelDeletable<ITemplateAccountingDegreeInternalItem>
    {
        public PluginModelTemplateDegreeInternal() : base()
        {
            Namespace = "Accountancy.GARVALIA.Model.TemplateAccountingDegreeInternalItem";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(ITemplateAccountingDegreeInternalItem templateAccountingDegreeInternal)
        {
            // Links the item back to its assessment item. AfterSelect does the same, so both
            // inserted and loaded items are added there.
            templateAccountingDegreeInternal.AssessmentItem.Add(templateAccountingDegreeInternal);
        }

        protected override void AfterSelect(ITemplateAccountingDegreeInternalItem templateAccountingDegreeInternal)
        {
            templateAccountingDegreeInternal.AssessmentItem.Add(templateAccountingDegreeInternal);
        }

        protected override object[] ObjectToInsertParams(ITemplateAccountingDegreeInternalItem data)
        {
            // The parameter order matches the column reads in RowToObject: assessment item first,
            // then account.
            return new object[]
            {
                data.AssessmentItem,
                data.Account,
            };
        }

        protected override ITemplateAccountingDegreeInternalItem RowToObject()
        {
            return new TemplateAccountingDegreeInternalItem(
            this.Read<IAssessmentItemBase>(1),
            this.Read<IInternalAccount>(2));
        }

        protected override void UpdateDependedData()
        {
            this.Load<TemplateAccountingDegreeInternalItemData>();
        }
    }
}
