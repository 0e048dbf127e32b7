using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads a text row by row, as files of rows (CSV and similar) are read: one entry per
    /// line, empty lines left out. A file is read in the encoding the caller names; its rows are
    /// trimmed, and a quoted text that runs over line ends is joined into one row again. While a
    /// file is read, ProgressNextRow tells the percentage read.
    /// </summary>
    public class RowBasedFileReader
    {
        private readonly string _file;

        public RowBasedFileReader()
        {
        }

        public RowBasedFileReader(string file)
        {
            Condition.ArgumentIs(file, f => !string.IsNullOrWhiteSpace(f), nameof(file));
            _file = file;
        }

        public event EventHandler<TypedEventArgs<int>> ProgressNextRow;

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

        public string[] ReadFile(Encoding encoding)
        {
            Condition.ArgumentIsNotNull(encoding, nameof(encoding));
            Condition.IsValidOperationIf(_file != null, "No file to read.");
            var lines = File.ReadAllLines(_file, encoding);
            var rows = new List<string>();
            string open = null;
            for (var index = 0; index < lines.Length; index++)
            {
                var line = lines[index].Trim();
                if (open != null)
                {
                    open += Environment.NewLine + line;
                    if (line.Count(c => c == '"') % 2 == 1)
                    {
                        rows.Add(open);
                        open = null;
                    }
                }
                else if (line.Length > 0)
                {
                    if (line.Count(c => c == '"') % 2 == 1)
                    {
                        open = line;
                    }
                    else
                    {
                        rows.Add(line);
                    }
                }
                ProgressNextRow?.Invoke(this, new TypedEventArgs<int>(100 * (index + 1) / lines.Length));
            }
            if (open != null)
            {
                rows.Add(open);
            }
            return rows.ToArray();
        }

        public Task<string[]> ReadAsync(Encoding encoding) => Task.Run(() => ReadFile(encoding));
    }
}
