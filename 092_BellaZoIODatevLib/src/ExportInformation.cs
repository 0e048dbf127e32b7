using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// One row of an export file: the header row, the format row (field names) or a data row. A
    /// row can be exported when its accounts are mapped and no error was recorded for it.
    /// </summary>
    public class ExportInformation : ImportExportInformation, IExportInformation
    {
        private readonly StringBuilder _errors = new StringBuilder();

        public ExportInformation()
        {
        }

        public virtual bool CanExport => AreAccountsMapped && _errors.Length == 0;

        public override StringBuilder Errors => _errors;

        public bool IsDataRow => !IsHeaderRow && !IsFormatRow;

        public bool IsFormatRow { get; set; }

        public bool IsHeaderRow { get; set; }

        public string Row { get; set; }

        public bool WasExported { get; set; }

        public override string ToString() => Row ?? string.Empty;
    }
}
