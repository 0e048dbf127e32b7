using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateColumn;
using BellaZo.Mapping.CreateColumnSchema;
using BellaZo.Mapping.CreateLinks;
using BellaZo.Mapping.CreateReport;
using BellaZo.Mapping.CreateRow;
using BellaZo.Mapping.CreateRowSchema;
using BellaZo.Mapping.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The create functions of the report management's menu (208, 463, 209, 207, 205; 206 in
    /// ExportTest), each answered as the user fills its dialog.
    /// </summary>
    [TestClass]
    public class CreateFunctionsTest
    {
        [TestMethod]
        public void CreateRowSchema_SavesTheSchemaWithTheSuggestedNumber()
        {
            MappingSteps.Call<PluginCreateRowSchema>();
            MappingSteps.Create<FormCreateSchema<IRowSchema>>(form =>
                Ui.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayName = "GuV neu");

            var schema = Ui.Run(() => Ui.Facade.GetAvailable<IRowSchema>().Single(s => s.Name == "GuV neu"));
            Assert.IsFalse(string.IsNullOrEmpty(schema.Number));
        }

        [TestMethod]
        public void CreateReport_SavesTheReportOnTheChosenSchemas()
        {
            var data = MappingData.Create("2711");
            MappingSteps.Call<PluginCreateReport>();
            MappingSteps.Create<FormCreateReport>(form =>
            {
                var control = Ui.Find<BellaZo.Mapping.Lib.ControlReport>(form, "_controlReport");
                control.ReportName = "Kurzbilanz";
                control.ReportRowSchema = data.RowSchema;
                control.ReportColumnSchema = data.ColumnSchema;
            });

            var report = Ui.Run(() => Ui.Facade.GetAvailable<IReport>().Single(r => r.Name == "Kurzbilanz"));
            Assert.AreSame(data.RowSchema, report.RowSchema);
            Assert.AreSame(data.ColumnSchema, report.ColumnSchema);
        }

        [TestMethod]
        public void CreateRow_AddsTheRowBelowTheRowOfTheContext()
        {
            var data = MappingData.Create("2712");
            MappingSteps.Call<PluginCreateRow>(data.Assets);
            MappingSteps.Create<FormCreateRow>(form =>
            {
                form.RowNumber = "13";
                Ui.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayName = "Forderungen";
            });

            var row = Ui.Run(() => data.Assets.GetAvailableRows().Single(r => r.Number == "13"));
            Assert.AreEqual("Forderungen", row.Name);
            Assert.AreEqual(AccountingSide.Debit, row.Side);
        }

        [TestMethod]
        public void CreateLinks_LinksTheCheckedAccountsToTheRow()
        {
            var data = MappingData.Create("2713");
            var account = ProgramSteps.Save(() =>
            {
                var giro = new MainAccount(data.Chart.Class);
                Ui.Facade.Save(giro);
                Ui.Facade.Save(new AccountData(giro, "1210", "Girokonto", "", MappingData.January, AccountCategory.Asset, SubtotalCondition.Normal));
                return giro;
            });
            MappingSteps.Call<PluginCreateLinks>(data.BankRow);
            MappingSteps.Create<FormCreateLinks>(form =>
            {
                Ui.Find<ControlNavigator>(form, "_navigator").MandatoryClient = data.Chart.Client;
                Ui.Find<ControlMandatoryClientTree>(form, "_controlMandatoryClientTree").Check(new IAccount[] { account });
            });

            CollectionAssert.AreEqual(new[] { "1200", "1210" }, Ui.Run(() => data.BankRow.GetAvailableLinks().Select(l => l.Number).ToArray()));
        }

        /// <summary>
        /// A formula column over the two month columns: the report then shows their sum (IronPython).
        /// </summary>
        [TestMethod]
        public void CreateColumn_AddsAFormulaColumnThatTheReportComputes()
        {
            var data = MappingData.Create("2714");
            MappingSteps.Call<PluginCreateColumn>(data.ColumnSchema);
            MappingSteps.Create<FormCreateColumn>(form =>
            {
                form.ColumnNumber = "C";
                form.ColumnName = "Summe";
                form.ColumnType = ColumnType.Formula;
                form.ColumnFormula = "A+B";
            });

            var form2 = GeneratorTest.Generate(data);
            try
            {
                var bank = Ui.Run(() =>
                {
                    var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(form2, "_grid");
                    var row = Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, 0] == "1200");
                    return (decimal)grid[row, 4];
                }, form2);
                Assert.AreEqual(250m, bank);
            }
            finally
            {
                Ui.Run(form2.Close);
            }
        }
    }
}
