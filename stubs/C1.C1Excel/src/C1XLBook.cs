// Stand-in for ComponentOne C1Excel's C1XLBook, written for this project from its callers
// (248 AllokistParser, 385 PluginImportFileTabularAccount and the import settings controls).
// A workbook of sheets read from a real spreadsheet file:
// - .xlsx (Office Open XML) is read through EPPlus 4.5.3.3;
// - .xls (BIFF, Excel 97-2003) is read through ExcelDataReader 3.6.0, since EPPlus reads no BIFF.
// The kind is told by the file's content, not its extension. Nothing of the project writes a
// workbook through this class, so it holds no saving.
using System;
using System.IO;
using ExcelDataReader;
using OfficeOpenXml;

namespace C1.C1Excel
{
    /// <summary>
    /// A workbook: its sheets in file order, filled by <see cref="Load(string)"/> or added by
    /// <see cref="XLSheetCollection.Add"/>.
    /// </summary>
    public class C1XLBook
    {
        public C1XLBook()
        {
            Sheets = new XLSheetCollection();
        }

        /// <summary>
        /// The format the book is meant for; kept as set (reading tells the format from the file).
        /// </summary>
        public CompatibilityMode CompatibilityMode { get; set; }

        public XLSheetCollection Sheets { get; }

        /// <summary>
        /// Replaces the sheets by those of the file, with all their cells.
        /// </summary>
        public void Load(string fileName)
        {
            Load(fileName, true);
        }

        /// <summary>
        /// Replaces the sheets by those of the file; with <paramref name="readCells"/> false only
        /// the sheets come in, empty.
        /// </summary>
        public void Load(string fileName, bool readCells)
        {
            Sheets.Clear();
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var head = new byte[4];
                var read = stream.Read(head, 0, head.Length);
                stream.Position = 0;
                if (read == 4 && head[0] == 0x50 && head[1] == 0x4B)
                {
                    LoadOpenXml(stream, readCells);
                }
                else if (read == 4 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                {
                    LoadBiff(stream, readCells);
                }
                else
                {
                    throw new InvalidDataException("Die Datei ist keine Excel-Arbeitsmappe (.xlsx oder .xls): " + fileName);
                }
            }
        }

        private void LoadOpenXml(Stream stream, bool readCells)
        {
            using (var package = new ExcelPackage(stream))
            {
                foreach (var worksheet in package.Workbook.Worksheets)
                {
                    var sheet = Sheets.Add();
                    if (!readCells)
                    {
                        continue;
                    }
                    // Every cell the file holds, also one with a style and no value.
                    foreach (var cell in worksheet.Cells)
                    {
                        sheet.Store(cell.Start.Row - 1, cell.Start.Column - 1, ReadOpenXmlValue(cell));
                    }
                    if (worksheet.Dimension != null)
                    {
                        sheet.Rows.Extend(worksheet.Dimension.End.Row);
                    }
                }
            }
        }

        /// <summary>
        /// EPPlus gives a number with a date format as a double; such a cell is read as a date.
        /// </summary>
        private static object ReadOpenXmlValue(ExcelRangeBase cell)
        {
            var value = cell.Value;
            if (value is double number && IsDateFormat(cell.Style.Numberformat.Format))
            {
                try
                {
                    return DateTime.FromOADate(number);
                }
                catch (ArgumentException)
                {
                    return value;
                }
            }
            return value;
        }

        private static bool IsDateFormat(string format)
        {
            if (string.IsNullOrEmpty(format) || format == "General")
            {
                return false;
            }
            // Quoted text, escaped characters and [..] parts (colours, locales) are no date parts.
            var text = System.Text.RegularExpressions.Regex.Replace(format, "\"[^\"]*\"|\\\\.|\\[[^\\]]*\\]", string.Empty).ToLowerInvariant();
            return text.IndexOf('y') >= 0 || text.IndexOf('d') >= 0 || (text.IndexOf('h') >= 0 && text.IndexOf(':') >= 0);
        }

        private void LoadBiff(Stream stream, bool readCells)
        {
            using (var reader = ExcelReaderFactory.CreateBinaryReader(stream))
            {
                do
                {
                    var sheet = Sheets.Add();
                    if (!readCells)
                    {
                        continue;
                    }
                    var row = 0;
                    while (reader.Read())
                    {
                        for (var col = 0; col < reader.FieldCount; col++)
                        {
                            var value = reader.GetValue(col);
                            // BIFF blanks come as null: only cells with a value are held.
                            if (value != null)
                            {
                                sheet.Store(row, col, value);
                            }
                        }
                        row++;
                    }
                    sheet.Rows.Extend(row);
                }
                while (reader.NextResult());
            }
        }
    }
}
