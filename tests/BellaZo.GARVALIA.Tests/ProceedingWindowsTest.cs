using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The fixed-asset jobs on a proceeding, an asset and a basis
    /// made through the program's windows: the proceeding from the preferences tree's menu, its
    /// depreciation side and methods set there, the asset from the management window's menu, its
    /// basis from the context menu of its node; the history sheet from Berichte.
    /// </summary>
    [TestClass]
    public class ProceedingWindowsTest
    {
        private const string LINEAR = "d75016eb-7cef-4000-a6ac-aad558c9ef2c";
        private const string LINEAR_ROUNDED = "74a3bc53-570f-48fb-b5c6-d64eb39da76f";
        private const string GEOMETRIC = "0f12aaac-2672-4f7d-ae22-06be851bc939";

        /// <summary>
        /// An asset of 1,000 depreciated linearly over 3 periods from January: the sheet of each
        /// month shows the projected 333.33, 333.33 and 333.34; the basis dialog offered each
        /// method configured.
        /// </summary>
        [TestMethod]
        public void LinearDepreciation_IsProjectedInTheHistorySheet()
        {
            var steps = AssetSteps.CreateInPreferences("3910");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR, GEOMETRIC);

            var offered = CreateAsset(steps, "L1", LINEAR, 3, 0);

            CollectionAssert.AreEquivalent(new[] { LINEAR_ROUNDED, LINEAR, GEOMETRIC }, offered);
            CollectionAssert.AreEqual(new[] { "L1 1000.00 -333.33 0.00 666.67", "L1 0.00 -333.33 666.67 333.34", "L1 0.00 -333.34 333.34 0.00" },
                new[] { 1, 2, 3 }.Select(m => ManagementSteps.ReadSheet(steps, new DateTime(2024, m, 1), new DateTime(2024, m, 1).AddMonths(1).AddDays(-1), true).Single()).ToArray());
        }

        /// <summary>
        /// An asset of 1,000 depreciated geometric degressively at 15 %: 12.50 in January, 150 in
        /// the year.
        /// </summary>
        [TestMethod]
        public void GeometricDegressiveDepreciation_IsProjectedInTheHistorySheet()
        {
            var steps = AssetSteps.CreateInPreferences("3911");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, GEOMETRIC);

            CreateAsset(steps, "G1", GEOMETRIC, 12, 15);

            Assert.AreEqual("G1 1000.00 -12.50 0.00 987.50", ManagementSteps.ReadSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), true).Single());
            Assert.AreEqual("G1 1000.00 -150.00 0.00 850.00", ManagementSteps.ReadSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), true).Single());
        }

        /// <summary>
        /// Verwaltung > Abschreibungen > Abschreibungen buchen up to 31 March books the linear
        /// depreciation: the sheet of the booked circles shows the 1,000.
        /// </summary>
        [TestMethod]
        public void Persistence_BooksTheDepreciationFromTheManagementWindow()
        {
            var steps = AssetSteps.CreateInPreferences("3912");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR);
            CreateAsset(steps, "P1", LINEAR, 3, 0, form => ManagementSteps.PersistFromMenu(steps, new DateTime(2024, 3, 31)));

            Assert.AreEqual("P1 1000.00 -1000.00 0.00 0.00", ManagementSteps.ReadSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)).Single());
        }

        /// <summary>
        /// A proceeding created in the preferences books its assets' retirements on the credit
        /// side: its page "Abgänge" shows "Haben", as "Zugänge" shows "Soll".
        /// </summary>
        [TestMethod]
        public void CreatedProceeding_BooksTheRetirementsOnTheCreditSide()
        {
            var steps = AssetSteps.CreateInPreferences("3916");

            Assert.AreEqual("Haben", PreferencesSteps.ShownSide(steps.Configuration(AccountConfigurationType.Retirement)));
        }

        /// <summary>
        /// A proceeding whose depreciation side is not chosen yet: the projected sheet reports the
        /// error, and the sheet runs again (on the booked circles).
        /// </summary>
        [TestMethod]
        public void HistorySheet_RunsAgainAfterAnError()
        {
            var steps = AssetSteps.CreateInPreferences("3913");
            CreateAsset(steps, "E1", LINEAR_ROUNDED, 3, 0);
            var form = ManagementSteps.OpenSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), true);
            try
            {
                using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Fehler", DialogResult.No)))
                {
                    Ui.Post(() => Ui.Find<ToolStrip>(form, "_toolStrip").Items["_toolStripButtonReport"].PerformClick());
                    Ui.WaitUntil(() => answerer.Done, "Fehlermeldung");
                }

                Ui.WaitUntil(() => Ui.Run(() => !form.Updating, form), "Bericht beendet");
                Ui.Run(() => Ui.Find<RadioButton>(form, "_radioButtonReal").PerformClick(), form);
                Assert.AreEqual("E1 1000.00 0.00 0.00 1000.00", ManagementSteps.Report(form).Single());
            }
            finally
            {
                Ui.Run(form.Close, form);
            }
        }

        /// <summary>
        /// Another proceeding of the client whose depreciation side is not chosen yet, with an
        /// asset and basis of its own, leaves the projected depreciation of the first as it is.
        /// </summary>
        [TestMethod]
        public void HistorySheet_ProjectsOneProceedingBesideAnotherOfTheClient()
        {
            var steps = AssetSteps.CreateInPreferences("3915");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR);
            CreateAsset(steps, "M1", LINEAR, 3, 0);
            CreateAsset(steps.CreateProceedingInPreferences("W3915"), "N1", LINEAR_ROUNDED, 3, 0);

            Assert.AreEqual("M1 1000.00 -333.33 0.00 666.67", ManagementSteps.ReadSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), true).Single());
        }

        /// <summary>
        /// The sheet by a row schema (assets under "11 Maschinen" under "1 Anlagevermögen")
        /// exported to Excel: each row on its outline level, the asset below its row.
        /// </summary>
        [TestMethod]
        public void HistorySheet_ExportsTheRowsOfTheRowSchemaWithTheirOutlineLevels()
        {
            var steps = AssetSteps.CreateInPreferences("3914");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR);
            CreateAsset(steps, "X1", LINEAR, 3, 0);
            var schema = steps.CreateRowSchema();
            var file = Path.Combine(Path.GetTempPath(), "av-" + Guid.NewGuid().ToString("N") + ".xlsx");

            var form = ManagementSteps.OpenSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), true);
            try
            {
                Ui.Run(() => Ui.Find<AssetHistorySheet.ControlSelector>(form, "_controlSelector").SelectedRowSchema = schema, form);
                Assert.AreEqual("X1 1000.00 -1000.00 0.00 0.00", ManagementSteps.Report(form).Single());
                using (var answerer = new DialogAnswerer(DialogAnswerer.FileDialog(file)))
                {
                    Ui.Post(() => Ui.Find<ToolStrip>(form, "_toolStrip").Items["_toolStripButtonExcel"].PerformClick());
                    Ui.WaitUntil(() => answerer.Done && File.Exists(file), "Excel-Datei");
                }
            }
            finally
            {
                Ui.Run(form.Close, form);
            }

            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                var rows = Enumerable.Range(1, sheet.Dimension.End.Row).Where(r => new[] { "1", "11", "X1", "Σ" }.Contains(sheet.Cells[r, 2].Text))
                    .Select(r => sheet.Cells[r, 2].Text + ":" + sheet.Row(r).OutlineLevel).ToArray();
                CollectionAssert.AreEqual(new[] { "1:0", "11:1", "X1:2", "Σ:0" }, rows, string.Join(", ", rows));
            }
        }

        /// <summary>
        /// An asset of the number made from the management window's menu, its acquisition of
        /// 1,000 booked on 15 January 2024, its basis from that day by the working function (in
        /// the window opened anew); the action runs in the window before it closes. The methods the basis dialog offered.
        /// </summary>
        private static string[] CreateAsset(AssetSteps steps, string number, string pluginId, short periods, short rate, Action<Form> inWindow = null)
        {
            var form = ManagementSteps.OpenManagement(steps);
            var asset = ManagementSteps.CreateAsset(steps, form, number);
            Ui.Run(form.Close, form);
            steps.BookAcquisition(asset, 1000m, new DateTime(2024, 1, 15));
            // The window opened anew reads the balances of the asset it is asked to show.
            form = ManagementSteps.OpenManagement(steps);
            try
            {
                var offered = ManagementSteps.AssignBasis(form, asset, new DateTime(2024, 1, 15), periods, pluginId, rate);
                inWindow?.Invoke(form);
                return offered;
            }
            finally
            {
                Ui.Run(form.Close, form);
            }
        }
    }
}
