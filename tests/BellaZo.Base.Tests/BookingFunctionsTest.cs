using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.EnterAccountingCircle;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The context functions that open the booking form or act on drafts (343, 344, 347, 365,
    /// 401) and the book pipe of 393, clicked in the context menu of a circle's row in the journal
    /// or in the drafts' list (Vorerfassungen) like a user.
    /// </summary>
    [TestClass]
    public class BookingFunctionsTest
    {
        /// <summary>
        /// 377 with 344: a draft saved from the booking form is booked through "Entwurf buchen" in
        /// the context menu of its row in Berichte > Vorerfassungen, and the draft is gone.
        /// </summary>
        [TestMethod]
        public void DraftSavedFromTheForm_IsBookedThroughBookDraft()
        {
            var chart = ProgramSteps.CreateChart("131");
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "E131", "Miete Mai");
                Ui.Run(() => Ui.Find<CheckBox>(form, "_checkBoxDraft").Checked = true, form);
                BookingSteps.Enter(form, "1200", "8400", "5000");
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Entwurf speichern", DialogResult.Yes));
                Ui.WaitUntil(() => ProgramSteps.ReadDrafts(chart, BookingSteps.Date).Any(), "Entwurf gespeichert");
            }
            finally
            {
                BookingSteps.Close(form);
            }
            Assert.IsFalse(ProgramSteps.ReadJournal(chart.Client).Any());

            var drafts = ReportSteps.Drafts(chart.Client, BookingSteps.Date);
            BookingSteps.ClickContextFunction(ContextMenu.Select(drafts, "Miete Mai"), "Entwurf buchen",
                DialogAnswerer.MessageBox("Entwurf buchen", DialogResult.Yes), DialogAnswerer.MessageBox("Entwurf buchen", DialogResult.OK));
            ReportSteps.Close(drafts);

            CollectionAssert.AreEqual(new[] { "1 E131 Miete Mai 50" }, ProgramSteps.ReadJournal(chart.Client));
            Assert.IsFalse(ProgramSteps.ReadDrafts(chart, BookingSteps.Date).Any());
        }

        /// <summary>
        /// 393: a booking in the form that resolves a draft (same accounts and amount) runs the
        /// book pipe, which deletes the draft once the user agrees.
        /// </summary>
        [TestMethod]
        public void BookingThatResolvesADraft_DeletesTheDraftThroughTheManageDraftPipe()
        {
            var chart = ProgramSteps.CreateChart("132");
            ProgramSteps.TransactionData.Draft(chart.CreateCircle(BookingSteps.Date, 119m, "Miete April"));
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "B132", "Miete April");
                BookingSteps.Enter(form, "1200", "8400", "11900");
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes), DialogAnswerer.MessageBox("Entwurf auflösen", DialogResult.Yes));
                Ui.WaitUntil(() => !ProgramSteps.ReadDrafts(chart, BookingSteps.Date).Any(), "Entwurf gelöscht");
            }
            finally
            {
                BookingSteps.Close(form);
            }
            CollectionAssert.AreEqual(new[] { "1 B132 Miete April 119" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 365: "Entwurf löschen" in the context menu of the draft's row in Berichte >
        /// Vorerfassungen deletes it after the question; the offered recall is declined.
        /// </summary>
        [TestMethod]
        public void DeleteDraft_DeletesTheDraft()
        {
            var chart = ProgramSteps.CreateChart("133");
            ProgramSteps.TransactionData.Draft(chart.CreateCircle(BookingSteps.Date, 80m, "Entwurf"));

            var drafts = ReportSteps.Drafts(chart.Client, BookingSteps.Date);
            BookingSteps.ClickContextFunction(ContextMenu.Select(drafts, "Entwurf"), "Entwurf löschen",
                DialogAnswerer.MessageBox("Entwurf löschen", DialogResult.Yes), DialogAnswerer.MessageBox("Entwurf zurückholen", DialogResult.No));
            ReportSteps.Close(drafts);

            Assert.IsFalse(ProgramSteps.ReadDrafts(chart, BookingSteps.Date).Any());
        }

        /// <summary>
        /// 401: "Zurückholen" in the context menu of a circle's row in Berichte > Journal takes it
        /// into the booking form; booked again, the form's duplicate check asks first, and the
        /// second booking follows in the journal.
        /// </summary>
        [TestMethod]
        public void RecalledCircle_IsBookedAgainAfterTheDuplicateQuestion()
        {
            var chart = ProgramSteps.CreateChart("134");
            BookingSteps.BookCircle(chart, 70m, "Miete Juni");

            var journal = ReportSteps.Journal(chart.Client, 1);
            var form = BookingSteps.OpenThrough(ContextMenu.Select(journal, "Miete Juni"), "Zurückholen");
            ReportSteps.Close(journal);
            try
            {
                Assert.AreEqual("1200", BookingSteps.Cell(form, 0, BookingSteps.DEBIT_ACCOUNT));
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes), DialogAnswerer.MessageBox("Doppelte Buchung", DialogResult.Yes));
                Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 2, "zweite Buchung");
            }
            finally
            {
                BookingSteps.Close(form);
            }
            CollectionAssert.AreEqual(new[] { "1 B1 Miete Juni 70", "2 B1 Miete Juni 70" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 347: "Umbuchen" on the bank's row in the journal opens the booking form with the amount
        /// on the other side of the bank; the user enters the account it goes to and books.
        /// </summary>
        [TestMethod]
        public void Transfer_BooksTheRowAccountsAmountToTheEnteredAccount()
        {
            var chart = ProgramSteps.CreateChart("135");
            var circle = BookingSteps.BookCircle(chart, 60m, "Einlage");
            var journal = ReportSteps.Journal(chart.Client, 1);
            var form = BookingSteps.OpenThrough(ContextMenu.Select(journal, "1200"), "Umbuchen");
            ReportSteps.Close(journal);
            try
            {
                Assert.AreEqual("1200", BookingSteps.Cell(form, 0, BookingSteps.CREDIT_ACCOUNT));
                BookingSteps.Type(form, 1, BookingSteps.DEBIT_ACCOUNT, "8400");
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));
                Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 2, "Umbuchung");
            }
            finally
            {
                BookingSteps.Close(form);
            }
            var transfer = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).Single(c => c.Id != circle.Id);
            Assert.IsTrue(transfer.GetAccountingRows().Single().Books(chart.Bank, AccountingSide.Credit));
            Assert.IsTrue(transfer.GetAccountingRows().Single().Books(chart.Revenue, AccountingSide.Debit));
        }

        /// <summary>
        /// 343 with 377: "Buchung ergänzen" on the circle's row in the journal opens it in the form
        /// in completion mode; the cost centre entered on the bank's line is booked as completion
        /// of the circle.
        /// </summary>
        [TestMethod]
        public void Completion_AddsTheEnteredCostCentreToTheBookedCircle()
        {
            var chart = ProgramSteps.CreateChart("136");
            var costCentre = ProgramSteps.Save(() =>
            {
                var type = chart.Client.CreateInternalAccountType(chart.Type, false);
                Ui.Facade.Save(type);
                Ui.Facade.Save(new InternalAccountTypeData(type, "2", "Kostenstellen", "", null));
                var accountClass = new AccountClass(type);
                Ui.Facade.Save(accountClass);
                Ui.Facade.Save(new AccountClassData(accountClass, "1", "Verwaltung", ""));
                InternalAccount account = null;
                foreach (var number in new[] { "K100", "K200" })
                {
                    account = new InternalAccount(accountClass);
                    Ui.Facade.Save(account);
                    Ui.Facade.Save(new AccountData(account, number, "Stelle " + number, "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
                }
                return account;
            });
            var circle = BookingSteps.BookCircle(chart, 40m, "Porto");

            var journal = ReportSteps.Journal(chart.Client, 1);
            var form = BookingSteps.OpenThrough(ContextMenu.Select(journal, "Porto"), "Buchung ergänzen");
            ReportSteps.Close(journal);
            try
            {
                BookingSteps.Type(form, BookingSteps.Line(form, BookingSteps.DEBIT_TYPE, "2"), BookingSteps.DEBIT_ACCOUNT, "K200");
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Ergänzung buchen", DialogResult.Yes));
                Ui.WaitUntil(() => ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single().GetAccountingRows().Single().Books(costCentre), "Ergänzung gebucht");
            }
            finally
            {
                BookingSteps.Close(form);
            }
            var row = ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single().GetAccountingRows().Single();
            Assert.IsTrue(row.Books(costCentre, AccountingSide.Debit));
            Assert.IsFalse(row.Books(costCentre, AccountingSide.Credit));
        }
    }
}
