/*
 * Checks the link between a document stored by the program and a booked accounting circle, end to
 * end through the UI. Each test makes its own chart, folder, document and circle under a distinct
 * year, then links them with DocumentSteps.Drop. It then drives the circle list, the journal's
 * context menu or the column plugin's export method. Every form a test opens is closed on its own
 * UI thread, so later tests start from a clean desktop.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Constants = BellaZo.Documents.Lib.Constants;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Documents.Tests
{
    /// <summary>
    /// A document kept by the program itself and a booked circle: the link by drag and drop
    /// (113), the document column of the circle list (105 through 340), the document opened from
    /// the circle's row in the journal (115), its accounting hints (114), the unlink (113) and the export of the column.
    /// </summary>
    [TestClass]
    public class LinkedDocumentTest
    {
        /// <summary>
        /// Proves that the link shows the file name in the list's Document column and that the
        /// journal row opens the stored bytes.
        /// </summary>
        [TestMethod]
        public void StoredDocument_LinkedToBookedCircle_ShowsInTheColumnAndOpensFromTheCircle()
        {
            var chart = ProgramSteps.CreateChart("2001");
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Eingang 2001"), "Rechnung-2001.pdf", DocumentSteps.Content("%PDF Rechnung 2001"));
            var circle = BookingSteps.BookCircle(chart, 119m, "Rechnung 2001");

            DocumentSteps.Drop(document, circle);

            ProgramSteps.Get<IPluginReportAccountingCircles>().ShowAsync(new[] { circle }, "Belege 2001");
            // The failure callback lets the wait report a program failure instead of timing out.
            var list = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text == "Belege 2001", () => ProgramWithDatabase.Failure);
            try
            {
                // The list fills asynchronously, so the column is polled until the file name shows
                // up.
                Ui.WaitUntil(() => ReadDocumentColumn(list).Contains("Rechnung-2001.pdf"), "Spalte Dokument");
            }
            finally
            {
                // Closing in finally keeps a failed wait from leaving the list open for the next
                // test.
                Ui.Run(list.Close);
            }
            var journal = Journal.Row(circle);
            ContextMenu.Click(journal, "Beleg anzeigen");
            // Shown returns the bytes that were displayed, decoded as UTF-8 so they compare with
            // the content that was stored.
            Assert.AreEqual("%PDF Rechnung 2001", System.Text.Encoding.UTF8.GetString(DocumentSteps.Shown(document)));
            // Close runs on the thread that owns the journal's form.
            Ui.Run(journal.FindForm().Close, journal);
        }

        [TestMethod]
        public void ShowAccountingHints_ShowsTheHintOfTheLinkedDocument()
        {
            var chart = ProgramSteps.CreateChart("2002");
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Eingang 2002"), "Rechnung-2002.pdf", DocumentSteps.Content("2002"), accountingHint: "Kostenstelle 4711");
            var circle = BookingSteps.BookCircle(chart, 119m, "Rechnung 2002");
            DocumentSteps.Drop(document, circle);

            var journal = Journal.Row(circle);
            string shown = null;
            // The answerer sees every dialog; returning false lets all dialogs other than
            // "Buchungshinweise" pass untouched.
            using (var answerer = new DialogAnswerer(form =>
            {
                if (form.Text != "Buchungshinweise") return false;
                // The hint text is read from the message box's private field msgbox_text by
                // reflection, because the form exposes no member for it.
                shown = (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                // Setting DialogResult ends the modal dialog, which frees the context-menu click
                // waiting on it.
                form.DialogResult = DialogResult.OK;
                return true;
            }))
            {
                ContextMenu.Click(journal, "Buchungshinweise anzeigen");
                Ui.WaitUntil(() => answerer.Done, "Buchungshinweise");
            }
            Ui.Run(journal.FindForm().Close, journal);
            // Checked only after the journal is closed, so a failing assert leaves no window open.
            StringAssert.Contains(shown, "Kostenstelle 4711");
        }

        [TestMethod]
        public void Unlink_FromTheCircle_DeletesTheLinkAndKeepsTheDocument()
        {
            var chart = ProgramSteps.CreateChart("2003");
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Eingang 2003"), "Rechnung-2003.pdf", DocumentSteps.Content("2003"));
            var circle = BookingSteps.BookCircle(chart, 119m, "Rechnung 2003");
            DocumentSteps.Drop(document, circle);

            var journal = Journal.Row(circle);
            ContextMenu.Click(journal, "Belegverknüpfung lösen");
            // Confirms the question that the unlink asks before it acts.
            ContextMenu.Answer("Belegverknüpfung lösen", DialogResult.Yes);

            // The unlink finishes asynchronously, so the link state is polled on the UI thread
            // until it reads false.
            Ui.WaitUntil(() => !Ui.Run(() => DocumentSteps.Facade.HasLinkedDocumentLoadNew(circle)), "Verknüpfung gelöst");
            Ui.Run(journal.FindForm().Close, journal);
            // The document's info still loads, which shows that only the link was deleted.
            Assert.IsNotNull(DocumentSteps.Facade.GetDocumentInfo(document.Id, null).Result);
        }

        /// <summary>
        /// The column's export (ReportAccountingCircleColumn.DocumentExportMethod, as the Excel
        /// export of the list calls it) writes the documents beside the report and names each
        /// circle's file.
        /// </summary>
        [TestMethod]
        public void ExportDocuments_OfTheColumn_WritesTheFilesOfTheLinkedDocuments()
        {
            var chart = ProgramSteps.CreateChart("2004");
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Eingang 2004"), "Rechnung-2004.pdf", DocumentSteps.Content("%PDF 2004"));
            var linked = BookingSteps.BookCircle(chart, 119m, "Rechnung 2004");
            // A second circle without a document checks that the export passes over circles that
            // have no link.
            var other = BookingSteps.BookCircle(chart, 50m, "Ohne Beleg");
            DocumentSteps.Drop(document, linked);
            // A new GUID-named folder under the temp path, so runs never share export files.
            var directory = Path.Combine(Path.GetTempPath(), "bellazo-export-" + System.Guid.NewGuid().ToString("N"));

            // Single fails unless exactly one column provider carries the attribute.
            var plugin = global::MelnoFen.Kernel.Classes.MicroKernel.Singleton.GetPluginsByAttribute<ReportAccountingCircleColumnAttribute>()
                .OfType<AccountingCircleColumnsProvider.PluginAccountingCircleColumnsProvider>().Single();
            var attribute = plugin.GetType().GetCustomAttributes(typeof(ReportAccountingCircleColumnAttribute), false).Cast<ReportAccountingCircleColumnAttribute>().Single();
            // The attribute gives the export method only by name, so it is found and invoked by
            // reflection with the circles, the target folder and null.
            var result = (DocumentExportResult)plugin.GetType().GetMethod(attribute.DocumentExportMethod).Invoke(plugin, new object[] { new[] { linked, other }, directory, null });

            Assert.IsFalse(result.HasDocument(other));
            // The file named for the linked circle holds the stored content.
            Assert.AreEqual("%PDF 2004", File.ReadAllText(result.LinksAccountingCircleDocumentFileName[linked]));
        }

        /// <summary>
        /// Returns the display text of every non-fixed row in the column captioned "Document". With
        /// Rows.Fixed 1 and Rows.Count 3 it reads rows 1 and 2. If the column is missing it returns
        /// an empty array, so a waiting caller keeps polling.
        /// </summary>
        private static string[] ReadDocumentColumn(Form list) => Ui.Run(() =>
        {
            var grid = list.Controls.Find("_grid", true).OfType<C1FlexGrid>().First();
            var column = grid.Cols.Cast<Column>().FirstOrDefault(c => c.Caption == "Document");
            return column == null ? new string[0] : Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid.GetDataDisplay(r, column.Index)).ToArray();
        }, list);
    }
}
