using System.Linq;

namespace BellaZo.IO.Datev.PresentationImport
{
    public partial class ExcelExporterImportProtocoll
    {
        /// <summary>
        /// The rows to report (ToProcess), in the order of the consolidation.
        /// </summary>
        private void WriteDataRows()
        {
            foreach (var row in GetImportDataOrdered().Where(ToProcess).ToArray())
            {
                WriteRow(row);
            }
        }
    }
}
