using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.Mapping.Generator;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The report viewer (221) from the report menu, on the report of MappingData.
    /// </summary>
    [TestClass]
    public class GeneratorTest
    {
        /// <summary>
        /// Opens the viewer from the menu, chooses the report in its list and runs it; returns its
        /// window.
        /// </summary>
        internal static Form Generate(MappingData data)
        {
            Ui.ClickMenu(Ui.MenuOf("Report ausführen..."), "Report ausführen...");
            Form form = Ui.WaitForForm<FormGenerator>();
            Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxReport").Selected = data.Report, form);
            Assert.IsTrue(MappingSteps.Click(Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute"), form)));
            return form;
        }

        /// <summary>
        /// The rows of the grid as "number|name|A|B" (names without their indentation).
        /// </summary>
        internal static string[] ReadGrid(Form form) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(form, "_grid");
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                .Select(r => string.Join("|", grid[r, 0], ((string)grid[r, 1]).Trim(), Amount(grid[r, 2]), Amount(grid[r, 3])))
                .OrderBy(r => r, StringComparer.Ordinal).ToArray();
        }, form);

        private static string Amount(object value) => value is decimal || value is double ? Convert.ToDecimal(value).ToString("0") : value?.ToString() ?? string.Empty;

        /// <summary>
        /// The report shows the balances up to the end of each month of the accounts linked to
        /// the rows (bank 100/150, cash 30/37), the rows above them their sums and the revenues
        /// (a credit row) 130/187; its Excel export (the window's button and save dialog) holds the
        /// same figures in the account rows and the subtotal rows (Σ) of each group.
        /// </summary>
        [TestMethod]
        public void Generate_ShowsTheBalancesOfTheLinkedAccountsWithTheirSums_AndTheExcelExportHoldsThem()
        {
            var data = MappingData.Create("2701");
            var form = Generate(data);
            try
            {
                CollectionAssert.AreEqual(new[]
                {
                    "1000|Kasse|30|37", "11|Bankguthaben|100|150", "1200|Bank|100|150", "12|Kassenbestand|30|37",
                    "1|Soll|130|187", "21|Umsatzerlöse|130|187", "2|Haben|130|187", "8400|Erlöse|130|187",
                }, ReadGrid(form), string.Join("\n", ReadGrid(form)));

                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
                var export = Ui.Run(() => Ui.Find<Button>(form, "_buttonExport"), form);
                Assert.IsTrue(MappingSteps.CanClick(export));
                Ui.Post(export.PerformClick);
                ImportSteps.AnswerFileDialog(file);
                Ui.WaitUntil(() => File.Exists(file), "exportiert");
                MappingSteps.WaitForWork();
                using (var package = new ExcelPackage(new FileInfo(file)))
                {
                    var sheet = package.Workbook.Worksheets.First();
                    var rows = Enumerable.Range(1, sheet.Dimension.End.Row)
                        .Where(r => sheet.Cells[r, 4].Value is double || sheet.Cells[r, 4].Formula.StartsWith("SUMIF"))
                        .Select(r => string.Join("|", sheet.Cells[r, 2].Value, sheet.Cells[r, 3].Value, ExportedSheet.Value(sheet, r, 4).ToString("0"), ExportedSheet.Value(sheet, r, 5).ToString("0")))
                        .ToArray();
                    foreach (var expected in new[]
                    {
                        "1200|Bank|100|150", "1000|Kasse|30|37", "8400|Erlöse|130|187",
                        "Σ|Bankguthaben|100|150", "Σ|Kassenbestand|30|37", "Σ|Soll|130|187", "Σ|Umsatzerlöse|130|187", "Σ|Haben|130|187",
                    })
                    {
                        Assert.IsTrue(rows.Contains(expected), expected + " fehlt:\n" + string.Join("\n", rows));
                    }

                    // The difference row takes the debit side's sum less the credit side's.
                    var delta = Enumerable.Range(1, sheet.Dimension.End.Row).Single(r => (string)sheet.Cells[r, 2].Value == "Δ");
                    CollectionAssert.AreEqual(new[] { "+Σ Soll", "-Σ Haben" }, Regex.Matches(sheet.Cells[delta, 4].Formula, @"([+-])D(\d+)").Cast<Match>()
                        .Select(m => m.Groups[1].Value + sheet.Cells[int.Parse(m.Groups[2].Value), 2].Value + " " + sheet.Cells[int.Parse(m.Groups[2].Value), 3].Value).ToArray());
                }
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// The bank row, switched on its forward balance to the cash row, leaves its progression
        /// under the assets and brings its forward balance to the cash row: the rows above keep
        /// showing their sums (cash row 30 / 37 + 100, assets 130 / 187).
        /// </summary>
        [TestMethod]
        public void Generate_WithAForwardSwitch_ShowsTheSumsOfTheRowsAbove()
        {
            var data = MappingData.Create("2702");
            var management = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.SetSwitch(management, data.BankRow, BellaZo.Mapping.Lib.Switch.Forward, data.CashRow);
            }
            finally
            {
                MappingSteps.Close(management);
            }
            var form = Generate(data);
            try
            {
                var rows = ReadGrid(form);
                CollectionAssert.IsSubsetOf(new[] { "12|Kassenbestand|30|137", "1|Soll|130|187" }, rows, string.Join("\n", rows));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }
    }
}
