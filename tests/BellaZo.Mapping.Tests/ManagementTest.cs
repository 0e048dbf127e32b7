using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Management;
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
        /// <summary>
        /// Changes the name on the visible page of the selected object and saves it with the
        /// window's button.
        /// </summary>
        private static void Rename(Form form, object selected, string name)
        {
            Ui.Run(() =>
            {
                ((FormManagement)form).Select(selected);
                MappingSteps.FindOnPage<ControlNumberNameDescription>(form).DisplayName = name;
                var save = Ui.Find<Button>(form, "_buttonSave");
                Assert.IsTrue(save.Enabled, "Übernehmen ist gesperrt.");
                save.PerformClick();
            }, form);
        }

        [TestMethod]
        public void Management_EditsTheReportARowAndAColumnOnTheirPages()
        {
            var data = MappingData.Create("2741");
            Ui.ClickMenu(Ui.MenuOf("Reportverwaltung..."), "Reportverwaltung...");
            Form form = Ui.WaitForForm<FormManagement>();
            try
            {
                Rename(form, data.Report, "Bilanz kurz");
                Rename(form, data.CashRow, "Kasse und Schecks");
                Rename(form, data.January31, "Jänner");

                Assert.AreEqual("Bilanz kurz|Kasse und Schecks|Jänner", Ui.Run(() => data.Report.Name + "|" + data.CashRow.Name + "|" + data.January31.Name));
                Assert.AreSame(data.RowSchema, Ui.Run(() => data.Report.RowSchema));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }
    }
}
