/*
 * Maps DatevFormatData records to stored rows and back, with AutoLoad off. Insert parameters and
 * read columns use the same order: format, number, name, description. After an insert or select,
 * each record is attached to its owning format's collection.
 */
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.ModelDatevFormatData
{
    public sealed class PluginModelDatevFormatData : PluginModel<IDatevFormatData>
    {

        public PluginModelDatevFormatData()
        {
            Namespace = "BellaZo.IO.Datev.Model.DatevFormatData";
            Config = BellaZo.IO.Datev.ModelDatevFormatData.Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IDatevFormatData data)
        {
            // The check skips the add when the record is already in its format's Data list.
            if(!data.DatevFormat.Data.Contains(data))
            {
                data.DatevFormat.Add(data);
            }
        }

        protected override void AfterSelect(IDatevFormatData data)
        {
            // Selected rows are added without a Contains check.
            data.DatevFormat.Add(data);
        }

        protected override object[] ObjectToInsertParams(IDatevFormatData data)
        {
            return new object[] {
                data.DatevFormat,
                data.Number,
                data.Name,
                data.Description };
        }

        protected override IDatevFormatData RowToObject()
        {
            // Column 0 is not read here; columns 1 to 4 match the insert parameter order.
            return new DatevFormatData(Read<IDatevFormat>(1),ReadString(2), ReadString(3), ReadString(4));
        }

    }
}
