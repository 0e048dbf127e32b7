using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.IO.Plugins;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TabularImportTest
    {
        private const string _BOOKINGS = "Kontenart;Konto;Betrag;Buchungsdatum;Belegnummer;Belegdatum;Text;OP;Buchen;EB";

        private const string _UNITS = "Nummer;Name;Faktor;Kurzzeichen;Genauigkeit;Beschreibung";

        /// <summary>
        /// 385: a chart of accounts of an Excel table is imported into the chosen client: main
        /// account types (with open items where the row says so), an internal account type,
        /// account classes, main and internal accounts.
        /// </summary>
        [TestMethod]
        public void ChartOfAccounts_FromExcel_IsImportedIntoTheChosenClient()
        {
            var client = ImportSteps.CreateClient("620");
            var file = ImportSteps.Path("accounts.xlsx");
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Add("Konten");
                var rows = new[]
                {
                    new object[] { "Hauptkontenart", "Name", "OP", "Nebenkontenart", "Name", "Klasse", "Name", "Konto", "Name", "Prozent" },
                    new object[] { "1", "Sachkonten", false, null, null, "1", "Finanzkonten", "1000", "Kasse" },
                    new object[] { "1", "Sachkonten", false, null, null, "1", "Finanzkonten", "1200", "Bank" },
                    new object[] { "2", "Debitoren", true, null, null, "1", "Kunden", "10000", "Kunde A" },
                    new object[] { "1", "Sachkonten", false, "100", "Kostenstellen", "1", "Verwaltung", "K1", "Verwaltung" },
                };
                for (var r = 0; r < rows.Length; r++)
                {
                    for (var c = 0; c < rows[r].Length; c++)
                    {
                        sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                    }
                }
                package.Save();
            }

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportFileTabularAccount>());
            Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page, "_comboBoxClient").Selected = client, page);
            ImportSteps.Execute(page, file);
            var message = ImportSteps.Answer("Import erfolgreich", DialogResult.OK);
            ImportSteps.CloseImportWindow();

            Assert.AreEqual("4 Kontozeilen wurden importiert.", message);
            var read = Ui.Run(() => string.Join(", ", client.GetAvailableMainTypes().OrderBy(t => t.Number).Select(t => t.Number + " " + t.Name + (t.OpenItem ? " OP" : "")))
                + "; " + string.Join(", ", Ui.Facade.GetAvailable<IMainAccount>().Where(a => a.MandatoryClient == client).Select(a => a.Number).OrderBy(n => n))
                + "; " + string.Join(", ", Ui.Facade.GetAvailable<IInternalAccount>().Where(a => a.MandatoryClient == client).Select(a => a.Type.Number + "/" + a.Number)));
            Assert.AreEqual("1 Sachkonten, 2 Debitoren OP; 1000, 10000, 1200; 100/K1", read);
        }

        /// <summary>
        /// 385: a row whose account has a name but no number stops the import of the chart before
        /// anything is saved, naming the row.
        /// </summary>
        [TestMethod]
        public void ChartOfAccounts_WithAnAccountNameWithoutNumber_SavesNothing()
        {
            var client = ImportSteps.CreateClient("621");
            var file = ImportSteps.File("accounts.csv", "Hauptkontenart;Name;OP;Nebenkontenart;Name;Klasse;Name;Konto;Name;Prozent",
                "3;Erlöse;false;;;4;Umsatz;8400;Erlöse;",
                "3;Erlöse;false;;;4;Umsatz;;Ohne Nummer;");

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportFileTabularAccount>());
            Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page, "_comboBoxClient").Selected = client, page);
            ImportSteps.Execute(page, file);
            var message = ImportSteps.Answer("Import fehlgeschlagen...", DialogResult.OK);
            ImportSteps.CloseImportWindow();

            Assert.AreEqual("Fehler in Zeile 3: Wenn der Name des Kontos angegeben ist, muss auch die Nummer des Kontos angegeben sein.", message);
            Assert.AreEqual(0, Ui.Run(() => client.GetAvailableMainTypes().Count()));
        }

        /// <summary>
        /// 385: bookings of a CSV table are booked into the client chosen after the start, one
        /// circle for each run of lines that balances out; lines not to be booked are skipped.
        /// </summary>
        [TestMethod]
        public void Bookings_FromCsv_AreBookedIntoTheChosenClient()
        {
            var chart = ProgramSteps.CreateChart("630");
            var file = ImportSteps.File("bookings.csv", _BOOKINGS,
                "1;1200;119;2024-03-15;B-1;2024-03-15;Rechnung 1;;true;false",
                "1;8400;-119;2024-03-15;B-1;2024-03-15;Rechnung 1;;true;false",
                "1;1200;99;2024-03-16;B-9;2024-03-16;Nicht buchen;;false;false",
                "1;1200;50;2024-03-16;B-2;2024-03-16;Rechnung 2;;true;false",
                "1;8400;-50;2024-03-16;B-2;2024-03-16;Rechnung 2;;true;false");

            var message = ImportSteps.ImportBookings(chart, file, "Import erfolgreich");

            Assert.AreEqual("2 Buchungskreise wurden importiert.", message);
            CollectionAssert.AreEqual(new[] { "1 B-1 Rechnung 1 119", "2 B-2 Rechnung 2 50" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 385: a booking on an account that the client lacks stops the import with the row and
        /// column, and nothing is booked.
        /// </summary>
        [TestMethod]
        public void Bookings_OnAnUnknownAccount_BookNothing()
        {
            var chart = ProgramSteps.CreateChart("631");
            var file = ImportSteps.File("bookings-unknown.csv", _BOOKINGS,
                "1;1200;10;2024-03-15;B-1;2024-03-15;Rechnung;;true;false",
                "1;9999;-10;2024-03-15;B-1;2024-03-15;Rechnung;;true;false");

            var message = ImportSteps.ImportBookings(chart, file, "Import fehlgeschlagen...");

            Assert.AreEqual("Fehler in Zeile 2, Spalte 2\nEs gibt kein Konto 9999 in der Kontenart 1 im angegebenen Mandanten.", message);
            Assert.AreEqual(0, ProgramSteps.ReadJournal(chart.Client).Length);
        }

        /// <summary>
        /// 385: accounting units of a CSV table are created after the question.
        /// </summary>
        [TestMethod]
        public void AccountingUnits_FromCsv_AreCreated()
        {
            var file = ImportSteps.File("units.csv", _UNITS, "USD;US-Dollar;1;$;2;Dollar", "CHF;Schweizer Franken;1;Fr;2;");

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportAccountingUnit>());
            ImportSteps.Execute(page, file);
            var question = ImportSteps.Answer("Buchungseinheiten importieren", DialogResult.Yes);
            var message = ImportSteps.Answer("Buchungseinheiten importieren", DialogResult.OK);
            ImportSteps.CloseImportWindow();

            Assert.AreEqual("Sollen 2 Buchungseinheiten angelegt und 0 geändert werden?", question);
            Assert.AreEqual("2 von 2 Zeilen wurden importiert: 2 Buchungseinheiten angelegt, 0 geändert.", message);
            var usd = Ui.Run(() => Ui.Facade.GetAvailable<IAccountingUnit>().ByNumber("USD"));
            Assert.AreEqual("US-Dollar $ 2", usd.Name + " " + usd.Abbreviation + " " + usd.Exponent);
        }

        /// <summary>
        /// 385: a unit line with a factor that is no number is listed in the question; answered
        /// with no, no unit is created, not even of the good lines.
        /// </summary>
        [TestMethod]
        public void AccountingUnits_WithABadFactor_AreListedAndNoneIsCreatedOnNo()
        {
            var file = ImportSteps.File("units-bad.csv", _UNITS, "GBP;Pfund;x;£;2;", "JPY;Yen;1;¥;0;");

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportAccountingUnit>());
            ImportSteps.Execute(page, file);
            var question = ImportSteps.Answer("Buchungseinheiten importieren", DialogResult.No);
            ImportSteps.CloseImportWindow();

            StringAssert.Contains(question, "Nur 1 von 2 Zeilen können importiert werden");
            StringAssert.Contains(question, "Zeile 2: Der Faktor 'x' ist keine Dezimalzahl.");
            Assert.IsNull(Ui.Run(() => Ui.Facade.GetAvailable<IAccountingUnit>().ByNumber("JPY")));
        }
    }
}
