/*
 * Opens the report management window on fresh mapping data, renames the report, a row and a column
 * through their edit pages, and checks the new names on the model objects. The form is closed in
 * finally, so a failed step doesn't leave it open for the next test.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The report management window (229) from the report menu, its three explorers and the edit
    /// pages (213-218) of what is selected in them.
    /// </summary>
    [TestClass]
    public class ManagementTest
    {
        [TestMethod]
        public void Management_EditsTheReportARowAndAColumnOnTheirPages()
        {
            var data = MappingData.Create("2741");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.Edit<ControlNumberNameDescription>(form, data.Report, page => page.DisplayName = "Bilanz kurz");
                MappingSteps.Edit<ControlNumberNameDescription>(form, data.CashRow, page => page.DisplayName = "Kasse und Schecks");
                MappingSteps.Edit<ControlNumberNameDescription>(form, data.January31, page => page.DisplayName = "Jänner");

                // The three names are read in one Ui.Run call and joined with '|', so one
                // comparison shows all three; the next assert checks that editing the report's
                // page kept its row schema as the very same object.
                Assert.AreEqual("Bilanz kurz|Kasse und Schecks|Jänner", Ui.Run(() => data.Report.Name + "|" + data.CashRow.Name + "|" + data.January31.Name));
                Assert.AreSame(data.RowSchema, Ui.Run(() => data.Report.RowSchema));
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }
    }
}
