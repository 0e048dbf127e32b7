using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ClearOpenItems;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ClearOpenItemsTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 18);

        /// <summary>
        /// 350 through the context menu of the debtor's node in Kontenverwaltung's tree: the clearing window lists the debtor's invoice
        /// and payment; with both chosen, Book asks for the clearing circle's data and books it,
        /// and it books both open items, whose balances are zero.
        /// </summary>
        [TestMethod]
        public void ClearOpenItems_BooksTheClearingCircleOfTheChosenItems()
        {
            var chart = ProgramSteps.CreateChart("185");
            var debtor = BookInvoiceAndPayment(chart, "1", out var invoice, out var payment);

            var form = ReportSteps.ClearingWindow(debtor);
            Ui.Run(() => form.Select(invoice, payment), form);
            Ui.Post(Ui.Find<Button>(form, "_buttonBook").PerformClick);
            var data = Ui.WaitForForm<FormAccountingCircleData>();
            Ui.Run(() => ((Button)data.AcceptButton).PerformClick(), data);

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length > 2, "Ausziffern gebucht");
            StringAssert.Contains(ProgramSteps.ReadJournal(chart.Client).Last(), "Ausziffern");
            var clearing = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).OrderBy(c => c.Id).Last();
            Assert.IsTrue(clearing.Books(invoice) && clearing.Books(payment));
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balances = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Where(b => b.Account == invoice || b.Account == payment);
            Assert.IsTrue(balances.All(b => b.Amount == 0m));
            Ui.Run(() => form.Close(), form);
        }

        /// <summary>
        /// 350: the document type chosen in the dialog of the clearing circle is the one booked.
        /// </summary>
        [TestMethod]
        public void ClearOpenItems_BooksTheDocumentTypeChosenInTheDialog()
        {
            var chart = ProgramSteps.CreateChart("951");
            var documentType = ProgramSteps.Save(() =>
            {
                var type = new DocumentType();
                Ui.Facade.Save(type);
                Ui.Facade.Save(new DocumentTypeData(type, "AZ", "Ausziffern", "", ""));
                return type;
            });
            var debtor = BookInvoiceAndPayment(chart, "2", out var invoice, out var payment);

            var form = ReportSteps.ClearingWindow(debtor);
            Ui.Run(() => form.Select(invoice, payment), form);
            Ui.Post(Ui.Find<Button>(form, "_buttonBook").PerformClick);
            var data = Ui.WaitForForm<FormAccountingCircleData>();
            Ui.Run(() =>
            {
                data.DocumentType = documentType;
                ((Button)data.AcceptButton).PerformClick();
            }, data);

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length > 2, "Ausziffern gebucht");
            var clearing = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).OrderBy(c => c.Id).Last();
            Assert.AreEqual("AZ", clearing.DocumentType.Number);
            Ui.Run(() => form.Close(), form);
        }

        /// <summary>
        /// 350: once the list suggests the invoice and the payment, the view "nur nicht eindeutige"
        /// hides them; the item booked on two days, ticked there, is selected.
        /// </summary>
        [TestMethod]
        public void ClearOpenItems_TickAfterTheViewHidesTheSuggestion_SelectsTheItem()
        {
            var chart = ProgramSteps.CreateChart("952");
            var debtor = BookInvoiceAndPayment(chart, "3", out _, out _);
            var twice = OpenItemSteps.CreateOpenItem(debtor, "N-3", _date);
            OpenItemSteps.BookInvoice(chart, twice, _date, 50m, "Rechnung");
            OpenItemSteps.BookInvoice(chart, twice, _date.AddDays(1), 30m, "Nachberechnung");

            var form = ReportSteps.ClearingWindow(debtor);
            var accept = Ui.Find<ControlOpenItemList>(form, "_controlOpenItemList").ContextMenuStrip.Items["_toolStripMenuItemAccept"];
            var views = (ToolStripDropDownButton)Ui.Find<ToolStrip>(form, "_toolStripOpenItemViewSelection").Items[0];
            try
            {
                Ui.WaitUntil(() => Ui.Run(() => accept.Enabled, form), "der Vorschlag");
                Ui.Run(() => views.DropDownItems["_toolStripMenuItemOnlyNotClear"].PerformClick(), form);
                var grid = ReportSteps.OpenItemRow(form, "N-3");
                Ui.Run(() =>
                {
                    var cell = grid.GetCellRect(grid.Row, grid.Cols["columnCheck"].Index);
                    BookingSteps.Click(grid, new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));
                }, form);

                CollectionAssert.AreEqual(new[] { twice }, Ui.Run(() => form.GetSelected().Select(b => b.Account).ToArray(), form));
            }
            finally
            {
                // The view is kept for the next window: back to one that shows every listed item.
                Ui.Run(() =>
                {
                    views.DropDownItems["_toolStripMenuItemBalanceDifferentZeroOrNotClear"].PerformClick();
                    form.Close();
                }, form);
            }
        }

        /// <summary>
        /// A debtor of the chart with an invoice R-n and its payment Z-n, 100 each, booked on the day.
        /// </summary>
        private static MainAccount BookInvoiceAndPayment(Chart chart, string n, out IOpenItemAccount invoice, out IOpenItemAccount payment)
        {
            var debtor = OpenItemSteps.CreateDebtor(chart);
            invoice = OpenItemSteps.CreateOpenItem(debtor, "R-" + n, _date);
            payment = OpenItemSteps.CreateOpenItem(debtor, "Z-" + n, _date);
            OpenItemSteps.BookInvoice(chart, invoice, _date, 100m, "Rechnung");
            OpenItemSteps.BookPayment(chart, payment, _date, 100m, "Zahlung");
            return debtor;
        }
    }
}
