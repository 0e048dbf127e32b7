/*
 * Converts stored rows to column objects and back, and registers each column in its schema's
 * collection after insert or select. A row rebuilds a column from the schema at field 1, and
 * dependent updates reload column data.
 */
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.ModelColumn.Properties;
using System;

namespace BellaZo.Mapping.ModelColumn
{
    public sealed class PluginModelColumn : PluginModelDeletable<IColumn>
    {
        public PluginModelColumn()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }
        protected override void AfterInsert(IColumn column)
        {
            // The check keeps a column already in its schema from being added a second time.
            if (!column.Schema.Contains(column))
            {
                column.Schema.Add(column);
            }
        }

        protected override void AfterSelect(IColumn column)
        {
            // Unlike AfterInsert, there is no containment check here.
            column.Schema.Add(column);
        }

        protected override object[] ObjectToInsertParams(IColumn column)
        {
            // The schema is the only insert parameter.
            return new object[] { column.Schema };
        }
        protected override IColumn RowToObject()
        {
            // Only field 1 is read here.
            return new Column(Read<IColumnSchema>(1));
        }

        protected override void UpdateDependedData()
        {
            Load<IColumnData>();
        }
    }
}
