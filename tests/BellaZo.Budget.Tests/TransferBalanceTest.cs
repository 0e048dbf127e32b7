/*
 * Books a plan account's balance onto another account through the budget report's context menu.
 * After 70 is booked on Material and a plan using it is created, the report grid is searched for
 * the cell holding 70, that cell is selected and "Saldo umbuchen..." is chosen. In the transfer
 * form the transit account and document number U1 are set and the form is accepted. The test waits
 * until the transit account has a balance, then expects Material at 0 and the transit account at
 * 70.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    [TestClass]
    public class TransferBalanceTest
    {
        /// <summary>
        /// 435 through the context menu of a position's booked value in the budget report (022),
        /// where the balances of plain accounts are offered: the transfer form proposes the
        /// account's balance; with the transit account and a document number chosen, it books the
        /// balance over onto it.
        /// </summary>
        [TestMethod]
        public void TransferBalance_BooksTheBalanceOntoTheChosenAccount()
        {
            var chart = ProgramSteps.CreateChart("7181");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var transit = BudgetSteps.CreateAccount(chart, "1360", "Geldtransit");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            BudgetSteps.CreatePlan(chart, "P7181", material);
            var report = BudgetSteps.OpenReport("P7181");

            var grid = Ui.Run(() =>
            {
                var cells = Ui.Find<C1FlexGrid>(Ui.Find<ControlSubtotalGrid>(report, "_grid"), "_grid");
                // Scans every non-fixed cell row by row for a decimal of exactly 70; First throws
                // if the report shows no such value.
                var cell = Enumerable.Range(cells.Rows.Fixed, cells.Rows.Count - cells.Rows.Fixed)
                    .SelectMany(r => Enumerable.Range(cells.Cols.Fixed, cells.Cols.Count - cells.Cols.Fixed).Select(c => new { r, c }))
                    .First(p => cells[p.r, p.c] is decimal amount && amount == 70m);
                // The cell is selected so that the context menu acts on that position's booked
                // value.
                cells.Select(cell.r, cell.c);
                return cells;
            }, report);
            Base.Tests.ContextMenu.Click(grid, "Saldo umbuchen...");
            var form = Ui.WaitForForm(f => f.GetType().Name == "FormTransfer", () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                Ui.Find<ControlNavigator>(form, "_controlNavigator").Account = transit;
                Ui.Find<ControlAccountingCircle>(form, "_controlAccountingCircle").DocumentNumber = "U1";
                ((Button)form.AcceptButton).PerformClick();
            }, form);
            Ui.Run(report.Close);

            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            // The booking appears only after the form is accepted, so the real-data balances of
            // 2024 are polled until the transit account is among them.
            Ui.WaitUntil(() => ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Any(b => b.Account == transit), "Saldo umgebucht");
            var balances = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query);
            // Material's entries are summed, which allows more than one, while Single requires
            // exactly one for transit; the expected text is "0 70".
            Assert.AreEqual("0 70", balances.Where(b => b.Account == material).Sum(b => b.Amount).ToString("0") + " " + balances.Single(b => b.Account == transit).Amount.ToString("0"));
        }
    }
}
