using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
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
        /// rules of the account system; 247 with 252 finishes them: the journal shows the wage
        /// expenses (6000 debit) and liabilities (1741 credit) against the wage clearing, and each
        /// payroll is tagged with its circle.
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

            var finish = MicroKernel.Singleton.GetPlugins<IPluginFinishPayroll>().OfType<PluginFinishPayroll>().Single();
            Ui.Run(() => finish.Call(setup.Employees));
            var form = Ui.WaitForForm<FormFinishPayroll>();
            using (var answerer = new DialogAnswerer(
                DialogAnswerer.MessageBox("Lohnzettel abschließen", DialogResult.Yes),
                DialogAnswerer.MessageBox("Lohnzettel abschließen", DialogResult.OK)))
            {
                Ui.Post(() =>
                {
                    form.ViewModel.DocumentType = chart.DocumentType;
                    form.ViewModel.BeginFinish = new DateTime(2026, 1, 1);
                    form.ViewModel.EndFinish = new DateTime(2026, 2, 28);
                    ((Button)form.Controls.Find("_buttonBook", true).Single()).PerformClick();
                });
                Ui.WaitUntil(() => answerer.Done, "Buchen der Lohnzettel");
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
            var january = Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Single(p => p.Month == 1 && p.Employee == setup.Employee1));
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            Base.Tests.ContextMenu.Click("Buchungskreis des Lohnzettels anzeigen", january);
            var list = Ui.WaitForForm(f => f.GetType().Name == "FormAccountingCircle" && !open.Contains(f), () => ProgramWithDatabase.Failure);
            try
            {
                Ui.WaitUntil(() => ShownRows(list).Any(), "Zeilen der Liste");
                CollectionAssert.Contains(ShownRows(list), "Lohn 01/2026 Anna Lohn 6000 3000/");
            }
            finally
            {
                Ui.Run(list.Close);
            }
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
