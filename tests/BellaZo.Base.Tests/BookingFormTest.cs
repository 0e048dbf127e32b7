using System.Linq;
using System.Windows.Forms;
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
        /// A circle entered in the form (debit account and amount, the credit account on the line
        /// the grid adds for the difference) is booked and reads back from the journal.
        /// </summary>
        [TestMethod]
        public void EnteredCircle_IsBookedAndReadsBackFromTheJournal()
        {
            var chart = ProgramSteps.CreateChart("130");
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, chart, "B130", "Miete April");
                // An amount without a comma is typed in cents.
                BookingSteps.Enter(form, "1200", "8400", "11900");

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
    }
}
