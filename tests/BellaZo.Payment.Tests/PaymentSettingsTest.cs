/*
 * The first test picks a transit account through a navigator dialog and types a creditor id on the
 * client's payment page, then applies the form and reads the saved setting back. It then creates a
 * banking account, a FinTS contact, an instruction and a movement with a booking. Each history
 * plugin in the payment history namespace is asked to search for its own object, and the test
 * expects one list of modification types per plugin. The second test sets up a mandate account
 * type and a mandate, changes the start date on the mandate's page and checks it as the start of
 * the mandate's last term.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Subsembly.FinTS;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The client's payment settings on its page of the management window (316), a mandate's
    /// start edited on its page (315), and the change logs of the payment objects (317).
    /// </summary>
    [TestClass]
    public class PaymentSettingsTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// The transit account picked and the creditor id typed on the client's page are saved
        /// as its payment setting; the change logs list the setting, the banking account, the
        /// FinTS contact, the instruction and the movement with its booking.
        /// </summary>
        [TestMethod]
        public void PaymentSettingPage_SavesTheSetting_AndTheChangeLogsListThePaymentObjects()
        {
            var chain = new OpenItemChain("2602", _date);
            // A separate account is created for the transit choice, so its number can be checked
            // in the saved setting.
            var transit = chain.CreateMainAccount("4", "Geldtransit", "1360", "Geldtransit");

            var form = ManagementSteps.Show(chain.Chart.Client);
            var page = ManagementSteps.Page<EditPaymentSetting.ControlEditPaymentSetting>(form, "Zahlungsverkehr");
            // The answerer sets the navigator's account while the button's dialog is open, and the
            // wait makes sure the page has taken it over before the creditor id is typed.
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormComboNavigator>(f => f.Account = transit)))
            {
                Ui.Post(() => Ui.Find<Button>(Ui.Find<ControlButtonTextBox>(page, "_controlButtonTextBoxTransit"), "_button").PerformClick());
                Ui.WaitUntil(() => Ui.Run(() => page.Payment) == transit, "die Auswahl des Transitkontos");
            }
            Ui.Run(() => Ui.Find<TextBox>(page, "_textBoxCreditorId").Text = "DE98ZZZ09999999999");
            ManagementSteps.Apply(form);
            Ui.Run(() => form.Close());
            // Single also requires that applying the page saved exactly one setting for the
            // client.
            var setting = Ui.Run(() => Ui.Facade.GetAvailable<PaymentSetting>().Single(s => s.MandatoryClient == chain.Chart.Client));
            // Account number and creditor id are joined into one string so that a single assertion
            // checks both.
            Assert.AreEqual("1360 DE98ZZZ09999999999", setting.Payment.Number + " " + setting.CreditorId);

            var bankingAccount = PaymentSteps.CreateBankingAccount(chain.Chart);
            var contact = ProgramSteps.Save(() =>
            {
                var saved = new BankingContactFinTs(chain.Chart.Client);
                saved.Add(new BankingContactFinTsData(saved, new FinContact { BankCode = "12030000", UserId = "muster" }));
                Ui.Facade.Save(saved);
                Ui.Facade.Save(saved.Current);
                return saved;
            });
            PaymentSteps.CreateInstruction(chain.CreateOpenItem(chain.Debtor, "R-1"), chain.Chart.Bank, _date, -20m, "Lieferant H", "DE02120300000000202051");
            var movement = PaymentJobSteps.SaveMovement(chain.Chart.Bank, _date, 119m, 1119m, "Kunde A", "R-1");
            ProgramSteps.Save(() => Ui.Facade.Save(new BankMovementBooking(movement, chain.Book("Zahlung", 119m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Chart.Revenue }).Id)));
            // Maps each plugin's caption to the object its search runs for; a caption missing here
            // would throw KeyNotFoundException in the lookup below.
            var asked = new System.Collections.Generic.Dictionary<string, object>
            {
                { "Zahlungseinstellungen", chain.Chart.Client }, { "Bankverbindungen", chain.Chart.Bank }, { "FinTS-Bankkontakte", contact },
                { "Zahlungsanweisungen", bankingAccount }, { "Kontobewegungen", chain.Chart.Bank },
            };

            // Plugins are filtered by namespace and sorted ordinally by caption, so the order of
            // the results depends neither on culture nor on the order in which the plugins were
            // registered.
            var found = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Where(p => p.GetType().Namespace == "BellaZo.Payment.History")
                .OrderBy(p => p.Caption, StringComparer.Ordinal).Select(p => p.Caption + ": " + string.Join(" ", p.Search(null, null, null, asked[p.Caption]).Select(m => m.Type))).ToArray());

            // The movement alone has two entries, Create and then Alter, since a booking was saved
            // for it after it was created.
            CollectionAssert.AreEqual(new[] { "Bankverbindungen: Create", "FinTS-Bankkontakte: Create", "Kontobewegungen: Create Alter", "Zahlungsanweisungen: Create", "Zahlungseinstellungen: Create" },
                found, string.Join("\n", found));
        }

        /// <summary>
        /// The start of a mandate is changed on its page of the management window and saved as
        /// the start of its last term.
        /// </summary>
        [TestMethod]
        public void MandatePage_SavesTheMandatesNewStart()
        {
            var chain = new OpenItemChain("2603", _date);
            var mandates = ProgramSteps.Save(() =>
            {
                // The mandate account type is built under the debtor's main account type and saved
                // together with its data and a payment setting that points to it, all in one save.
                var type = chain.Chart.Client.CreateInternalAccountType(chain.Debtor.Type as IMainAccountType, false);
                Ui.Facade.Save(type);
                Ui.Facade.Save(new InternalAccountTypeData(type, "M", "Mandate", "", null));
                Ui.Facade.Save(new PaymentSetting(chain.Chart.Client, null, null, null, string.Empty, type, false, false, false, string.Empty, false, string.Empty));
                return type;
            });
            var mandate = ProgramSteps.Save(() => ProgramSteps.Get<IPluginCreateMandateUtil>().CreateMandate(mandates, chain.Debtor, new NumberNameDescriptionData("MR-1", "Lastschrift A", ""), _date));

            var form = ManagementSteps.Show(mandate);
            var page = ManagementSteps.Page<Control>(form, "Mandat");
            // The start is moved away from the creation date, so the check below can only pass if
            // the edit was saved.
            Ui.Run(() => Ui.Find<DateTimePicker>(page, "_dateTimePickerStart").Value = new DateTime(2024, 4, 1));
            ManagementSteps.Apply(form);
            Ui.Run(() => form.Close());

            // The new start is expected on the mandate's last term.
            Assert.AreEqual(new DateTime(2024, 4, 1), Ui.Run(() => mandate.GetLast().TermStart));
        }
    }
}
