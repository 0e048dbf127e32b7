using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// SEPA mandates: the mandate account type of a ledger (320) with the payment setting naming
    /// it, a mandate of a debtor (310), its data edited on the debtor's mandates page (321) and
    /// its deletion, which deregisters a mandate that was booked on (312).
    /// </summary>
    [TestClass]
    public class MandatesTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// The mandate account type is created from the debtors' ledger; a mandate created for the
        /// debtor is renamed on its mandates page; deleted after a booking on it, it is deregistered
        /// instead: its description carries the token and it is locked.
        /// </summary>
        [TestMethod]
        public void Mandate_IsCreatedEditedAndDeregistered()
        {
            var chain = new OpenItemChain("2203", _date);
            var ledger = (IMainAccountType)chain.Debtor.Type;
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.Yes), DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.OK)))
            {
                ContextMenu.Click(ManagementSteps.Tree(ledger), "Mandatskontoart anlegen");
                Ui.WaitUntil(() => answerer.Done, "die Fragen zur Mandatskontoart");
            }
            var mandates = Ui.Run(() => Ui.Facade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == chain.Chart.Client).Recent().Mandates);
            Assert.IsNotNull(mandates);
            var mandate = ProgramSteps.Save(() => ProgramSteps.Get<IPluginCreateMandateUtil>().CreateMandate(mandates, chain.Debtor, new AccountData(chain.Debtor, "M-1", "Lastschrift A", "Miete", _date, AccountCategory.Nominal, SubtotalCondition.Normal), _date));

            var form = ManagementSteps.Show(chain.Debtor);
            var page = ManagementSteps.Page<Control>(form, "Mandates");
            Ui.Run(() =>
            {
                Ui.Find<ControlListNumberNameDescriptionObject>(page, "_controlList").Selected = mandate;
                Ui.Find<TextBox>(page, "_textBoxName").Text = "Lastschrift Kunde A";
            });
            ManagementSteps.Apply(form);
            Assert.AreEqual("M-1 Lastschrift Kunde A Miete", Ui.Run(() => mandate.Number + " " + mandate.Name + " " + mandate.Description));
            Ui.Run(() => form.Close());

            chain.Book("Lastschrift", 20m, new IAccount[] { chain.Debtor, chain.CreateOpenItem(chain.Debtor, "R-1"), mandate }, new IAccount[] { chain.Chart.Revenue });
            form = ManagementSteps.Show(chain.Debtor);
            var list = Ui.Run(() =>
            {
                var mandates = Ui.Find<ControlListNumberNameDescriptionObject>(ManagementSteps.Page<Control>(form, "Mandates"), "_controlList");
                mandates.Selected = mandate;
                return mandates;
            });
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Mandat abmelden", DialogResult.Yes), DialogAnswerer.MessageBox("Mandat abgemeldet", DialogResult.OK)))
            {
                ContextMenu.Click(list, "Mandat löschen");
                Ui.WaitUntil(() => answerer.Done, "die Abmeldung des Mandats");
            }

            Assert.AreEqual("Miete " + Lib.Properties.Resources.TextTokenDeRegistered + " True", Ui.Run(() => mandate.Description + " " + mandate.IsLocked));
            Assert.IsFalse(ContextMenu.Entries(list).Contains("Mandat löschen"));
            Ui.Run(() => form.Close());
        }

        /// <summary>
        /// The mandate account type deleted from the debtors' ledger leaves the payment setting and
        /// the ledger's rules, so the ledger is offered to create one again.
        /// </summary>
        [TestMethod]
        public void MandateAccountType_Deleted_IsOfferedToBeCreatedAgain()
        {
            var chain = new OpenItemChain("2210", _date);
            var ledger = (IMainAccountType)chain.Debtor.Type;
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.Yes), DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.OK)))
            {
                ContextMenu.Click(ManagementSteps.Tree(ledger), "Mandatskontoart anlegen");
                Ui.WaitUntil(() => answerer.Done, "die Fragen zur Mandatskontoart");
            }
            var mandates = Ui.Run(() => Ui.Facade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == chain.Chart.Client).Recent().Mandates);

            using (new DialogAnswerer(DialogAnswerer.MessageBox("Mandatskontoart löschen", DialogResult.Yes)))
            {
                ContextMenu.Click(ManagementSteps.Tree(ledger), "Mandatskontoart löschen");
                Ui.WaitUntil(() => Ui.Run(() => mandates.IsDeleted), "die gelöschte Mandatskontoart");
            }

            var entries = ContextMenu.Entries(ManagementSteps.Tree(ledger));
            Assert.IsTrue(entries.Contains("Mandatskontoart anlegen") && !entries.Contains("Mandatskontoart löschen"), string.Join(", ", entries));
            Assert.IsFalse(Ui.Run(() => ledger.GetRuleAccountTypes().Contains(mandates)));
        }
    }
}
