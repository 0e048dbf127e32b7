using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ExportAccountingCircleAsRpml;
using BellaZo.Base.ImportRpml;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class RpmlTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 10);

        /// <summary>
        /// 378 with 384: circles booked on one client, found by Berichte > Buchungskreise suchen
        /// (text contains "Rechnung") and saved as one RPML file through the context menu of the
        /// result list with all its rows selected, are imported through the RPML page of the import window
        /// into another client (chosen in place of the file's): they are booked there on its
        /// accounts of the same numbers, with the same texts and amounts.
        /// </summary>
        [TestMethod]
        public void ExportedCircles_ImportIntoAnotherClient_OnItsAccountsWithTheSameAmounts()
        {
            var source = ProgramSteps.CreateChart("610");
            var target = ProgramSteps.CreateChart("611");
            ProgramSteps.TransactionData.Book(source.CreateCircle(_date, 119m, "Rechnung 1"));
            ProgramSteps.TransactionData.Book(source.CreateCircle(_date, 50m, "Rechnung 2"));
            var file = ImportSteps.Path("circles.xml");

            var search = ReportsTest.Open<FormSearchAccountingCircles>("Buchungskreise suchen...");
            Ui.Run(() =>
            {
                search.MandatoryClient = source.Client;
                var period = Ui.Find<ControlPeriodPicker>(search, "_controlPeriodPicker");
                period.Begin = _date;
                period.End = _date;
                Ui.Find<ComboBox>(search, "_comboBoxMelnoFenAccountingCircleDataStringProperty").SelectedIndex = (int)AccountingCircleDataStringProperty.AccountingText;
                Ui.Find<ComboBox>(search, "_comboBoxMelnoFenOperatorComparison").SelectedIndex = (int)OperatorTextComparison.Contains;
                Ui.Find<TextBox>(search, "_textBoxValue").Text = "Rechnung";
                Ui.Find<Button>(search, "_buttonSearch").PerformClick();
            }, search);
            var found = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text.Contains("Rechnung"), () => ProgramWithDatabase.Failure);
            Assert.AreEqual(4, ReportAccountingCirclesTest.ReadRows(found).Length);
            var grid = Ui.Find<C1FlexGrid>(found, "_grid");
            Ui.Run(grid.SelectAll, grid);
            ContextMenu.Click(grid, "Buchungskreise als RPML speichern...");
            ImportSteps.AnswerFileDialog(file);
            Ui.WaitUntil(() => File.Exists(file), "RPML-Datei gespeichert");
            Ui.Run(found.Close, found);
            Ui.Run(search.Close, search);

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportRpml>());
            Ui.Run(() =>
            {
                Ui.Find<RadioButton>(Ui.Find<ControlSelectTemplateOrOverride>(page, "_controlSelectTemplateOrOverrideMandatoryClient"), "_radioButtonOverride").Checked = true;
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page, "_comboBoxMandatoryClient").Selected = target.Client;
            }, page);
            ImportSteps.Execute(page, file);
            var message = ImportSteps.Answer("Import RPML Buchungen", DialogResult.OK);
            ImportSteps.CloseImportWindow();

            Assert.AreEqual("Der Import von Buchungen wurde erfolgreich abgeschlossen.", message);
            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 1 119", "2 B1 Rechnung 2 50" }, ProgramSteps.ReadJournal(target.Client));
            var rows = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(target.Client)).SelectMany(c => c.GetAccountingRows()).ToList();
            Assert.IsTrue(rows.All(r => r.DebitAccount == target.Bank && r.CreditAccount == target.Revenue));
        }

        /// <summary>
        /// 384: a file with a circle of an unknown client names that client and books none of its
        /// circles, not even those that could be booked.
        /// </summary>
        [TestMethod]
        public void Import_WithACircleOfAnUnknownClient_NamesItAndBooksNothing()
        {
            var chart = ProgramSteps.CreateChart("612");
            var file = ImportSteps.File("unknown-client.xml",
                "<export xmlns=\"http://bellazo.de/RPML\">",
                Circle("612", "Rechnung"),
                Circle("999", "Fremd"),
                "</export>");

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportRpml>());
            ImportSteps.Execute(page, file);
            var message = ImportSteps.Answer("Import RPML Buchungen", DialogResult.OK);
            ImportSteps.CloseImportWindow();

            StringAssert.EndsWith(message, "\nEin Steuer- / Honorar- / Pflichtkonto der Nummer 999 wurde nicht gefunden.");
            Assert.AreEqual(0, ProgramSteps.ReadJournal(chart.Client).Length);
        }

        /// <summary>
        /// 384: the file is chosen in the dialog of the page's button, whose filter offers the
        /// RPML files.
        /// </summary>
        [TestMethod]
        public void File_IsChosenInTheDialog()
        {
            var file = ImportSteps.File("chosen.xml", "<export xmlns=\"http://bellazo.de/RPML\"/>");

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportRpml>());
            Ui.Post(Ui.Run(() => Ui.Find<Button>(page, "_buttonSelectFile"), page).PerformClick);
            ImportSteps.AnswerFileDialog(file);
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<TextBox>(page, "_textBoxFileName").Text, page) == file, "Datei gewählt");
            ImportSteps.CloseImportWindow();
        }

        private static string Circle(string client, string text) =>
            "<accounting_circle mandatory_client=\"" + client + "\" document_type=\"AR\" accounting_date=\"2024-04-10\" document_date=\"2024-04-10\" document_number=\"B9\" text=\"" + text + "\">"
            + "<accounting_row amount=\"10\"><accounting_row_account id=\"1\" side=\"Debit\" account_type=\"1\" account=\"1200\"/>"
            + "<accounting_row_account id=\"2\" side=\"Credit\" account_type=\"1\" account=\"8400\"/></accounting_row></accounting_circle>";
    }
}
