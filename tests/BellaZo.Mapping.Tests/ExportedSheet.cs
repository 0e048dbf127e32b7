using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// Reads an exported sheet (EPPlus) as the spreadsheet program shows it.
    /// </summary>
    internal static class ExportedSheet
    {
        /// <summary>
        /// The value of the cell as the spreadsheet program computes it: a number as it stands, a
        /// subtotal (SUMIF over the levels in the first column) as the sum of the rows of the level
        /// below it. EPPlus's own calculation gives #VALUE! for SUMIF over a single cell.
        /// </summary>
        public static decimal Value(ExcelWorksheet sheet, int row, int col)
        {
            var formula = sheet.Cells[row, col].Formula;
            if (string.IsNullOrEmpty(formula))
            {
                return sheet.Cells[row, col].Value == null ? 0m : Convert.ToDecimal(sheet.Cells[row, col].Value);
            }
            var match = Regex.Match(formula, @"^SUMIF\(A(\d+)(?::A(\d+))?,(\d+),[A-Z]+\d+(?::[A-Z]+\d+)?\)$");
            Assert.IsTrue(match.Success, formula);
            var from = int.Parse(match.Groups[1].Value);
            var to = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : from;
            var level = match.Groups[3].Value;
            return Enumerable.Range(from, to - from + 1).Where(r => Convert.ToString(sheet.Cells[r, 1].Value) == level).Sum(r => Value(sheet, r, col));
        }

    }
}
