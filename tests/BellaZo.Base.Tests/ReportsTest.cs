using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportAccount;
using BellaZo.Base.ReportBalanceList;
using BellaZo.Base.ReportJournal;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The reports of the booked circles (402, 405), opened from the report menu like a
    /// user, on the circles of a chart booked before.
    /// </summary>
    [TestClass]
    public class ReportsTest
    {
        private static readonly DateTime _date = new DateTime(2024, 6, 12);

        /// <summary>
        /// A chart with two invoices booked on the day (119 and 50 from the bank to the revenues).
        /// </summary>
        internal static Chart BookTwoInvoices(string clientNumber)
        {
            var chart = ProgramSteps.CreateChart(clientNumber);
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 119m, "Rechnung 1"));
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 50m, "Rechnung 2"));
            return chart;
        }

        /// <summary>
        /// Opens the report of the menu entry (under the menu that holds it) and returns its window.
        /// </summary>
        internal static T Open<T>(string entry) where T : Form
        {
            Ui.ClickMenu(Ui.MenuOf(entry), entry);
            return Ui.WaitForForm<T>();
        }

        /// <summary>
        /// The values of the sheet's cells, row by row, the empty cells left out.
        /// </summary>
        internal static string[] ReadSheet(string file)
        {
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                return Enumerable.Range(1, sheet.Dimension.End.Row)
                    .Select(r => string.Join("|", Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[r, c].Value)
                        .Where(v => v != null && v.ToString() != string.Empty)))
                    .ToArray();
            }
        }

        internal static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

        /// <summary>
        /// 411 from the menu: after a client without journal numbers (the range's boxes then show
        /// 0, Execute is off), the journal of the client chosen shows the range that it runs, and
        /// over 1 to 100 it lists the row accounts of every booked circle, an invoice on an open
        /// item among them, in booking order, over the width of its window.
        /// </summary>
        [TestMethod]
        public void Journal_ListsTheBookedCirclesOfTheClient()
        {
            var empty = ProgramSteps.CreateChart("1509");
            var chart = ProgramSteps.CreateChart("1501");
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 119m, "Rechnung 1"));
            OpenItemSteps.BookInvoice(chart, OpenItemSteps.CreateOpenItem(OpenItemSteps.CreateDebtor(chart), "R2", _date), _date, 80m, "Rechnung 2");
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 50m, "Rechnung 3"));
            var form = Open<FormJournal>("Journal...");
            try
            {
                var client = Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxMandatoryClient"), form);
                Ui.Run(() => client.Selected = empty.Client, form);
                Assert.IsFalse(Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").Enabled, form), "Journal ohne Journalnummern ausführbar.");
                Ui.Run(() => client.Selected = chart.Client, form);
                var (shown, title, enabled) = Ui.Run(() => (Ui.Find<NumericUpDown>(form, "_numericUpDownBegin").Value + "-" + Ui.Find<NumericUpDown>(form, "_numericUpDownEnd").Value,
                    form.Text, Ui.Find<Button>(form, "_buttonExecute").Enabled), form);
                StringAssert.EndsWith(title, chart.Client + " " + shown, "Der gezeigte Bereich ist nicht der des Journals.");
                Assert.IsTrue(enabled, "Journal nicht ausführbar.");
                ReportSteps.Journal(form, chart.Client, 100);
                Assert.AreEqual("Journal - " + chart.Client + " 1-3", Ui.Run(() => form.Text, form));
                Ui.WaitUntil(() => ReportAccountingCirclesTest.ReadRows(form).Length == 7, "Journal gefüllt");

                CollectionAssert.AreEqual(new[] { "Rechnung 1 1200 119/", "Rechnung 1 8400 /119", "Rechnung 2 10000 80/", "Rechnung 2 R2 80/", "Rechnung 2 8400 /80",
                    "Rechnung 3 1200 50/", "Rechnung 3 8400 /50" }, ReportAccountingCirclesTest.ReadRows(form));
                Assert.IsTrue(Ui.Run(() => Ui.Find<C1FlexGrid>(form, "_grid").Width > form.ClientSize.Width * 9 / 10, form), "Die Liste füllt das Fenster nicht.");
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 402 from the menu: the sheet of the bank account over the day shows its two postings,
        /// and its Excel export (opened again with EPPlus) holds them with the balance of 169.
        /// </summary>
        [TestMethod]
        public void AccountSheet_ShowsThePostingsOfTheAccountAndExportsThem()
        {
            var chart = BookTwoInvoices("1502");
            var form = Open<FormAccount>("Einzelkontenblatt...");
            try
            {
                Ui.Run(() =>
                {
                    form.Begin = _date;
                    form.End = _date;
                    form.Select(chart.Bank);
                }, form);
                Ui.WaitUntil(() => ReportAccountingCirclesTest.ReadRows(form).Length == 2, "Kontenblatt gefüllt");
                CollectionAssert.AreEqual(new[] { "Rechnung 1 1200 119/", "Rechnung 2 1200 50/" }, ReportAccountingCirclesTest.ReadRows(form));

                var file = TempFile();
                Ui.Run(() =>
                {
                    // As the export sets it: the documents of the circles go beside the file.
                    var exporter = form.GetExcelExporter();
                    exporter.ExportDirectory = Path.GetDirectoryName(file);
                    exporter.WriteToExcel(file);
                }, form);
                var sheet = ReadSheet(file);
                Assert.IsTrue(sheet.Any(r => r.Contains("Rechnung 1") && r.Contains("119")), string.Join("\n", sheet));
                Assert.IsTrue(sheet.Any(r => r.Contains("Rechnung 2") && r.Contains("50")), string.Join("\n", sheet));
                Assert.IsTrue(sheet.Any(r => r.Contains("169")), string.Join("\n", sheet));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 402's mass export ("Seriendruck"): the dialog takes the sheet's type and period; its
        /// workbook (written for printing) holds a sheet per account with its postings.
        /// </summary>
        [TestMethod]
        public void AccountSheet_MassExportWritesASheetPerAccount()
        {
            var chart = BookTwoInvoices("1504");
            var form = Open<FormAccount>("Einzelkontenblatt...");
            try
            {
                Ui.Run(() =>
                {
                    form.Begin = _date;
                    form.End = _date;
                    form.Select(chart.Bank);
                }, form);
                ReportAccountingCirclesTest.ReadRows(form);
                // Named after client, type and period: a file of an earlier run goes first.
                Array.ForEach(Directory.GetFiles(Path.GetTempPath(), "Massenexport - 1504*.xlsx"), File.Delete);
                Ui.Post(() => Ui.Find<ToolStrip>(form, "_toolStripMassExport").Items["_toolStripButtonPrint"].PerformClick());
                var dialog = Ui.WaitForForm<FormMassExport>();
                Ui.Run(() => ((Button)dialog.AcceptButton).PerformClick(), dialog);
                string file = null;
                Ui.WaitUntil(() => (file = Directory.GetFiles(Path.GetTempPath(), "Massenexport - 1504*.xlsx").FirstOrDefault()) != null, "Massenexport geschrieben");
                Ui.WaitUntil(() => !Ui.Run(() => Application.OpenForms.OfType<DialogProgress>().Any()), "Export beendet");
                using (var package = new ExcelPackage(new FileInfo(file)))
                {
                    Func<string, string> sheet = name => string.Join("|", package.Workbook.Worksheets[name].Cells.Select(c => c.Text));
                    StringAssert.Contains(sheet("1200"), "Rechnung 2");
                    StringAssert.Contains(sheet("1200"), "169");
                    StringAssert.Contains(sheet("8400"), "Rechnung 1");
                }
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 405 from the menu: the trial balance of the main accounts over the day gives the bank
        /// 169 and the revenues -169 in the rows of their account type, with its subtotals; its
        /// Excel export, saved where the user chooses, holds them.
        /// </summary>
        [TestMethod]
        public void BalanceList_GivesTheBalancesOfTheAccounts()
        {
            var chart = BookTwoInvoices("1503");
            var form = Open<FormBalanceList>("Saldenliste...");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    form.Begin = _date;
                    form.End = _date;
                    Ui.Find<Button>(form, "_buttonExecute").PerformClick();
                }, form);
                var rows = ReadGrid(form);
                Assert.IsTrue(rows.Any(r => r.StartsWith("1200|Bank|") && r.Contains("169")), string.Join("\n", rows));
                Assert.IsTrue(rows.Any(r => r.StartsWith("8400|Erlöse|") && r.Contains("-169")), string.Join("\n", rows));
                Assert.IsTrue(rows.Any(r => r.StartsWith("Σ|")), string.Join("\n", rows));

                var file = TempFile();
                Ui.Post(() => Ui.Find<Button>(form, "_buttonExport").PerformClick());
                ImportSteps.AnswerFileDialog(file);
                Ui.WaitUntil(() => File.Exists(file), "Export geschrieben");
                var sheet = ReadSheet(file);
                Assert.IsTrue(sheet.Any(r => r.Contains("|1200|Bank|") && r.EndsWith("|169")), string.Join("\n", sheet));
                Assert.IsTrue(sheet.Any(r => r.Contains("|8400|Erlöse|") && r.EndsWith("|-169")), string.Join("\n", sheet));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 405 from the menu: the strip's buttons open and close all nodes of the trial balance, a
        /// click on the button of an account type's row closes and opens that one; open, a type
        /// shows its accounts with their balances below it.
        /// </summary>
        [TestMethod]
        public void BalanceList_OpensAndClosesItsNodes()
        {
            var chart = BookTwoInvoices("1504");
            var form = Open<FormBalanceList>("Saldenliste...");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    form.Begin = _date;
                    form.End = _date;
                    Ui.Find<Button>(form, "_buttonExecute").PerformClick();
                }, form);
                Action<string> click = text => Ui.Run(() => Ui.Find<ToolStripExpandAndCollapseAll>(form, "_toolStripExpandAndCollapseAll").Items
                    .Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick(), form);
                click("Alle einklappen");
                CollectionAssert.AreEqual(new[] { "1", "Σ", "" }, ReadGrid(form, true).Select(r => r.Split('|')[0]).ToArray());
                click("Alle ausklappen");
                var rows = ReadGrid(form, true);
                Assert.IsTrue(rows.Any(r => r.StartsWith("1200|Bank|") && r.Contains("169")), string.Join("\n", rows));
                Assert.IsTrue(rows.Any(r => r.StartsWith("8400|Erlöse|") && r.Contains("-169")), string.Join("\n", rows));

                // The user clicks the button before the type's number, to close the type and to open it again.
                Action clickType = () => Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(form, "_grid");
                    var cell = grid.GetCellRect(Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).First(r => grid.GetDataDisplay(r, 0) == "1"), 0);
                    BookingSteps.Click(grid, new Point(cell.Left + 6, cell.Top + cell.Height / 2));
                }, form);
                clickType();
                Assert.IsFalse(ReadGrid(form, true).Any(r => r.StartsWith("1200|")));
                clickType();
                Assert.IsTrue(ReadGrid(form, true).Any(r => r.StartsWith("1200|Bank|") && r.Contains("169")));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// The texts of the rows of the window's grid below its fixed rows (only the shown ones),
        /// cells joined by "|" (amounts without decimals).
        /// </summary>
        internal static string[] ReadGrid(Form form, bool shown = false) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(form, "_grid");
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => !shown || grid.Rows[r].Visible)
                .Select(r => string.Join("|", Enumerable.Range(0, grid.Cols.Count)
                    .Select(c => grid[r, c] is decimal d ? d.ToString("0") : grid.GetDataDisplay(r, c))))
                .ToArray();
        }, form);
    }
}
