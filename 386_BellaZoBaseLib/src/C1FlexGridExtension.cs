/*
 * Adds columns to a C1FlexGrid and fills them. AddColumn builds a read-only, mergeable column from
 * a report column proxy's caption, format and width. AddValueColumn places an editable-or-not
 * decimal column formatted to the accounting unit's decimal digits. SetDataDynamicColumns fills
 * one row by invoking each proxy's value delegate with the accounting circle and writing the
 * result into the cell of the mapped column.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.Collections.Generic;
    using C1.Win.C1FlexGrid;
    using MelnoFen.Lib;

    public static class C1FlexGridExtension
    {
        public static Column AddColumn(this C1FlexGrid grid, ReportColumnProxy proxy)
        {
            Condition.ArgumentIsNotNull<C1FlexGrid>(grid, "grid");

            Column column = grid.Cols.Add();
            // The name is built from the column's index at creation, e.g. index 5 gives
            // "DynamicColumn5".
            column.Name = "DynamicColumn" + column.Index.ToString();
            column.AllowEditing = false;
            column.Caption = proxy.Caption;
            column.Format = proxy.Format;
            column.WidthDisplay = proxy.Width;
            column.AllowMerging = true;
            column.TextAlign = TextAlignEnum.LeftCenter;

            // Only boolean proxies set an explicit data type; all other types keep the grid's
            // default.
            if (proxy.Type == typeof(bool))
            {
                column.DataType = typeof(bool);
            }

            grid.InitCaption(column);

            return column;
        }

        public static Column AddValueColumn(this C1FlexGrid grid, IAccountingUnit accountingUnit, bool allowEditing, int position)
        {
            Condition.ArgumentIsNotNull<C1FlexGrid>(grid, "grid");
            Condition.ArgumentIsNotNull<IAccountingUnit>(accountingUnit, "accountingUnit");

            // A position of 0 or less appends at the end, and a positive position inserts at that
            // index.
            Column column = position > 0 ? grid.Cols.Insert(position) : grid.Cols.Add();
            column.AllowEditing = allowEditing;
            column.DataType = typeof(decimal);
            column.Width = 80;
            // For example, 2 decimal digits give the format "N2".
            column.Format = "N" + accountingUnit.NumberFormatInfo.NumberDecimalDigits.ToString();
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
            column.TextAlign = TextAlignEnum.RightCenter;
            
            return column;
        }

        public static void SetDataDynamicColumns(this C1FlexGrid grid, Dictionary<Column, ReportColumnProxy> dynamicColumns, int row, AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull<AccountingCircle>(accountingCircle, "accountingCircle");
            Condition.ArgumentIsNotNull<Dictionary<Column, ReportColumnProxy>>(dynamicColumns, "dynamicColumns");

            foreach (KeyValuePair<Column, ReportColumnProxy> column in dynamicColumns)
            {
                // The delegate is late-bound with the circle as its only argument, and the result
                // goes into the column's current index in the given row.
                grid.SetData(row, column.Key.Index, column.Value.GetValue.DynamicInvoke(new object[] { accountingCircle }));
            }
        }
    }
}
