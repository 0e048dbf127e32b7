using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.BookLib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The booking form of 377 (Buchhaltung > Buchen) with the booking grid of 345, filled like a
    /// user: header, accounts and amounts cell by cell, then booked or saved as draft.
    /// </summary>
    [TestClass]
    public class BookingFormTest
    {
        /// <summary>
        /// A circle typed into the form (the account numbers straight into their cells: debit
        /// account and amount, the credit account on the line the grid adds for the difference) is
        /// booked and reads back from the journal.
        /// </summary>
        [TestMethod]
        public void TypedCircle_IsBookedAndReadsBackFromTheJournal()
        {
            var chart = ProgramSteps.CreateChart("130");
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "B130", "Miete April");
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_ACCOUNT, "1200");
                // An amount without a comma is typed in cents.
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_AMOUNT, "11900");
                BookingSteps.TypeKeys(form, 1, BookingSteps.CREDIT_ACCOUNT, "8400");

                Assert.AreEqual(BookingSteps.Cell(form, 0, BookingSteps.DEBIT_AMOUNT), BookingSteps.Cell(form, 1, BookingSteps.CREDIT_AMOUNT));
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));

                Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Any(), "Buchung im Journal");
                CollectionAssert.AreEqual(new[] { "1 B130 Miete April 119" }, ProgramSteps.ReadJournal(chart.Client));
            }
            finally
            {
                BookingSteps.Close(form);
            }
        }

        /// <summary>
        /// The line that the grid adds for the debtor's open item (named after the document) is
        /// edited after a mouse click on its account cell: the open item typed there (its first
        /// letter that of the form's button Zurücksetzen) is created and booked.
        /// </summary>
        [TestMethod]
        public void OpenItemLine_IsEditedAfterAMouseClick()
        {
            var chart = ProgramSteps.CreateChart("131");
            var debtor = OpenItemSteps.CreateDebtor(chart);
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "B131", "Rechnung");
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_ACCOUNT, "10000");
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_AMOUNT, "11900");
                using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Offenen Posten anlegen", DialogResult.Yes)))
                {
                    BookingSteps.TypeKeys(form, BookingSteps.Line(form, BookingSteps.DEBIT_ACCOUNT, "B131"), BookingSteps.DEBIT_ACCOUNT, "Z4711");
                    Assert.IsTrue(answerer.Done, "Frage nach dem Offenen Posten");
                }
                BookingSteps.TypeKeys(form, BookingSteps.Line(form, BookingSteps.CREDIT_AMOUNT, BookingSteps.Cell(form, 0, BookingSteps.DEBIT_AMOUNT)), BookingSteps.CREDIT_ACCOUNT, "8400");
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));

                Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Any(), "Buchung im Journal");
                Assert.AreEqual("Z4711", Ui.Facade.GetAvailable<IOpenItemAccount>().Single(i => i.MainAccount == debtor).Number);
            }
            finally
            {
                BookingSteps.Close(form);
            }
        }

        /// <summary>
        /// A row with accounts on one side only, after a full row, is translated into a root of
        /// its own, which the other side balances.
        /// </summary>
        [TestMethod]
        public void OneSidedRow_AfterAFullRow_GetsARootOfItsOwn()
        {
            var chart = ProgramSteps.CreateChart("149");
            var circle = chart.CreateCircle(BookingSteps.Date, 100m, "Miete");
            var row = new AccountingCircleRow(circle, 50m, chart.Unit, 50m);
            row.Add(AccountingSide.Debit, chart.Bank);
            circle.Add(row);

            var roots = Ui.Run(() => Translator.Translate(chart.Unit, circle.GetAccountingRows()));

            Assert.AreEqual(2, roots.Count);
        }

        /// <summary>
        /// A text typed on the balancing line, while no amount is entered yet, stays there when the
        /// debit account is typed anew.
        /// </summary>
        [TestMethod]
        public void BalancingLineText_StaysWhenTheAccountIsTypedAnew()
        {
            var chart = ProgramSteps.CreateChart("137");
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "B137", "Miete");
                BookingSteps.Type(form, 0, BookingSteps.DEBIT_ACCOUNT, "8400");
                BookingSteps.Type(form, 1, BookingSteps.TEXT, "Notiz");
                BookingSteps.Type(form, 0, BookingSteps.DEBIT_ACCOUNT, "1200");

                Assert.AreEqual("Notiz", BookingSteps.Cell(form, 1, BookingSteps.TEXT));
            }
            finally
            {
                BookingSteps.Close(form);
            }
        }

        /// <summary>
        /// A root recorded as removed while its branch still hangs on it is recorded with its
        /// branch.
        /// </summary>
        [TestMethod]
        public void RemovedRoot_IsRecordedWithItsBranch()
        {
            var chart = ProgramSteps.CreateChart("138");
            var roots = new List<Root>();
            new BookingStructureManipulator(chart.Client, chart.Unit, PercentHandling.Clear, false, new Rule[0], (s, p, c) => true, (a, n) => false,
                (l, q, a) => ChangeAmountOnQuantityDialogResult.DiscardInput, () => false, i => false, () => false).CreateEmptyRoot(roots, chart.Client, chart.Unit);
            var result = new BookingStructureManipulationResult();

            result.AddRemoved(roots.Single());

            Assert.AreEqual(roots.Single(), result.GetRootsToRemove().Single());
            Assert.AreEqual(1, result.GetBranchesToRemove().Count());
        }
    }
}
