using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Management;
using BellaZo.Base.ReportBalanceList;
using BellaZo.Payroll.EditPayrolls;
using BellaZo.Payroll.FinishPayroll;
using BellaZo.Payroll.ImportDatevWage;
using BellaZo.Payroll.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// The payroll jobs on the started program.
    /// </summary>
    [TestClass]
    public class PayrollTest
    {
        /// <summary>
        /// 249 with 491 and 250: a DATEV wage list of two employees and two months (with the
        /// unknown wage code 300, which the user assigns to the bonus) becomes payrolls with the
        /// rules of the account system; 247 with 252 finishes them, one from the employee's payroll
        /// row and the others from the employees' type in the trial balance: the journal shows the
        /// wage expenses (6000 debit) and liabilities (1741 credit) against the wage clearing, and
        /// each payroll is tagged with its circle, which 251 shows from the payroll row.
        /// </summary>
        [TestMethod]
        public void DatevWageList_ImportedAndFinished_BooksWageExpensesAndLiabilities()
        {
            var chart = ProgramSteps.CreateChart("2801");
            var setup = ProgramSteps.Save(() => new PayrollSetup(chart, true));
            var file = Path.Combine(Path.GetTempPath(), "lohn-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(file, new[]
            {
                "300000H;0;100;202601;0;0;0;101;0;0;0;Bruttolohn",
                "250000H;0;100;202601;0;0;0;102;0;0;0;Bruttolohn",
                "80000H;0;200;202601;0;0;0;;0;0;0;Lohnsteuer",
                "300000H;0;100;202602;0;0;0;101;0;0;0;Bruttolohn",
                "50000H;0;300;202602;0;0;0;101;0;0;0;Urlaubsgeld",
                "250000H;0;100;202602;0;0;0;102;0;0;0;Bruttolohn",
                "90000H;0;200;202602;0;0;0;;0;0;0;Lohnsteuer",
            });

            var page = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<PluginImportDatevWageList86>().Single();
            Assert.IsTrue(Ui.Run(() => page.Available));
            Ui.Run(() => ProgramSteps.Get<IPluginImportExport>().Activate(page));
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormDialogAssignWageElementCodes>(dialog =>
                   {
                       var grid = (C1FlexGrid)typeof(FormDialogAssignWageElementCodes).GetField("_grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                       var row = grid.Rows.Cast<Row>().Skip(grid.Rows.Fixed).Single();
                       Assert.AreEqual("300", row["ColumnCode"]);
                       row["ColumnWageElement"] = setup.Bonus.Name;
                   })))
            {
                Ui.Post(() =>
                {
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxMandatoryClient").Selected = chart.Client;
                    page.BaseControl.FileName = file;
                    ((Button)page.BaseControl.Controls.Find("_buttonExecute", true).Single()).PerformClick();
                });
                Ui.WaitUntil(() => answerer.Done, "Zuordnung der Lohnart 300");
            }
            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Count(PayrollSetup.InTheWageList)) == 6, "6 Lohnzettel");
            var payrolls = Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Where(PayrollSetup.InTheWageList)
                .OrderBy(p => p.Month).ThenBy(p => p.Employee?.Number)
                .Select(p => $"{p.Month} {p.Employee?.Number ?? "-"} {p.PersonnelGroup?.Number ?? "-"} {p.WageSum:0} {string.Join(",", p.WageAccountings.Select(a => a.Account.Number))}").ToArray());
            CollectionAssert.AreEqual(new[]
            {
                "1 - - 800 1741", "1 101 PG1 3000 6000", "1 102 PG1 2500 6000",
                "2 - - 900 1741", "2 101 PG1 3500 6000,6000", "2 102 PG1 2500 6000",
            }, payrolls, string.Join("; ", payrolls));

            // 247 from an employee: Anna's January payroll finished from its row on her page of
            // payrolls, the form preset with her and the month.
            var management = ManagementSteps.Show(setup.Employee1);
            try
            {
                ClickContextEntry(SelectJanuary(management), "Lohnzettel abschließen");
                Finish(chart, null, DialogAnswerer.MessageBox("Lohnzettel abschließen", DialogResult.OK));
            }
            finally
            {
                Ui.Run(management.Close);
            }

            // 247 from the employees' account type: its row in the trial balance of the internal
            // accounts finishes the others of the two months.
            Ui.ClickMenu("Berichte", "Saldenliste...");
            var balances = Ui.WaitForForm<FormBalanceList>();
            try
            {
                Ui.Run(() =>
                {
                    balances.MandatoryClient = chart.Client;
                    Ui.Find<ControlAccountingCircleSelector>(balances, "_controlSelector").AccountDegree = AccountDegree.Internal;
                    Ui.Find<Button>(balances, "_buttonExecute").PerformClick();
                }, balances);
                var subtotals = Ui.Find<ControlSubtotalGrid>(balances, "_grid");
                Ui.WaitUntil(() => Ui.Run(() => SelectRow(subtotals, "Mitarbeiter"), balances), "Zeile der Mitarbeiter in der Saldenliste");
                Assert.AreSame(setup.Employees, Ui.Run(() => subtotals.Selected, balances));
                ClickContextEntry(subtotals, "Lohnzettel abschließen");
                Finish(chart, new DateTime(2026, 1, 1),
                    DialogAnswerer.MessageBox("Lohnzettel abschließen", DialogResult.Yes),
                    DialogAnswerer.MessageBox("Lohnzettel abschließen", DialogResult.OK));
            }
            finally
            {
                Ui.Run(balances.Close);
            }

            var rows = Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client))
                .SelectMany(c => c.GetAccountingRows())
                .SelectMany(r => r.GetAccountingRowAccounts().Where(a => a.Account is IMainAccount && a.Account != setup.Clearing)
                    .Select(a => new { a.Account.Number, a.Side, r.Amount }))
                .GroupBy(a => a.Number + " " + a.Side).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Sum(a => a.Amount).ToString("0")).ToArray());
            CollectionAssert.AreEqual(new[] { "1741 Credit 1700", "6000 Debit 11500" }, rows, string.Join("; ", rows));
            Assert.IsTrue(Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Where(PayrollSetup.InTheWageList).All(p => p.IsFinished)));
            Assert.AreEqual(6, Ui.Run(() => ProgramSteps.Get<IPluginTagging<AccountingCircle>>().Get(Lib.Constants.TAG_PAYROLL_BOOKING, true).Count()));

            // 251: the circle of Anna's January payroll opens in the list of circles.
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            management = ManagementSteps.Show(setup.Employee1);
            var list = (Form)null;
            try
            {
                ClickContextEntry(SelectJanuary(management), "Buchungskreis des Lohnzettels anzeigen");
                list = Ui.WaitForForm(f => f.GetType().Name == "FormAccountingCircle" && !open.Contains(f), () => ProgramWithDatabase.Failure);
                Ui.WaitUntil(() => ShownRows(list).Any(), "Zeilen der Liste");
                CollectionAssert.Contains(ShownRows(list), "Lohn 01/2026 Anna Lohn 6000 3000/");
            }
            finally
            {
                Ui.Run(() => list?.Close());
                Ui.Run(management.Close);
            }
        }

        /// <summary>
        /// 249: a corrected wage list that gives Anna's March gross wage of 1,500 twice, where the
        /// first list gave it once, replaces her payroll: its wage sum is 3,000.
        /// </summary>
        [TestMethod]
        public void DatevWageList_ImportedAgainWithAnAmountTwice_ReplacesThePayroll()
        {
            var chart = ProgramSteps.CreateChart("2810");
            var setup = ProgramSteps.Save(() => new PayrollSetup(chart, true));
            var page = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<PluginImportDatevWageList86>().Single();
            // The import window lists the clients as it opens: one left open by another test lacks
            // this client.
            Ui.Run(() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "FormImportExport").ToList().ForEach(f => f.Close()));
            Ui.Run(() => ProgramSteps.Get<IPluginImportExport>().Activate(page));
            var row = "150000H;0;100;202603;0;0;0;101;0;0;0;Bruttolohn";
            foreach (var lines in new[] { new[] { row }, new[] { row, row } })
            {
                var file = Path.Combine(Path.GetTempPath(), "lohn-" + Guid.NewGuid().ToString("N") + ".csv");
                File.WriteAllLines(file, lines);
                var status = Ui.Run(() => page.Status);
                Ui.Post(() =>
                {
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxMandatoryClient").Selected = chart.Client;
                    page.BaseControl.FileName = file;
                    Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick();
                });
                Ui.WaitUntil(() => Ui.Run(() => page.Status != status && page.Status.StartsWith("Import abgeschlossen")), "Import der Lohnliste: " + page.Status);
            }

            Assert.AreEqual("3000", Ui.Run(() => string.Join(", ", Ui.Facade.GetAvailable<Lib.Payroll>()
                .Where(p => p.Year == 2026 && p.Month == 3 && p.Employee == setup.Employee1).Select(p => $"{p.WageSum:0}"))));
        }

        /// <summary>
        /// Clicks the entry of the control's own context menu, shown for its selection.
        /// </summary>
        private static void ClickContextEntry(Control control, string caption) => Ui.Run(() =>
        {
            var menu = control.ContextMenuStrip;
            menu.Show(control, 1, 1);
            var item = menu.Items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == caption);
            var entries = string.Join(", ", menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            menu.Close();
            Assert.IsNotNull(item, caption + " fehlt im Kontextmenü: " + entries);
            control.BeginInvoke(new MethodInvoker(item.PerformClick));
        }, control);

        /// <summary>
        /// Books from the form of finishing payrolls in the client's document type, over January
        /// and February if a begin is given, answering its messages.
        /// </summary>
        private static void Finish(Chart chart, DateTime? begin, params Func<Form, bool>[] answers)
        {
            var form = Ui.WaitForForm<FormFinishPayroll>();
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Post(() =>
                {
                    Ui.Find<ComboBox>(form, "_comboBoxDocumentType").SelectedItem = chart.DocumentType;
                    if (begin.HasValue)
                    {
                        foreach (var (picker, date) in new[] { ("_dateBegin", begin.Value), ("_dateEnd", begin.Value.AddMonths(2).AddDays(-1)) })
                        {
                            Ui.Find<DateTimePicker>(form, picker).Checked = true;
                            Ui.Find<DateTimePicker>(form, picker).Value = date;
                        }
                    }
                    Ui.Find<Button>(form, "_buttonBook").PerformClick();
                });
                Ui.WaitUntil(() => answerer.Done, "Buchen der Lohnzettel: " + string.Join(", ", answerer.Seen));
            }
            Ui.WaitUntil(() => form.IsDisposed, "Lohnzettel abschließen geschlossen");
        }

        /// <summary>
        /// Selects the January payroll on the employee's page of payrolls and returns the page.
        /// </summary>
        private static Control SelectJanuary(Form management)
        {
            var page = ManagementSteps.Page<ControlPayrolls>((FormManagement)management, "Lohnzettel");
            Ui.Run(() =>
            {
                var grid = Ui.Find<C1FlexGrid>(page, "_grid");
                grid.Select(grid.Rows.Cast<Row>().Single(r => r.UserData is Lib.Payroll p && p.Month == 1).Index, 0);
            });
            return page;
        }

        /// <summary>
        /// Selects the row whose name the grid of subtotals shows; false while there's none.
        /// </summary>
        private static bool SelectRow(Control list, string name)
        {
            var grid = list.Controls.OfType<C1FlexGrid>().Single();
            var row = grid.Rows.Cast<Row>().Skip(grid.Rows.Fixed).FirstOrDefault(r => Enumerable.Range(0, grid.Cols.Count).Any(c => grid.GetDataDisplay(r.Index, c) == name));
            if (row != null)
            {
                grid.Select(row.Index, grid.Cols.Fixed);
            }
            return row != null;
        }

        private static string[] ShownRows(Form form) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(form, "_grid");
            Func<int, string, string> cell = (r, column) => grid[r, grid.Cols[column].Index] is decimal amount ? amount.ToString("0") : grid.GetDataDisplay(r, grid.Cols[column].Index);
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].UserData != null)
                .Select(r => cell(r, "ColumnAccountingCircleText") + " " + cell(r, "ColumnAccountNumber") + " " + cell(r, "ColumnDebit") + "/" + cell(r, "ColumnCredit"))
                .ToArray();
        }, form);
    }
}
