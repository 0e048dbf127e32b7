using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Finanzamt.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Connectors.Tests
{
    /// <summary>
    /// A chart with a customer and a percent account of 19 % (VAT), and its invoice booked as
    /// the program books it: the revenue from the customer and its tax split onto the percent
    /// account.
    /// </summary>
    internal sealed class VatChart
    {
        public VatChart(string number)
        {
            Chart = ProgramSteps.CreateChart(number);
            Customer = ProgramSteps.Save(() => CreateAccount(new MainAccount(Chart.Class), "10000", "Kunde FR", AccountCategory.Asset));
            Percent = ProgramSteps.Save(() => CreateAccount(MainAccount.CreateSplitAccount(Chart.Class, 19m, 19m), "1776", "Umsatzsteuer 19 %", AccountCategory.Asset));
        }

        public Chart Chart { get; }

        public MainAccount Customer { get; }

        public MainAccount Percent { get; }

        /// <summary>
        /// Books the invoice of the net amount on the day: customer to revenue, and the tax of
        /// 19 % from the customer to the percent account, split from the revenue's row.
        /// </summary>
        public void BookInvoice(DateTime date, decimal net)
        {
            ProgramSteps.Save(() =>
            {
                var user = MicroKernel.Singleton.GetPlugin<BellaZo.MelnoFen.Lib.IPluginAuth>().Current;
                var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
                circle.Add(new AccountingCircleData(date, date, "R1", "Rechnung", string.Empty, user));
                var revenue = new AccountingCircleRow(circle, net, Chart.Unit, net);
                revenue.Add(AccountingSide.Debit, Customer);
                var source = revenue.Add(AccountingSide.Credit, Chart.Revenue);
                circle.Add(revenue);
                var tax = new AccountingCircleRow(circle, net * 0.19m, Chart.Unit, net * 0.19m);
                tax.Add(AccountingSide.Debit, Customer);
                var split = tax.Add(AccountingSide.Credit, Percent);
                split.Source = source;
                source.Split = split;
                circle.Add(tax);
                ProgramSteps.TransactionData.Book(circle);
            });
        }

        /// <summary>
        /// Books the invoice of the net amount with its tax of 19 % in Buchhaltung > Buchen on the
        /// booking steps' day, as the user types it: the customer's debit of the gross amount, the
        /// revenue's credit, which its split rule to the percent account parts into net and tax
        /// (Brutto in the question that follows).
        /// </summary>
        public void BookInvoiceInTheForm(decimal net)
        {
            ProgramSteps.Save(() => Ui.Facade.Save(new Rule(RuleType.Split, Chart.Revenue, Percent)));
            var form = BookingSteps.Open();
            try
            {
                BookingSteps.Header(form, Chart, "R1", "Rechnung");
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_ACCOUNT, "10000");
                // An amount without a comma is typed in cents.
                BookingSteps.TypeKeys(form, 0, BookingSteps.DEBIT_AMOUNT, (net * 119m).ToString("0"));
                using (var answerer = new DialogAnswerer(Gross))
                {
                    BookingSteps.TypeKeys(form, 1, BookingSteps.CREDIT_ACCOUNT, "8400");
                    Ui.WaitUntil(() => answerer.Done, "die Frage Brutto/Netto");
                }
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));
                Ui.WaitUntil(() => ProgramSteps.ReadJournal(Chart.Client).Any(), "Buchung im Journal");
            }
            finally
            {
                BookingSteps.Close(form);
            }
        }

        /// <summary>
        /// Opens the function of the menu entry (in the menu that holds it) and returns its window.
        /// </summary>
        public static T Open<T>(string entry) where T : Form
        {
            Ui.ClickMenu(Ui.MenuOf(entry), entry);
            return Ui.WaitForForm<T>();
        }

        /// <summary>
        /// Chooses the accounts in the account dialog that the click opens, as the user does: each
        /// by its type and number in the dialog's navigator, added to the list, and OK.
        /// </summary>
        public static void SelectAccounts(Action click, params IMainAccount[] accounts)
        {
            Ui.Post(click);
            var dialog = Ui.WaitForForm<DialogSelectAccounts>();
            Ui.Run(() =>
            {
                var navigator = Ui.Find<ControlNavigator>(dialog, "_controlNavigator");
                Assert.IsTrue(navigator.Visible, "Die Kontenauswahl des Dialogs ist verborgen.");
                foreach (var account in accounts)
                {
                    navigator.AccountType = account.Type;
                    navigator.Account = account;
                    Ui.Find<Button>(dialog, "_buttonAdd").PerformClick();
                }
                ((Button)dialog.AcceptButton).PerformClick();
            }, dialog);
        }

        /// <summary>
        /// Clicks the link label as the user does.
        /// </summary>
        public static void Click(LinkLabel link) =>
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

        private static bool Gross(Form form)
        {
            if (form.GetType().Name != "FormDialogPercentCalculation")
            {
                return false;
            }
            Ui.Find<Button>(form, "_buttonGross").PerformClick();
            return true;
        }

        private MainAccount CreateAccount(MainAccount account, string number, string name, AccountCategory category)
        {
            Ui.Facade.Save(account);
            Ui.Facade.Save(new AccountData(account, number, name, "", new DateTime(2000, 1, 1), category, SubtotalCondition.Normal));
            return account;
        }
    }
}
