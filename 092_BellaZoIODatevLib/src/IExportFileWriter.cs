/*
 * Writes export output to a file in a caller-chosen encoding, either from export records or from
 * ready-made text lines.
 */
using System.Collections.Generic;
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    public interface IExportFileWriter
    {
        void WriteFile(IEnumerable<IExportInformation> exportData, Encoding encoding);
        void WriteFile(IEnumerable<string> lines, Encoding encoding);
    }
}
