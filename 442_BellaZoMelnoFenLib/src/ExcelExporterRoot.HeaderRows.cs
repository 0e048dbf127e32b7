namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// The report's title (bold) alone, in the column; the rows below follow.
        /// </summary>
        protected void WriteHeaderRow(int column, string caption)
        {
            Worksheet.Cells[CurrentRowIndex, column].Value = caption;
            Worksheet.Cells[CurrentRowIndex, column].Style.Font.Bold = true;
            Worksheet.Cells[CurrentRowIndex, column].Style.Font.Size = 14;
            CurrentRowIndex++;
        }

        /// <summary>
        /// The column headings from the column on; returns their row, the rows below follow.
        /// </summary>
        protected int WriteHeaderRowColumns(int column, params string[] captions)
        {
            var row = CurrentRowIndex;
            WriteStrings(column, captions);
            SetStyleColumnHeader();
            CurrentRowIndex++;
            return row;
        }

        /// <summary>
        /// A detail of the report's head ("caption:" and its value in their columns); the rows
        /// below follow.
        /// </summary>
        protected void WriteDetailRow(int columnCaption, string caption, int columnValue, string value)
        {
            WriteStrings(columnCaption, caption + ":");
            WriteStrings(columnValue, value);
            SetStyleDetailRow();
            CurrentRowIndex++;
        }
    }
}
