/*
 * Drives the commitment management window through the context menus of its tree nodes and rows.
 * Finishing a whole commitment or a single position books a circle that the journal shows. An open
 * commitment appears as a forecast circle that leads back to it. Positions, commitments and types
 * are deleted after a confirmation. The change-log plugins of the commitments namespace list their
 * entries. CommitmentSteps.Save builds a commitment from tuples of quantity, unit amount and text,
 * and each test ends by closing the management window.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Commitments.Finishing;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Commitments.Tests
{
    [TestClass]
    public class CommitmentJobsTest
    {
        /// <summary>
        /// 033: "Verpflichtung erledigen" books the open positions of the commitment (bank to
        /// revenues, as their assignments say) as one circle with the dialog's booking data, which
        /// the journal shows; the positions are resolved then.
        /// </summary>
        [TestMethod]
        public void FinishCommitment_BooksItsOpenPositionsAsACircleThatTheJournalShows()
        {
            var chart = ProgramSteps.CreateChart("8502");
            // Positions of 2 × 50 and 1 × 30 give the journal amounts 100 and 30.
            var commitment = CommitmentSteps.Save(chart, (2, 50m, "Filter"), (1, 30m, "Öl"));

            ContextMenu.Click(CommitmentSteps.Node(commitment), "Verpflichtung erledigen");
            // The booking dialog is accepted unchanged, so its proposed booking data is used.
            CommitmentSteps.Answer<FormDialogAccountingCircleData>(form => { });
            // The booking completes after the dialog, so the journal is polled until it has a
            // line.
            Ui.WaitUntil(() => Ui.Run(() => ProgramSteps.ReadJournal(chart.Client)).Any(), "Journal");

            var journal = Ui.Run(() => ProgramSteps.ReadJournal(chart.Client));
            // One line per position, both with document number V1 and text Wartung, in this order.
            CollectionAssert.AreEqual(new[] { "1 V1 Wartung 100", "2 V1 Wartung 30" }, journal, string.Join("\n", journal));
            Assert.IsTrue(Ui.Run(() => commitment.IsResolved));
            CommitmentSteps.CloseWindow();
        }

        /// <summary>
        /// 033: "Position erledigen" books the quantity entered in the dialog of one position and
        /// keeps the rest open.
        /// </summary>
        [TestMethod]
        public void FinishPosition_BooksTheQuantityEnteredAndKeepsTheRestOpen()
        {
            var chart = ProgramSteps.CreateChart("8503");
            var commitment = CommitmentSteps.Save(chart, (3, 20m, "Filter"));
            var position = Ui.Run(() => commitment.GetAvailablePositions().Single());

            ContextMenu.Click(CommitmentSteps.Row(position), "Position erledigen");
            // Two of the three units are entered, so 2 × 20 = 40 is booked and one unit stays
            // open, giving "2/3".
            CommitmentSteps.Answer<FormDialogAccountingCircleData>(form => Ui.Find<NumericUpDown>(form, "_numericUpDownPositionQuantity").Value = 2);
            Ui.WaitUntil(() => Ui.Run(() => ProgramSteps.ReadJournal(chart.Client)).Any(), "Journal");

            var journal = Ui.Run(() => ProgramSteps.ReadJournal(chart.Client));
            CollectionAssert.AreEqual(new[] { "1 V1 Wartung 40" }, journal, string.Join("\n", journal));
            Assert.AreEqual("2/3", Ui.Run(() => position.QuantityResolved + "/" + position.Quantity));
            CommitmentSteps.CloseWindow();
        }

        /// <summary>
        /// 036 and 037: an open commitment stands among the forecast circles (dynamic data) of its
        /// client; "Buchungskreise anzeigen" on the commitment's node lists the circle of its open
        /// positions, and "Verpflichtung anzeigen" on that circle's row shows the commitment in its
        /// window.
        /// </summary>
        [TestMethod]
        public void CommitmentShowsItsForecastCircle_WhichLeadsBackToTheCommitment()
        {
            var chart = ProgramSteps.CreateChart("8504");
            var commitment = CommitmentSteps.Save(chart, (2, 50m, "Filter"));
            // Dynamic data on the commitment's date only; Single expects exactly one forecast
            // circle for the open commitment.
            var query = new QueryByDateFieldParameter(chart.Client, null, TransactionDataEnum.Dynamic, CommitmentSteps.Date, CommitmentSteps.Date);
            var forecast = Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(query).GetResults(query).Single());

            // The forms open before the click are recorded, so the new circle list can be told
            // apart from any earlier one.
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            ContextMenu.Click(CommitmentSteps.Node(commitment), "Buchungskreise anzeigen");
            var list = (FormAccountingCircle)Ui.WaitForForm(f => f is FormAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
            var window = Ui.WaitForForm<FormManagement>();
            // The management window is closed before the list is used, so the wait after
            // "Verpflichtung anzeigen" can only find a window that command opened.
            Ui.Run(() => window.Close(), window);
            ContextMenu.Click(ContextMenu.Select(Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(list, "_grid"), "Wartung"), "Verpflichtung anzeigen");
            window = Ui.WaitForForm<FormManagement>();
            // The tree's selection is polled, because the commitment may be selected only after
            // the window shows.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<ControlUserDeletableObjectTree>(window, "_controlTree").Selected == commitment, window), "Verpflichtung gewählt");

            // The forecast carries the commitment's document number, text and total. Its source
            // reference is the commitment's Id, which links the circle back to the commitment.
            Assert.AreEqual("V1 Wartung 100 " + commitment.Id, Ui.Run(() => forecast.DocumentNumber + " " + forecast.Text + " " + forecast.Amount.ToString("0") + " " + forecast.Source.Reference));
            StringAssert.StartsWith(Ui.Run(() => list.Text, list), "Buchungskreise der Verpflichtung 1 Wartung");
            Ui.Run(() => list.Close(), list);
            Ui.Run(() => window.Close(), window);
        }

        /// <summary>
        /// 448: a position, the commitment and its type are deleted through their context
        /// commands once the question is answered with Yes.
        /// </summary>
        [TestMethod]
        public void Delete_RemovesPositionCommitmentAndType()
        {
            var chart = ProgramSteps.CreateChart("8505");
            var commitment = CommitmentSteps.Save(chart, (1, 10m, "Filter"), (1, 20m, "Öl"));
            var filter = Ui.Run(() => commitment.GetAvailablePositions().Single(p => p.Text == "Filter"));

            ContextMenu.Click(CommitmentSteps.Row(filter), "Position löschen");
            // Each delete command asks a Löschen question, and the object is removed only after it
            // is answered Yes; the deletion is then awaited.
            ContextMenu.Answer("Löschen", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => filter.IsDeleted), "Position gelöscht");
            // Read right after the position is deleted, so only Öl is expected to remain.
            var left = Ui.Run(() => string.Join(", ", commitment.GetAvailablePositions().Select(p => p.Text)));
            ContextMenu.Click(CommitmentSteps.Node(commitment), "Verpflichtung löschen");
            ContextMenu.Answer("Löschen", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => commitment.IsDeleted), "Verpflichtung gelöscht");
            // The type is deleted last, after the commitment that uses it.
            ContextMenu.Click(CommitmentSteps.Node(commitment.Type), "Zweckbestimmung löschen");
            ContextMenu.Answer("Löschen", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => commitment.Type.IsDeleted), "Zweckbestimmung gelöscht");

            Assert.AreEqual("Öl", left);
            // Deleting the commitment is expected to leave exactly one row in commitment_deletion
            // for its Id.
            Assert.AreEqual(1, ProgramWithDatabase.Database.Query("SELECT `id` FROM `commitment_deletion` WHERE `commitment` = " + commitment.Id).Count());
            CommitmentSteps.CloseWindow();
        }

        /// <summary>
        /// 034: the change logs of commitment types, commitments and positions list their
        /// creation and the later data.
        /// </summary>
        [TestMethod]
        public void History_ListsTheChangesOfTypesCommitmentsAndPositions()
        {
            var chart = ProgramSteps.CreateChart("8506");
            var commitment = CommitmentSteps.Save(chart, (1, 10m, "Filter"));
            var position = Ui.Run(() => commitment.GetAvailablePositions().Single());
            // Saving new data for the position, with quantity 2, gives its log Alter after Create.
            // The commitment and its type get no later data and list only Create.
            ProgramSteps.Save(() => Ui.Facade.Save<IPositionData>(new PositionData(position, 2, 0, 10m, AmountType.Net, "Filter")));
            // Keys must match the captions exactly, or the indexer throws for the caption of any
            // other plugin in the namespace.
            var asked = new System.Collections.Generic.Dictionary<string, object>
            {
                { "Zweckbestimmungen", commitment.Type }, { "Verpflichtungen", commitment }, { "Positionen von Verpflichtungen", position },
            };

            // Each plugin in BellaZo.Commitments.History is searched for its object, and the
            // captions are sorted ordinally to match the expected order.
            var found = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Where(p => p.GetType().Namespace == "BellaZo.Commitments.History")
                .OrderBy(p => p.Caption, StringComparer.Ordinal)
                .Select(p => p.Caption + ": " + string.Join(" ", p.Search(null, null, null, asked[p.Caption]).Select(m => m.Type))).ToArray());

            CollectionAssert.AreEqual(new[] { "Positionen von Verpflichtungen: Create Alter", "Verpflichtungen: Create", "Zweckbestimmungen: Create" }, found, string.Join("\n", found));
            // The window is closed so the next test does not start with it open.
            CommitmentSteps.CloseWindow();
        }
    }
}
