/*
 * Stores column schema data records through the generic plugin model. Each record is turned into
 * insert parameters and rebuilt from a result row. After an insert or select, the record is
 * registered in its owning column schema's collection. Settings come from embedded resources, and
 * automatic loading is off.
 */
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ModelColumnSchemaData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelColumnSchemaData
{
    public sealed class PluginModelColumnSchemaData : PluginModel<IColumnSchemaData>
    {
        public PluginModelColumnSchemaData() 
        {
            Config = Resources.Config;

            AutoLoad = false;
        }

        protected override void AfterInsert(IColumnSchemaData columnSchemaData)
        {
            // The Contains check stops a record that is already in its schema from being added a
            // second time.
            if (columnSchemaData.ColumnSchema.Contains(columnSchemaData) == false)
            {
                columnSchemaData.ColumnSchema.Add(columnSchemaData);
            }
        }

        protected override void AfterSelect(IColumnSchemaData columnSchemaData)
        {
            // There is no duplicate check here, because RowToObject creates a new instance for
            // each row.
            columnSchemaData.ColumnSchema.Add(columnSchemaData);
        }

        protected override object[] ObjectToInsertParams(IColumnSchemaData columnSchemaData)
        {
            // The parameter order is schema, number, name, description. RowToObject reads columns
            // 1 to 4 in the same order.
            return new object[]
            {
                columnSchemaData.ColumnSchema, columnSchemaData.Number, columnSchemaData.Name, columnSchemaData.Description
            };
        }

        protected override IColumnSchemaData RowToObject()
        {
            return new ColumnSchemaData(Read<IColumnSchema>(1), ReadString(2), ReadString(3), ReadString(4));
        }
    }
}
