/*
 * Reads an import file in a given encoding as a sequence of strings, the same shape that
 * IPluginImportTranslator takes as raw rows.
 */
using System.Collections.Generic;
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    public interface IImportFileReader
    {
        IEnumerable<string> ReadFile(Encoding encoding);
    }
}
