/*
 * Tests the Allokist import. The test writes a twelve-sheet workbook with EPPlus to a temporary
 * file, opens the import page, sets the file name and answers the check dialogs. It then executes
 * the import, answering the save message, and reads back the payrolls of the first employee for
 * the year in the sheets' title.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.ImportAllokist;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// 248: the Allokist workbook of a year (12 monthly sheets) imported into payrolls.
    /// </summary>
    [TestClass]
    public class AllokistTest
    {
        /// <summary>
        /// A workbook whose March sheet gives employee 101 the average causation rate 40 and 12
        /// hours on project 4711 becomes his March payroll with that causation and rate.
        /// </summary>
        [TestMethod]
        public void Workbook_Imported_GivesThePayrollsWithCausationsAndRates()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2806")));
            // Project 4711 is stored as an internal causation of the setup, so the import can
            // match the sheets' project number to it.
            var project = ProgramSteps.Save(() => PayrollSetup.Internal(setup.Causations, "4711", "Projekt 4711"));
            var file = Path.Combine(Path.GetTempPath(), "allokist-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new ExcelPackage())
            {
                // Every month gets the same layout: title in A1, employee 101 in C4, rate 40 in
                // C8, and project number, name and hours in row 11. Only March has hours that are
                // not zero.
                for (var month = 1; month <= 12; month++)
                {
                    var sheet = package.Workbook.Worksheets.Add("M" + month);
                    sheet.Cells[1, 1].Value = "Allokist 2025";
                    sheet.Cells[4, 3].Value = 101;
                    sheet.Cells[8, 3].Value = 40;
                    sheet.Cells[11, 1].Value = "4711";
                    sheet.Cells[11, 2].Value = "Projekt 4711";
                    sheet.Cells[11, 3].Value = month == 3 ? 12 : 0;
                }
                package.SaveAs(new FileInfo(file));
            }

            // The page is taken from the kernel's import/export plugins; Single fails if the
            // Allokist plugin is missing or registered twice.
            var page = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<PluginImportAllokist>().Single();
            Ui.Run(() => ProgramSteps.Get<IPluginImportExport>().Activate(page));
            // Two message boxes are answered with OK in order, the second being the successful
            // check; Done turns true once both are answered.
            using (var answerer = new DialogAnswerer(
                DialogAnswerer.MessageBox("", DialogResult.OK),
                DialogAnswerer.MessageBox("Prüfung erfolgreich", DialogResult.OK)))
            {
                Ui.Post(() => page.BaseControl.FileName = file);
                Ui.WaitUntil(() => answerer.Done, "Prüfung des Allokist");
            }
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("", DialogResult.OK)))
            {
                Ui.Post(() => Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick());
                Ui.WaitUntil(() => answerer.Done, "Speichern der Lohnzettel");
            }

            // Each payroll reads as "month rate project=hours", joined by "; ". The expected
            // single entry "3 40 4711=12" shows that only March, the one month with hours, became
            // a payroll.
            var read = Ui.Run(() => string.Join("; ", Ui.Facade.GetAvailable<Lib.Payroll>().Where(p => p.Year == 2025 && p.Employee == setup.Employee1)
                .Select(p => p.Month + " " + p.AverageCausationRate.ToString("0") + " " + string.Join(",", p.GetAvailableCausations().Select(c => c.Project.Number + "=" + c.Amount.ToString("0"))))));
            Assert.AreEqual("3 40 4711=12", read);
        }
    }
}
