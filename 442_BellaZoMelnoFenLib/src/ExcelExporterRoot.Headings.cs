using OfficeOpenXml.Style;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The report's heading, its column widths and its subtotal rows, as the report exporters
    /// (350, 408, 409, 412, 414) write them.
    /// </summary>
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// The current row as a subtotal: bold, a line above.
        /// </summary>
        protected void FormatAsSubtotal()
        {
            var style = CurrentRow.Style;
            style.Font.Bold = true;
            style.Border.Top.Style = ExcelBorderStyle.Thin;
        }

        /// <summary>
        /// The widths of the columns from the first on, one a column.
        /// </summary>
        protected void SetColumnWidths(params int[] widths)
        {
            for (var i = 0; i < widths.Length; i++)
            {
                SetColumnWidth(i + 1, widths[i]);
            }
        }

        /// <summary>
        /// The report's title (bold) and below it what it is about, from the column on; the rows
        /// below follow.
        /// </summary>
        protected void WriteHeaderRow(int column, string caption, string subCaption)
        {
            Worksheet.Cells[CurrentRowIndex, column].Value = caption;
            Worksheet.Cells[CurrentRowIndex, column].Style.Font.Bold = true;
            Worksheet.Cells[CurrentRowIndex, column].Style.Font.Size = 14;
            CurrentRowIndex++;
            Worksheet.Cells[CurrentRowIndex, column].Value = subCaption;
            CurrentRowIndex++;
        }
    }
}
