using System.Collections.Generic;
using System.IO;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads a text row by row, as files of rows (CSV and similar) are read: one entry per
    /// line, empty lines left out.
    /// </summary>
    public class RowBasedFileReader
    {
        public IEnumerable<string> Read(string text)
        {
            Condition.ArgumentIsNotNull(text, nameof(text));
            var rows = new List<string>();
            using (var reader = new StringReader(text))
            {
                string row;
                while ((row = reader.ReadLine()) != null)
                {
                    if (row.Trim().Length > 0)
                    {
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
