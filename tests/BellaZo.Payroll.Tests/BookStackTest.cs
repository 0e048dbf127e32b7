using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.ImportDatevWage;
using BellaZo.Payroll.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// 249 with 089: a LODAS book stack (EXTF bookings on the dummy account 1740 against the wage
    /// codes, the employee as KOST1) imported into payrolls.
    /// </summary>
    [TestClass]
    public class BookStackTest
    {
        /// <summary>
        /// With DATEV base settings the book stack page is offered instead of the wage list; a
        /// stack of Anna's March gross wage (code 110) and the month's wage tax (code 210, no
        /// employee) becomes her payroll and the month's liability payroll. The base settings are
        /// deleted again, since the wage list page (PayrollTest) is offered only without them.
        /// </summary>
        [TestMethod]
        public void LodasBookStack_Imported_GivesThePayrolls()
        {
            var chart = ProgramSteps.CreateChart("2808");
            var setup = ProgramSteps.Save(() =>
            {
                var created = new PayrollSetup(chart);
                Ui.Facade.Save(new WageCodeWageElementLink(created.Gross, "110"), new WageCodeWageElementLink(created.WageTax, "210"));
                return created;
            });
            var settings = ProgramSteps.Save(() =>
            {
                var created = new BaseSettings(chart.Client);
                Ui.Facade.Save<IBaseSettings>(created);
                Ui.Facade.Save<IBaseSettingsData>(new BaseSettingsData(created, 55003, 29098, new DateTime(2024, 1, 1), 4, false, "1", false));
                return created;
            });
            var file = Path.Combine(Path.GetTempPath(), "lodas-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(file, new[]
            {
                "\"EXTF\";700;21;\"Buchungsstapel\";9;;;;;;29098;55003;20240101;4;20240101;20241231;\"Lohn\";;1;;;\"EUR\"",
                "Umsatz;S/H;WKZ Umsatz;Kurs;Basis-Umsatz;WKZ Basis-Umsatz;Konto;Gegenkonto;BU-Schlüssel;Belegdatum;Belegfeld 1;Belegfeld 2;Skonto;Buchungstext;KOST1 - Kostenstelle",
                "3000,00;H;\"EUR\";;;;1740;110;;3103;;;;\"Bruttolohn\";101",
                "800,00;H;\"EUR\";;;;1740;210;;3103;;;;\"Lohnsteuer\";",
            }, Encoding.GetEncoding("ISO-8859-1"));
            // The program reads DATEV amounts ("3000,00") in the culture of the machine it runs
            // on, a German one: so does the started program for this import.
            var german = new System.Globalization.CultureInfo("de-DE");
            var culture = Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture);
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = german;
            Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture = german);
            try
            {
                var page = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<PluginImportDatevWageBookStack>().Single();
                Assert.IsTrue(Ui.Run(() => page.Available));
                // The import window lists its pages as it opens: one opened before the base
                // settings lacks this page.
                Ui.Run(CloseImportExportWindow);
                Ui.Run(() => ProgramSteps.Get<IPluginImportExport>().Activate(page));
                Ui.Post(() =>
                {
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxMandatoryClient").Selected = chart.Client;
                    page.BaseControl.FileName = file;
                    Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick();
                });
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Count(InTheStack)) == 2, "2 Lohnzettel: " + page.Status);

                var payrolls = Ui.Run(() => Ui.Facade.GetAvailable<Lib.Payroll>().Where(InTheStack).OrderBy(p => p.Employee?.Number)
                    .Select(p => $"{p.Month} {p.Employee?.Number ?? "-"} {p.WageSum:0} {string.Join(",", p.WageAccountings.Select(a => a.Account.Number))}").ToArray());
                CollectionAssert.AreEqual(new[] { "3 - 800 1741", "3 101 3000 6000" }, payrolls, string.Join("; ", payrolls));
            }
            finally
            {
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
                Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture = culture);
                Ui.Run(CloseImportExportWindow);
                ProgramSteps.Save(() => Ui.Facade.Delete<IBaseSettings>(settings));
            }

            void CloseImportExportWindow() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "FormImportExport").ToList().ForEach(f => f.Close());

            bool InTheStack(Lib.Payroll payroll) => payroll.Year == 2024
                && payroll.WageEntries.Any(e => e.Element == setup.Gross || e.Element == setup.WageTax);
        }
    }
}
