using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TrackAccountingCircleTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 12);

        /// <summary>
        /// 431 on an open item's balance (its context function, as the balance lists offer it):
        /// the circle list shows the circles behind the balance, followed over a transfer to
        /// another open item up to that item's payment, and not the circle of an unrelated item.
        /// </summary>
        [TestMethod]
        public void TrackOpenItemBalance_ListsTheCirclesBehindIt()
        {
            var chart = ProgramSteps.CreateChart("160");
            var debtor = ProgramSteps.Save(() =>
            {
                var debtors = chart.Client.CreateMainAccountType(false);
                Ui.Facade.Save(debtors);
                Ui.Facade.Save(new AccountTypeData(debtors, "2", "Debitoren", ""));
                var openItems = chart.Client.CreateOpenItemAccountType(debtors);
                Ui.Facade.Save(openItems);
                Ui.Facade.Save(new AccountTypeData(openItems, "", "", ""));
                Ui.Facade.Save(new AccountTypeRule(debtors, openItems));
                var debtorClass = new AccountClass(debtors);
                Ui.Facade.Save(debtorClass);
                Ui.Facade.Save(new AccountClassData(debtorClass, "1", "Kunden", ""));
                var account = new MainAccount(debtorClass);
                account.Add(new AccountData(account, "10000", "Kunde A", "", new DateTime(2024, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                Ui.Facade.Save(account);
                Ui.Facade.Save(account.GetLast());
                return account;
            });
            Func<string, IOpenItemAccount> OpenItem = number => ProgramSteps.Save(() =>
                ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(debtor, number, "Posten " + number, "", _date));
            var item1 = OpenItem("R-1");
            var item2 = OpenItem("R-2");
            var item3 = OpenItem("R-3");
            // A circle of one row from the debit to the credit accounts (an open item beside its
            // main account), as Chart.CreateCircle.
            Func<string, decimal, IAccount[], IAccount[], AccountingCircle> Circle = (text, amount, debit, credit) =>
            {
                var user = Ui.Auth.Current;
                var circle = new AccountingCircle(chart.Unit, null, chart.DocumentType, user);
                circle.Add(new AccountingCircleData(_date, _date, "B1", text, string.Empty, user));
                var row = new AccountingCircleRow(circle, amount, chart.Unit, amount);
                Array.ForEach(debit, a => row.Add(AccountingSide.Debit, a));
                Array.ForEach(credit, a => row.Add(AccountingSide.Credit, a));
                circle.Add(row);
                return circle;
            };
            var facade = ProgramSteps.TransactionData;
            facade.Book(Circle("Rechnung 1", 119m, new IAccount[] { debtor, item1 }, new IAccount[] { chart.Revenue }));
            facade.Book(Circle("Umbuchung", 100m, new IAccount[] { debtor, item2 }, new IAccount[] { debtor, item1 }));
            facade.Book(Circle("Zahlung", 100m, new IAccount[] { chart.Bank }, new IAccount[] { debtor, item2 }));
            facade.Book(Circle("Rechnung 3", 30m, new IAccount[] { debtor, item3 }, new IAccount[] { chart.Revenue }));
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balance = facade.GetSimpleBalances(query).GetBalances(query).Single(b => b.Account == item1);

            Ui.Run(() =>
            {
                var context = new Context { ToolStrip = new ContextMenuStrip() };
                context.Add(balance);
                context.GetContextFunctions().Single(f => f.Caption == "Buchungskreise des Saldos verfolgen").Execute();
            });
            var form = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text.StartsWith("Verfolgte Buchungskreise"), () => ProgramWithDatabase.Failure);
            try
            {
                CollectionAssert.AreEqual(new[]
                {
                    "Rechnung 1 10000 119/", "Rechnung 1 R-1 119/", "Rechnung 1 8400 /119",
                    "Umbuchung 10000 100/", "Umbuchung R-2 100/", "Umbuchung 10000 /100", "Umbuchung R-1 /100",
                    "Zahlung 1200 100/", "Zahlung 10000 /100", "Zahlung R-2 /100",
                }, ReportAccountingCirclesTest.ReadRows(form));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }
    }
}
