using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class DraftTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// 380 with 432/433: drafts of a document type with a pattern get the next numbers, read
        /// back through the kernel's facade (circles and simple balances), and a draft deleted
        /// through the kernel's draft sink is gone.
        /// </summary>
        [TestMethod]
        public void Draft_IsNumberedByItsDocumentTypeReadsBackAndIsDeleted()
        {
            var chart = ProgramSteps.CreateChart("120", "E{NNNN}");
            var facade = ProgramSteps.TransactionData;

            facade.Draft(chart.CreateCircle(_date, 119m, "Rechnung 1"));
            facade.Draft(chart.CreateCircle(_date, 50m, "Rechnung 2"));

            var drafts = ProgramSteps.ReadDrafts(chart, _date);
            CollectionAssert.AreEqual(new[] { "E0001 Rechnung 1", "E0002 Rechnung 2" }, drafts.Select(c => c.DocumentNumber + " " + c.Text).ToArray());
            Assert.IsTrue(drafts.All(c => c.IsDraft()));
            var balances = facade.GetSimpleBalances(new QueryByDateParameter(chart.Client, null, TransactionDataEnum.Dynamic, _date, _date));
            Assert.AreEqual(169m, balances.Single(b => b.Account.Number == "1200").Amount);
            ProgramSteps.Get<IPluginTransactionDataSinkDynamicData>().Delete(drafts[0]);
            Assert.AreEqual("E0002", ProgramSteps.ReadDrafts(chart, _date).Single().DocumentNumber);
        }

        /// <summary>
        /// 432: drafts and booked circles of one document type are numbered apart, each from its
        /// own count: the first draft and the first booking both get the number 0001.
        /// </summary>
        [TestMethod]
        public void DraftAndBook_OfOneDocumentType_AreNumberedApart()
        {
            var chart = ProgramSteps.CreateChart("121", "R{NNNN}");

            ProgramSteps.TransactionData.Draft(chart.CreateCircle(_date, 10m, "Entwurf"));
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 20m, "Buchung 1"));
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 30m, "Buchung 2"));

            Assert.AreEqual("R0001 Entwurf", ProgramSteps.ReadDrafts(chart, _date).Select(c => c.DocumentNumber + " " + c.Text).Single());
            CollectionAssert.AreEqual(new[] { "1 R0001 Buchung 1 20", "2 R0002 Buchung 2 30" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 365 through its shortcut: the Delete key on the draft's row selected in Berichte >
        /// Vorerfassungen (its menu not opened) deletes the draft after the question.
        /// </summary>
        [TestMethod]
        public void DeleteKey_OnTheDraftsRow_DeletesTheDraft()
        {
            var chart = ProgramSteps.CreateChart("123");
            ProgramSteps.TransactionData.Draft(chart.CreateCircle(_date, 80m, "Entwurf"));

            var drafts = ReportSteps.Drafts(chart.Client, _date);
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Entwurf löschen", DialogResult.Yes), DialogAnswerer.MessageBox("Entwurf zurückholen", DialogResult.No)))
            {
                ContextMenu.Press(ContextMenu.Select(drafts, "Entwurf"), Keys.Delete);
                Ui.WaitUntil(() => answerer.Done, "Fragen beantwortet");
            }
            ReportSteps.Close(drafts);

            Assert.IsFalse(ProgramSteps.ReadDrafts(chart, _date).Any());
        }

        /// <summary>
        /// 433: the draft sink deletes drafts only: a booked circle handed to it is refused and
        /// stays in the journal.
        /// </summary>
        [TestMethod]
        public void Delete_ABookedCircleThroughTheDraftSink_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("122");
            var booked = chart.CreateCircle(_date, 20m, "Buchung");
            ProgramSteps.TransactionData.Book(booked);

            Assert.ThrowsException<InvalidOperationException>(() => ProgramSteps.Get<IPluginTransactionDataSinkDynamicData>().Delete(booked));

            CollectionAssert.AreEqual(new[] { "1 B1 Buchung 20" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 432 with 386: a document type whose pattern holds two account placeholders numbers a
        /// booked circle with the account of each, the text between them kept.
        /// </summary>
        [TestMethod]
        public void Book_WithTwoAccountPlaceholders_NumbersEachWithItsAccount()
        {
            var chart = ProgramSteps.CreateChart("9201", "B{1.####}-{1.####}");
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 20m, "Buchung"));

            CollectionAssert.AreEqual(new[] { "1 B1200-1200 Buchung 20" }, ProgramSteps.ReadJournal(chart.Client));
        }
    }
}
