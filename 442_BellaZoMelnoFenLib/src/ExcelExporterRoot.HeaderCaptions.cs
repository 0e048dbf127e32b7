namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// A heading row of the captions in bold, one column each from the column on; the rows
        /// below follow.
        /// </summary>
        protected void WriteHeaderRow(int column, string[] captions)
        {
            for (var index = 0; index < captions.Length; index++)
            {
                Worksheet.Cells[CurrentRowIndex, column + index].Value = captions[index];
            }
            CurrentRow.Style.Font.Bold = true;
            CurrentRowIndex++;
        }
    }
}
