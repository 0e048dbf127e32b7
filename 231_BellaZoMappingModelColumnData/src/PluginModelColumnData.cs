/*
 * Maps column-data records between stored rows and Lib.ColumnData objects for the PluginModel
 * base. Inserts send eleven values in a fixed order, and RowToObject reads the same fields back
 * from positions 1 to 11. The insert and select hooks both attach each record to its owning
 * column's collection.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.Mapping.ModelColumnData
{
    public sealed class PluginModelColumnData : PluginModel<Lib.IColumnData>
    {
        public PluginModelColumnData()
        {
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }
        protected override void AfterInsert(Lib.IColumnData columnData)
        {
            // The containment check keeps an already attached record from being added to its
            // column twice. AfterSelect adds without this check.
            if (!columnData.Column.Contains(columnData))
            {
                columnData.Column.Add(columnData);
            }
        }
        protected override void AfterSelect(Lib.IColumnData columnData)
        {
            columnData.Column.Add(columnData);
        }
        protected override object[] ObjectToInsertParams(Lib.IColumnData data)
        {
            // This order mirrors the read positions 1 to 11 in RowToObject.
            return new object[] {
                data.Column,
                data.Number,
                data.Name,
                data.Description,
                data.Type,
                data.Assessment,
                data.Begin,
                data.End,
                data.TransactionData,
                data.Account,
                data.Formula
            };
        }
        protected override Lib.IColumnData RowToObject()
        {
            // Position 0 is not read; the fields start at index 1.
            var column = this.Read<Lib.IColumn>(1);
            var number = this.ReadString(2);
            var name = this.ReadString(3);
            var description = this.ReadString(4);
            var type = this.ReadEnum<Lib.ColumnType>(5);
            var assessment = this.Read<Base.Lib.Assessment>(6);
            // A null begin or end becomes DateTime.MinValue, so ReadDateTime is only called on
            // non-null values.
            var begin = this.ReadValue(7) == null ? DateTime.MinValue : this.ReadDateTime(7);
            var end = this.ReadValue(8) == null ? DateTime.MinValue : this.ReadDateTime(8);
            var transactionData = this.ReadEnum<Base.Lib.TransactionDataEnum>(9);
            var account = this.Read<Base.Lib.IAccount>(10);
            var formula = this.ReadString(11);
            return new Lib.ColumnData(
                column,
                number,
                name,
                description,
                type,
                assessment,
                begin,
                end,
                transactionData,
                account,
                formula
                );
        }
    }
}
