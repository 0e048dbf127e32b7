using System;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Open items of a chart's client and circles booked on them through the kernel's facade, all
    /// on one day. The chain: invoice 1 on R-1 of the debtor 10000 (119), a transfer of 100 from
    /// the payment of R-2 by the bank, and invoice 3 on R-3 (30) apart from them.
    /// </summary>
    internal sealed class OpenItemChain
    {
        private readonly DateTime _date;

        public OpenItemChain(string clientNumber, DateTime date)
        {
            _date = date;
            Chart = ProgramSteps.CreateChart(clientNumber);
            Debtor = CreateMainAccount("2", "Debitoren", "10000", "Kunde A");
        }

        public Chart Chart { get; }

        public MainAccount Debtor { get; }

        public IOpenItemAccount Item1 { get; private set; }

        public AccountingCircle Payment { get; private set; }

        public static OpenItemChain WithTransferAndPayment(string clientNumber, DateTime date)
        {
            var chain = new OpenItemChain(clientNumber, date);
            chain.Item1 = chain.CreateOpenItem(chain.Debtor, "R-1");
            var item2 = chain.CreateOpenItem(chain.Debtor, "R-2");
            var item3 = chain.CreateOpenItem(chain.Debtor, "R-3");
            chain.Book("Rechnung 1", 119m, new IAccount[] { chain.Debtor, chain.Item1 }, new IAccount[] { chain.Chart.Revenue });
            chain.Book("Umbuchung", 100m, new IAccount[] { chain.Debtor, item2 }, new IAccount[] { chain.Debtor, chain.Item1 });
            chain.Payment = chain.Book("Zahlung", 100m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Debtor, item2 });
            chain.Book("Rechnung 3", 30m, new IAccount[] { chain.Debtor, item3 }, new IAccount[] { chain.Chart.Revenue });
            return chain;
        }

        /// <summary>
        /// Books a circle of one row from the debit to the credit accounts (an open item beside its
        /// main account), as Chart.CreateCircle.
        /// </summary>
        public AccountingCircle Book(string text, decimal amount, IAccount[] debit, IAccount[] credit)
        {
            var user = Ui.Auth.Current;
            var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
            circle.Add(new AccountingCircleData(_date, _date, "B1", text, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Chart.Unit, amount);
            Array.ForEach(debit, a => row.Add(AccountingSide.Debit, a));
            Array.ForEach(credit, a => row.Add(AccountingSide.Credit, a));
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);
            return circle;
        }

        /// <summary>
        /// A main account of a new main account type whose accounts keep open items (its open-item
        /// type by an account type rule).
        /// </summary>
        public MainAccount CreateMainAccount(string typeNumber, string typeName, string number, string name) => ProgramSteps.Save(() =>
        {
            var type = Chart.Client.CreateMainAccountType(false);
            Ui.Facade.Save(type);
            Ui.Facade.Save(new AccountTypeData(type, typeNumber, typeName, ""));
            var openItems = Chart.Client.CreateOpenItemAccountType(type);
            Ui.Facade.Save(openItems);
            Ui.Facade.Save(new AccountTypeData(openItems, "", "", ""));
            Ui.Facade.Save(new AccountTypeRule(type, openItems));
            var accountClass = new AccountClass(type);
            Ui.Facade.Save(accountClass);
            Ui.Facade.Save(new AccountClassData(accountClass, "1", typeName, ""));
            var account = new MainAccount(accountClass);
            account.Add(new AccountData(account, number, name, "", new DateTime(2024, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
            Ui.Facade.Save(account);
            Ui.Facade.Save(account.GetLast());
            return account;
        });

        public IOpenItemAccount CreateOpenItem(MainAccount account, string number) => ProgramSteps.Save(() =>
            ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(account, number, "Posten " + number, "", _date));
    }
}
