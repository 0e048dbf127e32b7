using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Writes the rows of a DATEV file, one a line, in the encoding the caller names: the rows of
    /// export information only where they can be exported (the header and field-name rows too).
    /// </summary>
    public class ExportFileWriter : IExportFileWriter
    {
        private readonly string _file;

        public ExportFileWriter(string file)
        {
            Condition.ArgumentIs(file, f => !string.IsNullOrWhiteSpace(f), nameof(file));
            _file = file;
        }

        public void WriteFile(IEnumerable<IExportInformation> exportData, Encoding encoding)
        {
            Condition.ArgumentIsNotNull(exportData, nameof(exportData));
            var rows = exportData.Where(e => !e.IsDataRow || e.CanExport).ToArray();
            WriteFile(rows.Select(e => e.Row), encoding);
            foreach (var row in rows)
            {
                row.WasExported = true;
            }
        }

        public void WriteFile(IEnumerable<string> lines, Encoding encoding)
        {
            Condition.ArgumentIsNotNull(lines, nameof(lines));
            File.WriteAllLines(_file, lines, encoding);
        }
    }
}
