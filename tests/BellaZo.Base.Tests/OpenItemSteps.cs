using System;
using System.Windows.Forms;
using BellaZo.Base.ClearOpenItems;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Open items of a chart's client: a debtor account that keeps them and invoices booked on
    /// them, saved and booked as the program does.
    /// </summary>
    internal static class OpenItemSteps
    {
        /// <summary>
        /// The debtor 10000 "Kunde A" under the main account type 2 "Debitoren", whose open-item
        /// type (joined by an account type rule) holds its open items.
        /// </summary>
        public static MainAccount CreateDebtor(Chart chart) => ProgramSteps.Save(() =>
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

        /// <summary>
        /// The window of "Offene Posten ausziffern" in the context menu of the debtor's node in
        /// Kontenverwaltung's tree, once it lists the debtor's open items.
        /// </summary>
        public static FormClearOpenItems ClearingWindow(MainAccount debtor)
        {
            ContextMenu.Click(ManagementSteps.Tree(debtor), "Offene Posten ausziffern");
            var form = Ui.WaitForForm<FormClearOpenItems>();
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExport").Enabled, form), "Offene Posten gelistet");
            return form;
        }

        /// <summary>
        /// The list of open items in the clearing window with the row of the open item's number
        /// selected (as a right-click on it does).
        /// </summary>
        public static C1FlexGrid OpenItemRow(FormClearOpenItems form, string number) =>
            ContextMenu.Select(Ui.Find<C1FlexGrid>(Ui.Find<ControlOpenItemList>(form, "_controlOpenItemList"), "_grid"), number);

        public static IOpenItemAccount CreateOpenItem(MainAccount debtor, string number, DateTime date) =>
            ProgramSteps.Save(() => ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(debtor, number, "Rechnung " + number, "", date));

        /// <summary>
        /// Books the amount on the debtor's open item (debit) against the revenues (credit).
        /// </summary>
        public static AccountingCircle BookInvoice(Chart chart, IOpenItemAccount item, DateTime date, decimal amount, string text) =>
            Book(chart, date, amount, text, new IAccount[] { item.MainAccount, item }, new IAccount[] { chart.Revenue });

        /// <summary>
        /// Books the amount from the bank (debit) on the debtor's open item (credit).
        /// </summary>
        public static AccountingCircle BookPayment(Chart chart, IOpenItemAccount item, DateTime date, decimal amount, string text) =>
            Book(chart, date, amount, text, new IAccount[] { chart.Bank }, new IAccount[] { item.MainAccount, item });

        private static AccountingCircle Book(Chart chart, DateTime date, decimal amount, string text, IAccount[] debit, IAccount[] credit)
        {
            var user = MicroKernel.Singleton.GetPlugin<IPluginAuth>().Current;
            var circle = new AccountingCircle(chart.Unit, null, chart.DocumentType, user);
            circle.Add(new AccountingCircleData(date, date, "B1", text, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, chart.Unit, amount);
            row.Add(AccountingSide.Debit, debit);
            row.Add(AccountingSide.Credit, credit);
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);
            return circle;
        }
    }
}
