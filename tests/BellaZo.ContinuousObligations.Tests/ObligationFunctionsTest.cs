/*
 * Tests the continuous obligations module through its window, its forms, its context menu entries
 * and its plugins. Each test creates its own chart, books a circle on the fixed date and creates
 * an obligation from that circle, numbered and optionally tagged, through ObligationSteps. The
 * tests then act on the obligation through the UI and wait with Ui.WaitUntil until its stored
 * state changes, because many actions are applied asynchronously. The Cells helper reads an
 * exported workbook back as strings for the export check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.CancelAccountingCircles;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.ContinuousObligations.AccountingCircleColumnsProvider;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Manage;
using BellaZo.ContinuousObligations.PersistAccountingCircles;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.ContinuousObligations.Tests
{
    [TestClass]
    public class ObligationFunctionsTest
    {
        /// <summary>
        /// Every circle is booked on this one date, so the next dates and the forecast dates that
        /// the tests expect follow from it.
        /// </summary>
        private static readonly DateTime _date = new DateTime(2025, 12, 10);

        /// <summary>
        /// The window (Buchhaltung > Dauerschuldverhältnisse, 057) lists the obligations of a tag
        /// with the columns of 049 and exports them to Excel through its button.
        /// </summary>
        [TestMethod]
        public void Window_ListsTheObligationsOfATagWithTheirColumnsAndExportsThem()
        {
            var chart = ProgramSteps.CreateChart("8201", "W{NNNN}");
            // The tag given here is the one the window filters by afterwards.
            ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, _date, 120m, "Leasing"), "D8201", "Fahrzeuge");

            Ui.ClickMenu("Buchhaltung", "Dauerschuldverhältnisse");
            var form = Ui.WaitForForm<FormManagement>();
            ObligationSteps.Tag(form, "Fahrzeuge");

            var list = Ui.Find<ListView>(form, "_listView");
            var row = Ui.Run(() =>
            {
                // The column is looked up by its header text, so a change in the column order does
                // not break the test.
                var next = list.Columns.Cast<ColumnHeader>().Single(c => c.Text == "Nächster Termin").Index;
                // Each item contributes its number from the first subitem and its next date.
                return string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[next].Text));
            }, form);
            // The date is formatted in the current culture's short form, as the list shows it.
            Assert.AreEqual("D8201 " + new DateTime(2026, 1, 15).ToShortDateString(), row);
            var file = Path.Combine(Path.GetTempPath(), "dsv-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // The answerer supplies the path to the save dialog and stops answering when it is
            // disposed.
            using (var answerer = new DialogAnswerer(DialogAnswerer.FileDialog(file)))
            {
                var button = Ui.Run(() => Ui.Find<ToolStrip>(form, "_toolStrip").Items["_buttonExport"], form);
                // The click is posted with BeginInvoke, because the save dialog it opens is modal
                // and would block a synchronous call.
                form.BeginInvoke(new MethodInvoker(button.PerformClick));
                Ui.WaitUntil(() => answerer.Done && File.Exists(file), "exportiert");
            }
            // The file may exist before its content is written, so the test also waits until the
            // obligation's number is readable.
            Ui.WaitUntil(() => Cells(file).Contains("D8201"), "Zeile exportiert");
            // The export holds the title, a header, the tag and the circle's text among its cells.
            CollectionAssert.IsSubsetOf(new[] { "Dauerschuldverhältnisse", "Nummer", "Fahrzeuge", "Leasing" }, Cells(file));
        }

        /// <summary>
        /// 050 on an obligation: the new one takes its data; its number is taken until another is
        /// entered; saved, it has the template's amount.
        /// </summary>
        [TestMethod]
        public void CreateFromAnObligation_TakesItsDataAndNeedsANumberOfItsOwn()
        {
            var chart = ProgramSteps.CreateChart("8202", "W{NNNN}");
            var original = ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, _date, 60m, "Wartung"), "D8202");

            var row = ObligationSteps.Row(original);
            // A copy made from the template takes over the number as well, which is why the form
            // at first reports that number as already in use.
            ContextMenu.Click(row, ObligationSteps.CREATE_FROM_TEMPLATE);
            var form = Ui.WaitForForm<FormContinuousObligation>();

            Assert.AreEqual("The continuous obligation number is already in use. Please enter a different number", Ui.Run(() => form.Status, form));
            // Only the number is changed before saving. The copy keeps the template's text and
            // amount, so the saved copy shows Wartung 60.
            ObligationSteps.Fill(form, "D8203", "");
            ObligationSteps.Save(form);
            var copy = Ui.Run(() => Ui.Facade.GetAvailable<ContinuousObligation>().Single(o => o.Number == "D8203"));
            Assert.AreEqual("Wartung 60", Ui.Run(() => copy.Text + " " + copy.GetAmount().Value.ToString("0")));
            Ui.Run(() => row.FindForm().Close(), row);
        }

        /// <summary>
        /// 055 edits an obligation, which meanwhile can't be deleted (052 offers no deletion); the
        /// new name is stored as its second data.
        /// </summary>
        [TestMethod]
        public void Edit_StoresNewDataAndBlocksTheDeletionWhileOpen()
        {
            var chart = ProgramSteps.CreateChart("8204", "W{NNNN}");
            var obligation = ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, _date, 70m, "Miete Lager"), "D8204");

            var row = ObligationSteps.Row(obligation);
            ContextMenu.Click(row, "Dauerschuldverhältnis &bearbeiten ...");
            var form = Ui.WaitForForm<FormContinuousObligation>();
            // The delete entry is missing while the edit form is open and comes back after the
            // save.
            CollectionAssert.DoesNotContain(ContextMenu.Entries(row), "Dauerschuldverhältnis &löschen");
            Ui.Run(() => Ui.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayName = "Lager Nord", form);
            ObligationSteps.Save(form);

            // The edit adds a second data record instead of replacing the first, so Data.Count
            // goes from 1 to 2.
            Assert.AreEqual("Lager Nord 2", Ui.Run(() => obligation.Name + " " + obligation.Data.Count));
            CollectionAssert.Contains(ContextMenu.Entries(row), "Dauerschuldverhältnis &löschen");
            Ui.Run(() => row.FindForm().Close(), row);
        }

        /// <summary>
        /// 053 removes a tag from every obligation after the question; the others stay.
        /// </summary>
        [TestMethod]
        public void DeleteTag_RemovesItFromEveryObligation()
        {
            var chart = ProgramSteps.CreateChart("8205", "W{NNNN}");
            var circle = ObligationSteps.BookCircle(chart, _date, 30m, "Reinigung");
            // Tags are a comma-separated list, so the first obligation carries two tags and the
            // second carries one.
            var first = ObligationSteps.CreateFrom(circle, "D8205", "Büro,Gebäude");
            var second = ObligationSteps.CreateFrom(circle, "D8206", "Gebäude");

            Ui.ClickMenu("Buchhaltung", "Dauerschuldverhältnisse");
            var form = Ui.WaitForForm<FormManagement>();
            var tags = ObligationSteps.Tag(form, "Gebäude");
            ContextMenu.Click(tags, "Tag &löschen");
            // The deletion runs only after the confirmation is answered Yes.
            ContextMenu.Answer("Tag löschen", DialogResult.Yes);

            // Removing "Gebäude" leaves "Büro" on the first obligation and an empty tag list on
            // the second.
            Ui.WaitUntil(() => Ui.Run(() => first.Tags == "Büro" && second.Tags == string.Empty), "Tag entfernt");
            Ui.Run(() => form.Close(), form);
        }

        /// <summary>
        /// 054 vetoes deleting a document type that an obligation uses, naming both.
        /// </summary>
        [TestMethod]
        public void DeletingADocumentTypeInUse_IsVetoed()
        {
            var chart = ProgramSteps.CreateChart("8207", "W{NNNN}");
            var obligation = ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, _date, 40m, "Versicherung"), "D8207");

            // Asks every deletion confirmer that handles document types about the chart's document
            // type and keeps only the refusals. Single() then requires exactly one veto.
            var vetoes = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginDeletionConfirmer>()
                .Where(c => c.Handle(typeof(IDocumentType))).Select(c => c.CanDelete(chart.DocumentType)).Where(r => !r.CanDelete).ToList());

            Assert.AreEqual("Die Belegart " + chart.DocumentType + " wird vom Dauerschuldverhältnis " + obligation + " verwendet und kann nicht gelöscht werden.", vetoes.Single().Message);
        }

        /// <summary>
        /// A circle booked for an obligation names it in the circle reports' columns (048); its
        /// row in the journal shows the obligation in the window and its details (062) and lists
        /// the obligation's booked and forecast circles (063); cancelled there (349), its link
        /// goes (058) and the date is forecast again.
        /// </summary>
        [TestMethod]
        public void BookedCircle_LeadsToItsObligationAndLosesTheLinkWhenCancelled()
        {
            var chart = ProgramSteps.CreateChart("8208", "W{NNNN}");
            var obligation = ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, _date, 90m, "Lizenz"), "D8208");
            var row = ObligationSteps.Row(obligation);
            // The end date set in the booking form limits the booking so that exactly one circle
            // is linked, which Single() relies on below.
            BookingSteps.ClickContextFunction(row, "Dauerschuldverhältnis &buchen ...",
                DialogAnswerer.Dialog<FormPersist>(f => Ui.Find<ControlDatePicker>(f, "_controlDatePickerEnd").Date = new DateTime(2026, 1, 31)));
            Ui.WaitUntil(() => Ui.Run(() => obligation.LinkedCircleIds.Any()), "gebucht");
            Ui.Run(() => row.FindForm().Close(), row);
            var booked = ProgramSteps.TransactionData.GetAccountingCircles(Ui.Run(() => obligation.LinkedCircleIds.Single())).Single();
            // The column provider is taken from all loaded plugins, and Single() requires exactly
            // one of that type.
            var columns = MicroKernel.Singleton.GetPlugins<global::MelnoFen.Kernel.Interfaces.IPlugin>().OfType<PluginAccountingCircleColumnsProvider>().Single();

            Assert.AreEqual("D8208 Lizenz 15.01.2026", Ui.Run(() => columns.GetObligationNumber(booked) + " " + columns.GetObligationName(booked)
                + " " + ((DateTime)columns.GetObligationDueDate(booked)).ToString("dd.MM.yyyy")));
            var journal = Journal.Row(booked);
            ContextMenu.Click(journal, "Dauerschuldverhältnis in Liste anzeigen");
            var window = Ui.WaitForForm<FormManagement>();
            // The list selects the obligation asynchronously, so the test waits for the selection.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<ControlListNumberNameDescriptionObject>(window, "_list").Selected == obligation, window), "gewählt");
            Ui.Run(() => window.Close(), window);
            ContextMenu.Click(journal, "Dauerschuldverhältnis anzeigen");
            var details = Ui.WaitForForm<FormContinuousObligation>();
            StringAssert.StartsWith(Ui.Run(() => details.Text, details), "Dauerschuldverhältnis - D8208");
            Ui.Run(() => details.Close(), details);
            ContextMenu.Click(journal, "Buchungskreise des Dauerschuldverhältnisses anzeigen");
            var list = Ui.WaitForForm<FormAccountingCircle>();
            // More than one circle means the booked circle and at least one forecast circle have
            // been loaded.
            Ui.WaitUntil(() => Ui.Run(() => list.GetAccountingCircles().Count() > 1, list), "Buchungskreise geladen");
            // The earliest dynamic circle is the first forecast after the booked one, one month
            // later.
            var forecast = Ui.Run(() => list.GetAccountingCircles().Where(c => c.IsDynamic).OrderBy(c => c.AccountingDate).First(), list);
            Assert.AreEqual("15.02.2026 D8208", forecast.AccountingDate.ToString("dd.MM.yyyy") + " " + Ui.Run(() => columns.GetObligationNumber(forecast)));

            ContextMenu.Click(journal, "Buchung stornieren...");
            var cancelation = Ui.WaitForForm<FormCancelation>();
            Ui.Run(() => ((Button)cancelation.AcceptButton).PerformClick(), cancelation);
            // The question "Neu erfassen" comes up only when an IPluginBook is loaded, so it is
            // answered only in that case.
            if (ProgramSteps.Get<IPluginBook>() != null)
            {
                ContextMenu.Answer("Neu erfassen", DialogResult.No);
            }

            Ui.WaitUntil(() => Ui.Run(() => obligation.GetAvailableLinks().None()), "Verknüpfung gelöscht");
            // Once the link is gone, the next date falls back to the booked circle's due date, so
            // that date is forecast again.
            Assert.AreEqual(new DateTime(2026, 1, 15), Ui.Run(() => obligation.GetNextDate()));
            Ui.Run(() => journal.FindForm().Close(), journal);
        }

        private static List<string> Cells(string file)
        {
            // The package is disposed after reading, and ToList() materialises the values before
            // that happens. Convert.ToString turns an empty cell into an empty string.
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                return package.Workbook.Worksheets[1].Cells.Select(c => Convert.ToString(c.Value)).ToList();
            }
        }
    }
}
