using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class SplitOpenItemTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 10);

        /// <summary>
        /// 430 through the context menu of the open item's row in the clearing window (Offene Posten ausziffern): of two invoices on one open item the first
        /// keeps it; the second is reversed and booked again on a new open item of the debtor,
        /// named after its text.
        /// </summary>
        [TestMethod]
        public void SplitOpenItem_BooksTheSecondInvoiceOnANewOpenItem()
        {
            var chart = ProgramSteps.CreateChart("180");
            var item = OpenItemSteps.CreateOpenItem(OpenItemSteps.CreateDebtor(chart), "R-1", _date);
            OpenItemSteps.BookInvoice(chart, item, _date, 100m, "Rechnung 1");
            OpenItemSteps.BookInvoice(chart, item, _date, 50m, "Rechnung 2");

            var form = OpenItemSteps.ClearingWindow(item.MainAccount as MainAccount);
            ContextMenu.Click(OpenItemSteps.OpenItemRow(form, "R-1"), "Offenen Posten aufteilen...");
            ContextMenu.Answer("Offenen Posten aufteilen", DialogResult.Yes);

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 4, "Aufteilung gebucht");
            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 1 100", "2 B1 Rechnung 2 50", "3 B1 Rechnung 2 -50", "4 B1 Rechnung 2 50" }, ProgramSteps.ReadJournal(chart.Client));
            var split = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).OrderBy(c => c.Id).Last();
            var created = split.GetOpenItems(AccountingSide.Debit).Single();
            Assert.AreNotSame(item, created);
            Assert.AreEqual("R-1 Rechnung 2", created.Number + " " + created.Name);
            Ui.Run(form.Close, form);
        }
    }
}
