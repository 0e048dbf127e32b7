using System;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Circles booked through the kernel's facade on the open items of the debtor
    /// 10000 (its type keeping open items by an account type rule): invoice 1 on R-1 (119), a
    /// transfer of 100 from, the payment of R-2 by the bank, and invoice 3 on R-3 (30)
    /// apart from them.
    /// </summary>
    internal sealed class OpenItemChain
    {
        private readonly DateTime _date;

        public OpenItemChain(string clientNumber, DateTime date)
        {
            _date = date;
            Chart = ProgramSteps.CreateChart(clientNumber);
            Debtor = ProgramSteps.Save(() =>
            {
                var debtors = Chart.Client.CreateMainAccountType(false);
                Ui.Facade.Save(debtors);
                Ui.Facade.Save(new AccountTypeData(debtors, "2", "Debitoren", ""));
                var openItems = Chart.Client.CreateOpenItemAccountType(debtors);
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
            Item1 = CreateOpenItem("R-1");
            var item2 = CreateOpenItem("R-2");
            var item3 = CreateOpenItem("R-3");
            var facade = ProgramSteps.TransactionData;
            facade.Book(Circle("Rechnung 1", 119m, new IAccount[] { Debtor, Item1 }, new IAccount[] { Chart.Revenue }));
            facade.Book(Circle("Umbuchung", 100m, new IAccount[] { Debtor, item2 }, new IAccount[] { Debtor, Item1 }));
            Payment = Circle("Zahlung", 100m, new IAccount[] { Chart.Bank }, new IAccount[] { Debtor, item2 });
            facade.Book(Payment);
            facade.Book(Circle("Rechnung 3", 30m, new IAccount[] { Debtor, item3 }, new IAccount[] { Chart.Revenue }));
        }

        public Chart Chart { get; }

        public MainAccount Debtor { get; }

        public IOpenItemAccount Item1 { get; }

        public AccountingCircle Payment { get; }

        /// <summary>
        /// A circle of one row from the debit to the credit accounts (an open item beside its main
        /// account), as Chart.CreateCircle.
        /// </summary>
        private AccountingCircle Circle(string text, decimal amount, IAccount[] debit, IAccount[] credit)
        {
            var user = Ui.Auth.Current;
            var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
            circle.Add(new AccountingCircleData(_date, _date, "B1", text, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Chart.Unit, amount);
            Array.ForEach(debit, a => row.Add(AccountingSide.Debit, a));
            Array.ForEach(credit, a => row.Add(AccountingSide.Credit, a));
            circle.Add(row);
            return circle;
        }

        private IOpenItemAccount CreateOpenItem(string number) => ProgramSteps.Save(() =>
            ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(Debtor, number, "Posten " + number, "", _date));
    }
}
