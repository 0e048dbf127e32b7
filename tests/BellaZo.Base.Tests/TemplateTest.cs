using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TemplateTest
    {
        /// <summary>
        /// 397: a booking template with its row and row accounts, saved by the kernel's template
        /// model inside the transaction repeater, is stored with its accounts and sides and reads
        /// through the facade with its amount and texts.
        /// </summary>
        [TestMethod]
        public void SaveTemplate_IsStoredAndReadsWithRowAndAccounts()
        {
            var chart = ProgramSteps.CreateChart("130");
            var template = new TemplateAccountingCircle(chart.Unit, chart.Client);
            var row = new TemplateAccountingRow(template, 250m, chart.Unit, 250m);
            row.Add(AccountingSide.Debit, chart.Bank).Text = "Miete";
            row.Add(AccountingSide.Credit, chart.Revenue);
            template.Add(row);

            ProgramSteps.Save(() => ProgramSteps.Get<IPluginModelTemplateAccountingCircle>().Save(template));

            var read = Ui.Run(() =>
            {
                var readRow = Ui.Facade.GetAvailable<TemplateAccountingCircle>().Single(t => t.MandatoryClient.Number == "130").Rows.Single();
                return readRow.Amount.ToString("0") + " " + readRow.DebitAccount.Number + " " + readRow.CreditAccount.Number + " " + readRow.MainRowAccountDebit.Text;
            });
            Assert.AreEqual("250 1200 8400 Miete", read);
            var stored = ProgramWithDatabase.Database.Query("SELECT `template_accounting_row`, `side`, `account`, `text` FROM `template_accounting_row_account`")
                .Where(r => Convert.ToInt32(r[0]) == row.Id).Select(r => r[1] + " " + r[2] + " " + r[3]).OrderBy(r => r).ToArray();
            CollectionAssert.AreEqual(new[] { "credit " + chart.Revenue.Id + " ", "debit " + chart.Bank.Id + " Miete" }, stored);
        }
    }
}
