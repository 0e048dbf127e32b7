using OfficeOpenXml.Style;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// The current row as a subtotal: bold, lined above.
        /// </summary>
        protected void FormatAsSubtotal()
        {
            var style = CurrentRow.Style;
            style.Font.Bold = true;
            style.Border.Top.Style = ExcelBorderStyle.Thin;
        }

        /// <summary>
        /// The widths of the columns from the first on, one each.
        /// </summary>
        protected void SetColumnWidths(params int[] widths)
        {
            for (var index = 0; index < widths.Length; index++)
            {
                SetColumnWidth(index + 1, widths[index]);
            }
        }

        /// <summary>
        /// Groups the current row at the level (written into the column); with hideCollapsed the
        /// row is hidden while its group starts collapsed. Where rowLevel is not negative, the
        /// column holds rowLevel instead: the row stays grouped at level but is summed up at
        /// rowLevel (a subtotal row inside its group counts for the group above).
        /// </summary>
        protected void SetOutlineLevel(int column, int level, bool collapsed, bool hideCollapsed, int rowLevel)
        {
            SetOutlineLevel(column, level, collapsed);
            CurrentRow.Hidden = hideCollapsed && collapsed;
            if (rowLevel >= 0)
            {
                Worksheet.Cells[CurrentRowIndex, column].Value = rowLevel;
            }
        }

        /// <summary>
        /// Groups the current row at outlineLevelRow and writes outlineLevelColumn into the first
        /// column, the level by which the sums of the sheet add up its rows.
        /// </summary>
        protected void SetOutlineLevel(int outlineLevelRow, int outlineLevelColumn, bool collapsedRow, bool collapsedColumn)
        {
            Worksheet.Cells[CurrentRowIndex, 1].Value = outlineLevelColumn;
            var row = CurrentRow;
            row.OutlineLevel = outlineLevelRow;
            row.Collapsed = collapsedRow || collapsedColumn;
        }

        /// <summary>
        /// The heading of the report: its title in bold and the lines below it, one row each, in
        /// the column; the rows below follow.
        /// </summary>
        protected void WriteHeaderRow(int column, string title, params string[] lines)
        {
            Worksheet.Cells[CurrentRowIndex, column].Value = title;
            CurrentRow.Style.Font.Bold = true;
            CurrentRowIndex++;
            foreach (var line in lines)
            {
                Worksheet.Cells[CurrentRowIndex, column].Value = line;
                CurrentRowIndex++;
            }
        }
    }
}
