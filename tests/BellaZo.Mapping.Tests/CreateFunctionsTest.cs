/*
 * Runs the report management window's create functions from its menu and context menus, fills each
 * dialog as a user would, and checks the saved model objects. Each test opens the window, acts,
 * and closes it in finally, so a failing step leaves nothing open. MappingSteps.Created waits for
 * the asynchronous save, after which the values are read on the UI thread. MappingData.Create
 * builds the chart, schemas and rows that the later tests start from, each under its own number.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateColumn;
using BellaZo.Mapping.CreateLinks;
using BellaZo.Mapping.CreateReport;
using BellaZo.Mapping.CreateRow;
using BellaZo.Mapping.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The create functions of the report management window (463, 208 from its menu; 209, 207,
    /// 205 from the context menu of the row or schema; 206 in ExportTest), each answered as the
    /// user fills its dialog and confirmed with its OK where it shows. MappingData makes its
    /// schemas, rows, links, columns and report through the window's menu.
    /// </summary>
    [TestClass]
    public class CreateFunctionsTest
    {
        /// <summary>
        /// A new schema has a top row for each side, below which the rows are created; the window
        /// shows it on its page.
        /// </summary>
        [TestMethod]
        public void CreateRowSchema_GivesTheSchemaATopRowForEachSide()
        {
            var form = MappingSteps.OpenManagement();
            try
            {
                var schema = MappingData.CreateRowSchema(form, "Z2710", "GuV neu");
                // Each row reads "number name side isTopRow", so a row without a parent ends in
                // True.
                var rows = Ui.Run(() => schema.GetAvailableRows().Select(r => r.Number + " " + r.Name + " " + r.Side + " " + (r.ParentRow == null)).ToArray());
                // Exactly two rows: number 1 on the debit side and number 2 on the credit side,
                // both without a parent.
                CollectionAssert.AreEqual(new[] { "1 Soll Debit True", "2 Haben Credit True" }, rows);
                Assert.AreEqual("GuV neu", Ui.Run(() => MappingSteps.FindOnPage<ControlNumberNameDescription>(form).DisplayName, form), "Die Seite zeigt das neue Schema.");
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// A template that isn't one of the export's is refused, and no schema is saved.
        /// </summary>
        [TestMethod]
        public void CreateRowSchema_RefusesATemplateOfAnotherFormat()
        {
            // A template file whose content is not in the export's format.
            var file = ImportSteps.File("zeilen2715.xml", "<template version=\"1.0\" />");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.Create<FormCreateSchema<IRowSchema>>(form, "Zeilen-Schema...", dialog =>
                {
                    Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription").DisplayNumber = "Z2715";
                    Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription").DisplayName = "Alt";
                    // The template is set on the dialog, which rejects it when the dialog is
                    // confirmed.
                    dialog.SchemaTemplate = file;
                });
                // Confirms the error message that the rejected template raises.
                ImportSteps.Answer("Fehlerhafte Datei", DialogResult.OK);
                // Waits for the window's background work, so the check below does not run before a
                // save could happen.
                MappingSteps.WaitForWork();
            }
            finally
            {
                MappingSteps.Close(form);
            }
            // Checked after the window is closed: no schema with number Z2715 may exist.
            Assert.IsFalse(Ui.Run(() => Ui.Facade.GetAvailable<IRowSchema>().Any(s => s.Number == "Z2715")));
        }

        [TestMethod]
        public void CreateReport_SavesTheReportOnTheChosenSchemas()
        {
            var data = MappingData.Create("2711");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.Create<FormCreateReport>(form, "Report...", dialog =>
                {
                    var control = Ui.Find<BellaZo.Mapping.Lib.ControlReport>(dialog, "_controlReport");
                    control.ReportNumber = "K2711";
                    control.ReportName = "Kurzbilanz";
                    control.ReportRowSchema = data.RowSchema;
                    control.ReportColumnSchema = data.ColumnSchema;
                });
                // Waits until the report is saved and returns it.
                var report = MappingSteps.Created(() => Ui.Facade.GetAvailable<IReport>().SingleOrDefault(r => r.Name == "Kurzbilanz"));
                // AreSame checks that the report holds the same schema instances that were chosen,
                // not copies.
                Assert.AreSame(data.RowSchema, report.RowSchema);
                Assert.AreSame(data.ColumnSchema, report.ColumnSchema);
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// The row's context menu opens the dialog on the row as parent; the new row takes the
        /// parent's side (the revenues' credit side).
        /// </summary>
        [TestMethod]
        public void CreateRow_AddsTheRowBelowTheRowOfTheContext()
        {
            var data = MappingData.Create("2712");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.ClickContext(form, data.Revenues, "Create row...");
                MappingSteps.Confirm<FormCreateRow>(dialog =>
                {
                    // The dialog already has the context row as its parent before anything is
                    // filled in.
                    Assert.AreSame(data.Revenues, dialog.RowParent);
                    dialog.RowNumber = "22";
                    Ui.Find<ControlNumberNameDescription>(dialog, "_controlNumberNameDescription").DisplayName = "Zinserträge";
                });
                MappingSteps.Created(() => data.Revenues.GetAvailableRows().FirstOrDefault(r => r.Number == "22"));
            }
            finally
            {
                MappingSteps.Close(form);
            }

            // Read after the window closes: the row takes the parent's credit side, which the
            // dialog never set.
            var row = Ui.Run(() => data.Revenues.GetAvailableRows().Single(r => r.Number == "22"));
            Assert.AreEqual("Zinserträge", row.Name);
            Assert.AreEqual(AccountingSide.Credit, row.Side);
        }

        [TestMethod]
        public void CreateLinks_LinksTheCheckedAccountsToTheRow()
        {
            var data = MappingData.Create("2713");
            // A new account 1210 in the chart's class, which the row is not yet linked to.
            var account = ProgramSteps.Save(() =>
            {
                var giro = new MainAccount(data.Chart.Class);
                Ui.Facade.Save(giro);
                Ui.Facade.Save(new AccountData(giro, "1210", "Girokonto", "", MappingData.January, AccountCategory.Asset, SubtotalCondition.Normal));
                return giro;
            });
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.ClickContext(form, data.BankRow, "Create/Link ...");
                MappingSteps.Confirm<FormCreateLinks>(dialog =>
                {
                    // Setting the client on the navigator lists the chart's accounts, so the new
                    // one can be checked.
                    Ui.Find<ControlNavigator>(dialog, "_navigator").MandatoryClient = data.Chart.Client;
                    MappingSteps.CheckAccount(dialog, account);
                });
                MappingSteps.Created(() => data.BankRow.GetAvailableLinks().FirstOrDefault(l => l.Account == account));
            }
            finally
            {
                MappingSteps.Close(form);
            }

            // The row's link to 1200 stays, and 1210 follows it.
            CollectionAssert.AreEqual(new[] { "1200", "1210" }, Ui.Run(() => data.BankRow.GetAvailableLinks().Select(l => l.Number).ToArray()));
        }

        /// <summary>
        /// A formula column over the two month columns: the report then shows their sum (IronPython).
        /// </summary>
        [TestMethod]
        public void CreateColumn_AddsAFormulaColumnThatTheReportComputes()
        {
            var data = MappingData.Create("2714");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.ClickContext(form, data.ColumnSchema, "Spalte...");
                MappingSteps.Confirm<FormCreateColumn>(dialog =>
                {
                    dialog.ColumnNumber = "C";
                    dialog.ColumnName = "Summe";
                    dialog.ColumnType = ColumnType.Formula;
                    // The formula adds columns A and B of the schema.
                    dialog.ColumnFormula = "A+B";
                });
                MappingSteps.Created(() => data.ColumnSchema.GetAvailableColumns().FirstOrDefault(c => c.Number == "C"));
            }
            finally
            {
                MappingSteps.Close(form);
            }

            // Generates the report for the data, after the management window is closed.
            var form2 = GeneratorTest.Generate(data);
            try
            {
                var bank = Ui.Run(() =>
                {
                    var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(form2, "_grid");
                    // Skips header row 0 and takes the single row whose first cell is account
                    // 1200.
                    var row = Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, 0] == "1200");
                    return (decimal)grid[row, 4];
                }, form2);
                // Column 4 holds the formula column, which for account 1200 must equal the sum of
                // its two month columns.
                Assert.AreEqual(250m, bank);
            }
            finally
            {
                Ui.Run(form2.Close);
            }
        }
    }
}
