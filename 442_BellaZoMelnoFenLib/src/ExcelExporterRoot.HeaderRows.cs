namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// The texts of the report's heading in bold, from the column on; the rows below follow.
        /// </summary>
        protected void WriteHeaderRow(int column, params string[] texts)
        {
            WriteStrings(column, texts);
            SetStyleBold(CurrentRowIndex);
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
