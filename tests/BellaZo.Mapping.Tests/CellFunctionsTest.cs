/*
 * Runs the cell functions of a generated report against one shared cell. The class initializer
 * builds the report form once and finds its row, every test works on column 2 of that row, and the
 * class cleanup closes the form after all tests. Tests that open a window close it themselves, so
 * the next test finds the report in front.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ReportAccount;
using BellaZo.Base.ReportDetails;
using BellaZo.Base.TransferBalance;
using BellaZo.Base.Tests;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The context functions of a report's cell (239-242) from the grid's context menu, on the
    /// bank's January cell.
    /// </summary>
    [TestClass]
    public class CellFunctionsTest
    {
        private static MappingData _data;
        private static Form _form;
        /// <summary>
        /// Found once and used by every test; it stays valid because no test changes the grid's
        /// rows.
        /// </summary>
        private static int _row;

        [ClassInitialize]
        public static void Generate(TestContext context)
        {
            _data = MappingData.Create("2761");
            _form = GeneratorTest.Generate(_data);
            _row = Ui.Run(() =>
            {
                var grid = Ui.Find<C1FlexGrid>(_form, "_grid");
                // The range starts at 1, leaving out row 0, and covers every other row. Single
                // throws unless exactly one row reads "1200" in column 0.
                return Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, 0] == "1200");
            }, _form);
        }

        [ClassCleanup]
        public static void Close() => Ui.Run(_form.Close);

        [TestMethod]
        public void AccountSheet_OpensTheAccountOfTheCell()
        {
            MappingSteps.ClickCell(_form, _row, 2, "Einzelkontenblatt");
            var form = Ui.WaitForForm<FormAccount>();
            Ui.Run(form.Close);
        }

        [TestMethod]
        public void Details_OpenTheDetailsOfTheCell()
        {
            MappingSteps.ClickCell(_form, _row, 2, "Details");
            var form = Ui.WaitForForm<FormDetails>();
            Ui.Run(form.Close);
        }

        /// <summary>
        /// The bank keeps no open items, so the list is not offered.
        /// </summary>
        [TestMethod]
        public void OpenItemList_IsOfferedOnlyForAccountsWithOpenItems()
        {
            CollectionAssert.DoesNotContain(MappingSteps.CellEntries(_form, _row, 2), "Offene-Posten-Liste");
        }

        /// <summary>
        /// The transfer dialog gets the cell's amount (bank in January: 100); cancelled here.
        /// </summary>
        [TestMethod]
        public void TransferBalance_HandsTheAmountOfTheCellOn()
        {
            MappingSteps.ClickCell(_form, _row, 2, "Saldo übertragen...");
            // Only a modal FormTransfer matches, so a non-modal window of that type is not taken.
            var form = (FormTransfer)Ui.WaitForForm(f => f.Modal && f is FormTransfer, () => ProgramWithDatabase.Failure);
            var amount = Ui.Run(() => form.Amount, form);
            // The amount is read before the dialog is cancelled, since cancelling closes it.
            Ui.Run(() => form.DialogResult = DialogResult.Cancel, form);
            Assert.AreEqual(100m, amount);
        }
    }
}
