/*
 * Maps stored rows to template degree item data objects and back, and keeps each item's parent
 * collection in step after inserts and selects.
 */
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.ModelTemplateDegreeInternalItemDatal
{
    public sealed class PluginModelTemplateDegreeInternalData : MelnoFen.Lib.PluginModel<TemplateAccountingDegreeInternalItemData>
    {
        public PluginModelTemplateDegreeInternalData()
        {
            Namespace = "Accountancy.GARVALIA.Model.TemplateAccountingDegreeInternalItemData";
            // The configuration is read from this assembly's embedded resources.
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(TemplateAccountingDegreeInternalItemData itemData)
        {
            // The contains check stops the same item from being added twice to its parent's
            // collection after an insert.
            if (!itemData.TemplateAccountingDegreeInternalItem.Contains(itemData))
                itemData.TemplateAccountingDegreeInternalItem.Add(itemData);
        }

        protected override void AfterSelect(TemplateAccountingDegreeInternalItemData itemData)
        {
            // Unlike the insert path, this adds the item without a contains check.
            itemData.TemplateAccountingDegreeInternalItem.Add(itemData);
        }

        protected override object[] ObjectToInsertParams(TemplateAccountingDegreeInternalItemData itemData)
        {
            // The parameters go in the order parent, percentage, text, the same order RowToObject
            // reads back from columns 1, 2 and 3.
            return new object[] { itemData.TemplateAccountingDegreeInternalItem, itemData.PercentBook, itemData.Text };
        }

        protected override TemplateAccountingDegreeInternalItemData RowToObject()
        {
            return new TemplateAccountingDegreeInternalItemData(Read<ITemplateAccountingDegreeInternalItem>(1), ReadDecimal(2), ReadString(3));
        }
    }
}
