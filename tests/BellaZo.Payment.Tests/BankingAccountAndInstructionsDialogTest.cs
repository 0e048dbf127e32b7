using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.EditInstructionsPipe;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ManageBankingAccounts;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The views of 318 and 314, whose WPF parts can't show under Mono: adding the banking
    /// information of a main account through its dialog's view model, and the view logic of an
    /// open item in the instructions dialog after a booking.
    /// </summary>
    [TestClass]
    public class BankingAccountAndInstructionsDialogTest
    {
        /// <summary>
        /// The bank account gets banking information exchanged by files: the dialog's data (its
        /// IBAN and BIC) is complete, and confirmed it is saved as the account's banking account.
        /// </summary>
        [TestMethod]
        public void AddBanking_SavesTheBankDetailsOfTheDialog()
        {
            var chart = ProgramSteps.CreateChart("2204");

            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormAddBankingAccount>(form =>
            {
                form.ViewModel.BankingType = BankingType.Dta;
                form.ViewModel.DtaBankContact.Iban = PaymentSteps.Iban;
                form.ViewModel.DtaBankContact.Bic = "COBADEFFXXX";
                form.ViewModel.DtaBankContact.Owner = "Muster GmbH";
                Assert.IsTrue(form.ViewModel.IsComplete);
            })))
            {
                ContextMenu.Click(ManagementSteps.Tree(chart.Bank), "Bankverbindung hinzufügen");
                Ui.WaitUntil(() => answerer.Done, "der Dialog der Bankverbindung");
            }

            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<BankingAccount>().Any(a => a.Account == chart.Bank)), "die Bankverbindung");
            var bankingAccount = Ui.Run(() => Ui.Facade.GetAvailable<BankingAccount>().Single(a => a.Account == chart.Bank));
            Assert.AreEqual(PaymentSteps.Iban + " COBADEFFXXX " + BankingType.Dta, bankingAccount.Iban + " " + bankingAccount.Bic + " " + bankingAccount.BankingType);
        }

        /// <summary>
        /// A discount percentage gives the discount and the paying amount of the open item; it can
        /// be allocated only once both bank accounts and a purpose are given.
        /// </summary>
        [TestMethod]
        public void InstructionView_DiscountGivesThePayingAmount_AndAllocationNeedsBanksAndPurpose()
        {
            var viewModel = new ViewModelInstruction { Subtotal = 200m, Clearing = 200m, Percent = 2m };

            Assert.AreEqual("4.00 196.00 False", viewModel.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " "
                + viewModel.Paying.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + viewModel.CanAllocate);
            viewModel.ClientBankContact = new BankingAccountDta(null, true, true, "Commerzbank", "Muster GmbH", "37040044", "532013000", "Commerzbank", PaymentSteps.Iban, "COBADEFFXXX", "3.3");
            viewModel.CorrespondentBankContact = new Connectors.Lib.BankContact { Iban = "DE02120300000000202051", Bic = "BYLADEM1001", Owner = "Kunde A" };
            Assert.IsFalse(viewModel.CanAllocate);
            viewModel.Purpose = "R-1";
            Assert.IsTrue(viewModel.CanAllocate);
        }

        /// <summary>
        /// With a term of payment chosen, a discount, a percentage or a paying amount typed in
        /// stays (only the term is cleared); a clearing of zero takes a discount without a crash.
        /// </summary>
        [TestMethod]
        public void InstructionView_TypedAmountsStayWhileATermIsChosen()
        {
            var chain = new OpenItemChain("2209", System.DateTime.Today);
            var item = chain.CreateOpenItem(chain.Debtor, "R-2");
            var viewModel = new ViewModelInstruction { Subtotal = 200m, Clearing = 200m };
            System.Func<string> amounts = () => viewModel.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " "
                + viewModel.Paying.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + (viewModel.TermOfPayment == null);

            viewModel.TermOfPayment = new Base.Lib.TermOfPayment(item, 10, 2m);
            viewModel.Discount = 5m;
            Assert.AreEqual("5.00 195.00 True", amounts());
            viewModel.TermOfPayment = new Base.Lib.TermOfPayment(item, 10, 2m);
            viewModel.Percent = 3m;
            Assert.AreEqual("6.00 194.00 True", amounts());
            viewModel.TermOfPayment = new Base.Lib.TermOfPayment(item, 10, 2m);
            viewModel.Paying = 190m;
            Assert.AreEqual("10.00 190.00 True", amounts());
            viewModel.Remaining = 200m;
            viewModel.Discount = 1m;
            Assert.AreEqual(0m, viewModel.Percent);
        }
    }
}
