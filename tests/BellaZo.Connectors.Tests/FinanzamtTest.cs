/*
 * Tests the tax office reports opened from the Finanzamt menu against a VatChart that has an
 * invoice booked into it. Each test opens its form, sets the client and the reporting range,
 * assigns accounts through the form's account dialogs and waits until those assignments are
 * stored. Only then does it run the report and check the amounts on the form and in the exported
 * file. The finally block closes the form even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BellaZo.Base.Tests;
using BellaZo.Finanzamt.Lib;
using BellaZo.Finanzamt.UStVA2011;
using BellaZo.Finanzamt.ZM;
using BellaZo.Tests.Shared;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Connectors.Tests
{
    /// <summary>
    /// The reports to the tax office (118-120, 133) from the Finanzamt menu, on an invoice of 1000
    /// with 190 VAT booked before.
    /// </summary>
    [TestClass]
    public class FinanzamtTest
    {
        /// <summary>
        /// 119: the revenue account assigned to Kennziffer 41 and the percent account assigned to
        /// Kennziffer 81, each chosen in the return's account dialog, give the base and the tax of
        /// the booked invoice, and the Excel export holds them in the line.
        /// </summary>
        [TestMethod]
        public void UStVA2011_GivesTheBaseAndTaxOfTheAssignedAccount()
        {
            // The booking of a base of 1000 at 19 % gives the 190 of tax that the test expects.
            var vat = new VatChart("1811");
            vat.BookInvoice(new DateTime(2011, 2, 14), 1000m);
            var form = VatChart.Open<FormUStVA2011>("Umsatzsteuer-Voranmeldung 2011");
            try
            {
                Ui.Run(() =>
                {
                    // The range from the first of January to the end of March covers the invoice
                    // booked in February.
                    form.MandatoryClient = vat.Chart.Client;
                    form.Begin = new DateTime(2011, 1, 1);
                    form.End = new DateTime(2011, 3, 31);
                }, form);
                // The Kennziffer links are found by their text anywhere among the nested controls
                // of the form.
                var link = Ui.Run(() => All(form).OfType<LinkLabel>().Single(l => l.Text == "81"));
                // Clicking the link opens the account dialog, and SelectAccounts answers it with
                // the given account.
                VatChart.SelectAccounts(() => VatChart.Click(link), vat.Percent);
                // The wait needs exactly one stored link for this Kennziffer and account, so a
                // duplicate assignment would keep it waiting.
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.Select<UStVALink>(l => l.Kennziffer == 81 && l.Account == vat.Percent).Count == 1), "Kennziffer 81 zugeordnet");
                var link41 = Ui.Run(() => All(form).OfType<LinkLabel>().Single(l => l.Text == "41"));
                VatChart.SelectAccounts(() => VatChart.Click(link41), vat.Chart.Revenue);
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.Select<UStVALink>(l => l.Kennziffer == 41 && l.Account == vat.Chart.Revenue).Count == 1), "Kennziffer 41 zugeordnet");

                Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").PerformClick(), form);

                var unit = vat.Chart.Unit;
                // Formats an amount with the "N" pattern in the unit's number format and appends
                // the unit's abbreviation, the same text the form shows.
                string Shown(decimal amount) => amount.ToString("N", unit.NumberFormatInfo) + " " + unit.Abbreviation;
                Assert.AreEqual(Shown(-1000m), Ui.Run(() => form.GetAmount(81)));
                Assert.AreEqual(Shown(-1000m), Ui.Run(() => form.GetAmount(41)));
                // The tax is searched in every label, because it is not read through GetAmount. 19
                // % of -1000 is -190.
                Assert.IsTrue(Ui.Run(() => All(form).OfType<Label>().Any(l => l.Text == Shown(-190m))), "Die Steuer von -190 fehlt.");
                // A GUID-based name keeps each run's export file apart from the others.
                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
                Ui.Run(() => form.GetExcelExporter().WriteToExcel(file), form);
                using (var package = new ExcelPackage(new FileInfo(file)))
                {
                    var sheet = package.Workbook.Worksheets.First();
                    // Reads every row up to the sheet's last used row and joins its first five
                    // cells with "|". An empty cell leaves nothing between two pipes, as in the
                    // fourth column of the expected line.
                    var rows = Enumerable.Range(1, sheet.Dimension.End.Row)
                        .Select(r => string.Join("|", Enumerable.Range(1, 5).Select(c => sheet.Cells[r, c].Value))).ToArray();
                    // On failure the message lists every row, one per line.
                    CollectionAssert.Contains(rows, "zum Steuersatz von 19 %|81|-1000||-190", string.Join("\n", rows));
                }
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 120: the percent account chosen for deliveries of goods lists the customer with the
        /// tax id of its contact and the base of 1000 of the invoice booked in the booking form,
        /// and the XML of the template holds the row, the quarter and the client's contact.
        /// </summary>
        [TestMethod]
        public void ZM_ListsTheCustomersBase_AndExportsTheXml()
        {
            var vat = new VatChart("1812");
            // The customer's contact carries the tax id whose country prefix the report lists, and
            // the client's contact fills the sender fields of the XML.
            ContactSteps.CreateFor(vat.Customer, ContactSteps.NewContact("Client SARL", "FR12345678901"));
            ContactSteps.CreateFor(vat.Chart.Client, ContactSteps.NewContact("Muster GmbH", "DE123456789"));
            // This invoice is booked through the booking form, unlike the direct booking in the
            // first test.
            vat.BookInvoiceInTheForm(1000m);
            var form = VatChart.Open<FormZM>("RP $(ProductVersion) Zusammenfassende Meldung");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = vat.Chart.Client;
                    // The range covers the second quarter, which the XML reports as quart 2.
                    form.Begin = new DateTime(2024, 4, 1);
                    form.End = new DateTime(2024, 6, 30);
                }, form);
                VatChart.SelectAccounts(() => Ui.Find<Button>(form, "_buttonWarenlieferungen").PerformClick(), vat.Percent);
                // The assignment is stored asynchronously, so the test waits for a ZMLink of the
                // Warenlieferung kind on the percent account.
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<ZMLink>().Any(l => l.PercentAccount == vat.Percent && l.Art == ZMArt.Warenlieferung)), "Warenlieferungen zugeordnet");

                Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").PerformClick(), form);

                // Single() requires the report to hold exactly one subtotal, one customer.
                var subtotal = Ui.Run(() => form.GetSubtotals().Single());
                Assert.AreEqual("10000 FR FR12345678901 1000 0", subtotal.AccountNumber + " " + subtotal.LaenderKennzeichen + " " + subtotal.UStIdNr + " "
                    + subtotal.Bemessungsgrundlage.ToString("0") + " " + subtotal.Art);
                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                // OnDemandExport is non-public, so it is invoked by reflection with the target
                // file name, and no file dialog opens.
                Ui.Run(() => typeof(FormZM).GetMethod("OnDemandExport", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { new FormZM.FileNameEventArgs { FileName = file } }), form);
                var xml = new XmlDocument();
                xml.Load(file);
                var ns = new XmlNamespaceManager(xml.NameTable);
                // Binds the prefix x to the export's data namespace, without which the XPath
                // queries would match no element.
                ns.AddNamespace("x", "http://www.lucom.com/ffw/xml-data-1.0.xsd");
                // Returns the inner text of the first descendant element with the given id. A
                // missing element makes SelectSingleNode return null, so the call throws.
                string Element(XmlNode node, string id) => node.SelectSingleNode(".//x:element[@id='" + id + "']", ns).InnerText;
                var row = xml.SelectSingleNode("//x:dataset/x:datarow", ns);
                Assert.AreEqual("FR FR12345678901 1000", Element(row, "knre1") + " " + Element(row, "knre2") + " " + Element(row, "betrag"));
                // These header fields are searched in the whole document, not in the data row.
                Assert.AreEqual("2024 2 Muster GmbH DE123456789 Berlin", Element(xml, "jahr") + " " + Element(xml, "quart") + " "
                    + Element(xml, "Uname") + " " + Element(xml, "knri2") + " " + Element(xml, "UOrt"));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// Collects every nested control depth first, each parent before its children, into an
        /// array.
        /// </summary>
        private static Control[] All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
    }
}
