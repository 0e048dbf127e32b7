using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// Drag and drop onto the tree of the budget window (016): one account from a position's
    /// accounts (009's list) linked to a position or a row, positions and rows moved by their
    /// nodes; each asks its question first.
    /// </summary>
    [TestClass]
    public class DragAndDropTest
    {
        /// <summary>
        /// The account of one position dropped on the other is linked there instead; dropped from
        /// there on a row, it is linked to a new position of the row.
        /// </summary>
        [TestMethod]
        public void OneAccount_DroppedOnAPositionAndOnARow_IsLinkedThere()
        {
            var chart = ProgramSteps.CreateChart("7211");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var plan = BudgetSteps.CreatePlan(chart, "P7211", material, BudgetSteps.CreateAccount(chart, "4200", "Miete"));
            var form = BudgetSteps.OpenWindow();
            var row = BudgetSteps.CreateRows(form, plan, "1").Single();
            var positions = Ui.Run(() => plan.GetAvailablePositions().OrderBy(p => p.Number).ToArray());

            Assert.AreEqual(DragDropEffects.Link, BudgetSteps.Drop(form, positions[1], BudgetSteps.Listed(form, positions[0], material), DialogAnswerer.MessageBox("Связать", DialogResult.Yes)));
            Assert.AreEqual(DragDropEffects.Link, BudgetSteps.Drop(form, row, BudgetSteps.Listed(form, positions[1], material), DialogAnswerer.MessageBox("Связать", DialogResult.Yes)));

            Assert.AreEqual("- 4000: ; - 4200: 4200; 1 4000: 4000", Ui.Run(() => string.Join("; ", plan.GetAvailablePositions()
                .Select(p => (p.Row?.Number ?? "-") + " " + p.Number + ": " + string.Join(" ", p.GetCurrentlyUsedAccounts().Select(a => a.Number))).OrderBy(p => p))));
        }

        /// <summary>
        /// A position and a row dragged by their nodes onto a row are moved under it, where the
        /// tree shows them then.
        /// </summary>
        [TestMethod]
        public void PositionAndRow_DroppedOnARow_AreMovedUnderIt()
        {
            var chart = ProgramSteps.CreateChart("7212");
            var plan = BudgetSteps.CreatePlan(chart, "P7212", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var form = BudgetSteps.OpenWindow();
            var rows = BudgetSteps.CreateRows(form, plan, "1", "2");
            var position = Ui.Run(() => plan.GetAvailablePositions().Single());

            Assert.AreEqual(DragDropEffects.Move, BudgetSteps.Drop(form, rows[0], position, DialogAnswerer.MessageBox("Перемещение позиции", DialogResult.Yes)));
            Assert.AreEqual(DragDropEffects.Move, BudgetSteps.Drop(form, rows[0], rows[1], DialogAnswerer.MessageBox("Перемещение строки", DialogResult.Yes)));

            Assert.AreEqual(rows[0], BudgetSteps.ShownUnder(form, position));
            Assert.AreEqual(rows[0], BudgetSteps.ShownUnder(form, rows[1]));
        }
    }
}
