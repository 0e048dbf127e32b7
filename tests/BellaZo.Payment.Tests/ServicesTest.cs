using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The payment services the accounting core asks: the booking veto on open items with pending
    /// instructions (307), the deletion veto on accounts of the payment settings (313, 327) and the
    /// creation of mandates (310).
    /// </summary>
    [TestClass]
    public class ServicesTest
    {
        /// <summary>
        /// Booking on an open item whose instruction is not yet transmitted is vetoed, naming the
        /// open item; other open items may be booked.
        /// </summary>
        [TestMethod]
        public void BookingAnOpenItemWithAPendingInstruction_IsVetoed()
        {
            var chain = new OpenItemChain("2301", DateTime.Today);
            var pending = chain.CreateOpenItem(chain.Debtor, "V-1");
            var free = chain.CreateOpenItem(chain.Debtor, "V-2");
            PaymentSteps.CreateInstruction(pending, chain.Chart.Bank, DateTime.Today, -20m, "Lieferant E", "DE02120300000000202051");

            var vetoes = Ui.Run(() => ProgramSteps.Get<IPluginBookVetoInvoker>().CheckSilent(new IAccount[] { chain.Debtor, pending }, null).Where(r => r.Result != BookVetoResultEnum.Ok).ToList());
            var none = Ui.Run(() => ProgramSteps.Get<IPluginBookVetoInvoker>().CheckSilent(new IAccount[] { chain.Debtor, free }, null).Where(r => r.Result != BookVetoResultEnum.Ok).ToList());

            Assert.AreEqual(BookVetoResultEnum.Veto, vetoes.Single().Result);
            CollectionAssert.AreEqual(new[] { pending }, vetoes.Single().AccountsExistsVeto.ToArray());
            StringAssert.Contains(vetoes.Single().MessageText, pending.ToString());
            Assert.AreEqual(0, none.Count);
        }

        /// <summary>
        /// The bank account that a client's payment settings name for payments can't be deleted.
        /// </summary>
        [TestMethod]
        public void DeletingTheAccountOfThePaymentSettings_IsVetoed()
        {
            var chart = ProgramSteps.CreateChart("2302");
            ProgramSteps.Save(() => Ui.Facade.Save(new PaymentSetting(chart.Client, null, chart.Bank, null, string.Empty, null, false, false, false, string.Empty, false, string.Empty)));

            var vetoes = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginDeletionConfirmer>()
                .Where(c => c.Handle(typeof(IAccount))).Select(c => c.CanDelete(chart.Bank)).Where(r => !r.CanDelete).ToList());

            Assert.AreEqual("Das Konto wird in den Zahlungseinstellungen verwendet und kann nicht gelöscht werden.", vetoes.Single().Message);
        }

        /// <summary>
        /// A mandate is created as an account of the mandates' type in a class named after the main
        /// account, branched from it, with the mandate reference as its number and the day of
        /// signature as its start.
        /// </summary>
        [TestMethod]
        public void CreatedMandate_IsAnAccountBranchedFromTheMainAccount()
        {
            var chain = new OpenItemChain("2303", DateTime.Today);
            var mandates = ProgramSteps.Save(() =>
            {
                var type = chain.Chart.Client.CreateInternalAccountType(chain.Debtor.Type as IMainAccountType, false);
                Ui.Facade.Save(type);
                Ui.Facade.Save(new InternalAccountTypeData(type, "M", "Mandate", "", null));
                return type;
            });

            var mandate = ProgramSteps.Save(() => ProgramSteps.Get<IPluginCreateMandateUtil>().CreateMandate(mandates, chain.Debtor,
                new NumberNameDescriptionData("MR-2303", "Lastschrift Kunde A", ""), new DateTime(2024, 2, 1)));

            Assert.IsTrue(mandate.IsPersisted);
            Assert.AreEqual("MR-2303 Lastschrift Kunde A 01.02.2024 10000 Kunde A", mandate.Number + " " + mandate.Name + " " + mandate.GetLast().TermStart.ToString("dd.MM.yyyy") + " " + mandate.Class.Number + " " + mandate.Class.Name);
            Assert.AreSame(mandate, Ui.Run(() => chain.Debtor.GetAvailableBranchRules().Single().Account2));
        }
    }
}
