using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TemplateTest
    {
        /// <summary>
        /// 397: a booking template with its row and row accounts saved by the template model reads
        /// back with its amounts and sides after the database opens again.
        /// </summary>
        [TestMethod]
        public void SaveTemplate_ReadsBackWithRowAndAccounts()
        {
            using (var database = new TestDatabase())
            {
                var plugins = BaseData.Join(database);
                var facade = plugins.Get<IPluginModelFacade>();
                var chart = new Chart(facade);
                var template = new TemplateAccountingCircle(chart.Unit, chart.Client);
                var row = new TemplateAccountingRow(template, 250m, chart.Unit, 250m);
                row.Add(AccountingSide.Debit, chart.Bank).Text = "Miete";
                row.Add(AccountingSide.Credit, chart.Revenue);
                template.Add(row);

                plugins.Get<IPluginModelTemplateAccountingCircle>().Save(template);
                BaseData.Open(plugins, database);
                facade.Load<TemplateAccountingCircle>();

                var read = facade.GetAvailable<TemplateAccountingCircle>().Single();
                Assert.AreEqual("100", read.MandatoryClient.Number);
                var readRow = read.Rows.Single();
                Assert.AreEqual(250m, readRow.Amount);
                Assert.AreEqual("1200", readRow.DebitAccount.Number);
                Assert.AreEqual("8400", readRow.CreditAccount.Number);
                Assert.AreEqual("Miete", readRow.MainRowAccountDebit.Text);
            }
        }
    }
}
