using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.EditBalanceDates;
using BellaZo.Base.Lib;
using BellaZo.Base.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ManagementTest
    {
        /// <summary>
        /// 394: Stammdaten > Kontenverwaltung opens the window; the client chosen in its navigator
        /// shows its chart (type, class, accounts) in the tree, its node above its types in each
        /// tab (386), and an account chosen there gets the pages of the management controls (366,
        /// 373, 376) in the order of their rank.
        /// </summary>
        [TestMethod]
        public void MenuEntry_OpensTheWindowWithTheClientsChartAndTheEditorsOfAnAccount()
        {
            var chart = ProgramSteps.CreateChart("8160");

            Ui.ClickMenu("Stammdaten", "Kontenverwaltung");
            var form = Ui.WaitForForm<FormManagement>();
            var navigator = Ui.Find<ControlNavigator>(form, "_controlNavigator");
            var tree = Ui.Find<ControlMandatoryClientTree>(form, "_controlMandatoryClientTreeMain");
            Ui.Run(() => navigator.MandatoryClient = chart.Client);
            var shown = Ui.Run(() => string.Join("; ", tree.GetAccountTypes().Select(t => t.Name)
                .Concat(tree.GetAccountClasses().Select(c => c.Name)).Concat(tree.GetAccounts().Select(a => a.Number))));
            var roots = Ui.Run(() => Ui.Find<ControlAccountTabs>(form, "_controlAccountTabs").Controls.Find("_treeView", true).OfType<TreeView>()
                .Select(t => t.Nodes.Count == 1 && t.Nodes[0].Tag == chart.Client && t.Nodes[0].ImageIndex == 0 ? t.Nodes[0].Nodes.Count : -1).ToArray());
            Ui.Run(() => navigator.Account = chart.Bank);

            Assert.AreEqual("Sachkonten; Konten; 1200; 8400", shown);
            CollectionAssert.AreEqual(new[] { 1, 0 }, roots, "Hauptkonten und Interne Konten: der Mandant oben mit seinen Kontenarten");
            CollectionAssert.AreEqual(new[] { "Konto", "Contre-parties", "Edition des antécédents unilatéraux (0 et 1)" }, ManagementSteps.Pages(form));
        }

        /// <summary>
        /// 394: the tree fills its tab (386's tabs as their resources lay them out); an account
        /// deleted through the menu of its node leaves the tree and the navigator's accounts.
        /// </summary>
        [TestMethod]
        public void Tree_FillsItsPane_AndFollowsADeletion()
        {
            var chart = ProgramSteps.CreateChart("8165");
            Ui.ClickMenu("Stammdaten", "Kontenverwaltung");
            var form = Ui.WaitForForm<FormManagement>();
            var tree = Ui.Find<ControlMandatoryClientTree>(form, "_controlMandatoryClientTreeMain");
            var accounts = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAccount");
            Ui.Run(() => Ui.Find<ControlNavigator>(form, "_controlNavigator").Account = chart.Revenue, form);
            var fills = Ui.Run(() => tree.Size == tree.Parent.ClientSize && tree.Parent.Parent.Size == tree.Parent.Parent.Parent.DisplayRectangle.Size, form);

            var menu = Ui.Run(() =>
            {
                var treeView = Ui.Find<TreeView>(tree, "_treeView");
                treeView.SelectedNode = ManagementSteps.Nodes(treeView.Nodes).Single(n => n.Tag == chart.Revenue);
                var strip = Ui.Find<ControlUserDeletableObjectTree>(tree, "_controlTree").ContextMenuStrip;
                strip.Show(treeView, 1, 1);
                return strip;
            }, form);
            var item = Ui.Run(() => menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Konto löschen"), form);
            Ui.Post(() =>
            {
                menu.Close();
                item.PerformClick();
            });
            MasterDataSteps.Answer("Konto löschen", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => chart.Revenue.IsDeleted), "Konto gelöscht");

            Assert.IsTrue(fills, "Der Baum füllt seinen Bereich nicht.");
            Assert.AreEqual("1200", Ui.Run(() => string.Join(", ", tree.GetAccounts().Select(a => a.Number)), form));
            Assert.IsFalse(Ui.Run(() => accounts.Contains(chart.Revenue), form), "Der Navigator bietet das gelöschte Konto noch an.");
        }

        /// <summary>
        /// 366: the name, category and terms of payment of an account edited on its page are
        /// stored with "Übernehmen": new account data and the terms.
        /// </summary>
        [TestMethod]
        public void EditAccount_StoresItsDataAndTerms()
        {
            var chart = ProgramSteps.CreateChart("8161");
            var form = ManagementSteps.Show(chart.Bank);
            var page = ManagementSteps.Page<ControlAccount>(form, "Konto");

            Ui.Run(() =>
            {
                page.AccountName = "Sparkasse";
                page.TermOfPaymentTemplate = "10-2+30";
            });
            ManagementSteps.Apply(form);

            var read = Ui.Run(() => chart.Bank.Name + " " + string.Join(" ", chart.Bank.GetAvailableTerms().OrderBy(t => t.Days).Select(t => t.Days + "/" + t.Percent.ToString("0"))));
            Assert.AreEqual("Sparkasse 10/2 30/0", read);
            var stored = ProgramWithDatabase.Database.Query("SELECT `account`, `name` FROM `account_data`").Where(r => Convert.ToInt32(r[0]) == chart.Bank.Id).Select(r => r[1]).ToArray();
            CollectionAssert.AreEqual(new object[] { "Bank", "Sparkasse" }, stored);
        }

        /// <summary>
        /// 373: ticking another main account on an account's contra page stores a contra rule
        /// between them.
        /// </summary>
        [TestMethod]
        public void EditContraRules_StoresTheRuleToTheTickedAccount()
        {
            var chart = ProgramSteps.CreateChart("8162");
            var form = ManagementSteps.Show(chart.Bank);
            var page = ManagementSteps.Page<ControlRules>(form, "Contre-parties");

            ManagementSteps.Tick(page, chart.Revenue);
            ManagementSteps.Apply(form);

            var rules = Ui.Run(() => chart.Bank.GetAvailableContraRules().Select(r => r.Account1.Number + "-" + r.Account2.Number).ToArray());
            CollectionAssert.AreEqual(new[] { "1200-8400" }, rules);
        }

        /// <summary>
        /// 371: a client's page lists its balance dates; removing one from the page's menu, after
        /// the question, deletes it.
        /// </summary>
        [TestMethod]
        public void EditBalanceDates_DeletesTheDateRemovedOnThePage()
        {
            var chart = ProgramSteps.CreateChart("8163");
            var date = ProgramSteps.Save(() =>
            {
                var balanceDate = new BalanceDate(chart.Client, new DateTime(2023, 12, 31));
                Ui.Facade.Save(balanceDate);
                return balanceDate;
            });
            var form = ManagementSteps.Show(chart.Client);
            var page = ManagementSteps.Page<ControlBalanceDates>(form, "Bilanzstichtage");
            var list = Ui.Find<ListViewBalanceDate>(page, "_listViewBalanceDate");
            var listed = Ui.Run(() => list.Count);

            Ui.Post(() =>
            {
                list.Selected = date;
                list.ContextMenuStrip.Items[0].PerformClick();
            });
            var question = Ui.WaitForForm(f => f.Text == "Bilanzstichtag löschen", () => ProgramWithDatabase.Failure);
            Ui.Run(() => question.DialogResult = DialogResult.Yes, question);
            Ui.WaitUntil(() => Ui.Run(() => date.IsDeleted), "Bilanzstichtag gelöscht");

            Assert.AreEqual(1, listed);
            Assert.AreEqual(0, Ui.Run(() => list.Count));
        }

        /// <summary>
        /// 375: the client's page shows its number, name, description and tags, its lock and finish
        /// dates each in its own place (386 ControlMandatoryClient's layout).
        /// </summary>
        [TestMethod]
        public void ClientPage_ShowsEachFieldInItsPlace()
        {
            var chart = ProgramSteps.CreateChart("8166");
            var page = ManagementSteps.Page<ControlMandatoryClient>(ManagementSteps.Show(chart.Client), "Mandant");

            var overlaps = Ui.Run(() =>
            {
                var shown = page.Controls.Cast<Control>().Where(c => c.Visible).ToList();
                return string.Join(", ", from a in shown from b in shown where string.CompareOrdinal(a.Name, b.Name) < 0 && a.Bounds.IntersectsWith(b.Bounds) select a.Name + "/" + b.Name);
            }, page);

            Assert.AreEqual("", overlaps);
        }

        /// <summary>
        /// 375, 369, 367: the name and lock date of a client, the name of its account type and
        /// of its class, each edited on its page, are stored with "Übernehmen".
        /// </summary>
        [TestMethod]
        public void EditClientTypeAndClass_StoreTheirData()
        {
            var chart = ProgramSteps.CreateChart("8164");

            var form = ManagementSteps.Show(chart.Client);
            var client = ManagementSteps.Page<ControlMandatoryClient>(form, "Mandant");
            Ui.Run(() =>
            {
                client.MandatoryClientName = "Beispiel AG";
                client.MandatoryClientDateLock = new DateTime(2023, 12, 31);
            });
            ManagementSteps.Apply(form);
            ManagementSteps.Show(chart.Type);
            Ui.Run(() => ManagementSteps.Page<ControlAccountType>(form, "Kontenklasse").AccountTypeName = "Bilanzkonten");
            ManagementSteps.Apply(form);
            ManagementSteps.Show(chart.Class);
            Ui.Run(() => ManagementSteps.Page<ControlNumberNameDescription>(form, "Segment").DisplayName = "Umlaufvermögen");
            ManagementSteps.Apply(form);

            Assert.AreEqual("Beispiel AG 31.12.2023; Bilanzkonten; Umlaufvermögen",
                Ui.Run(() => chart.Client.Name + " " + chart.Client.DateLock.ToString("dd.MM.yyyy") + "; " + chart.Type.Name + "; " + chart.Class.Name));
        }

        /// <summary>
        /// 366 with 386: terms typed as "10+30-2,5" (a term without percent, then one with a
        /// percent in the decimal comma) are stored as 10 days at 0 % and 30 days at 2.5 %.
        /// </summary>
        [TestMethod]
        public void EditAccount_StoresTermsWithAndWithoutPercent()
        {
            var chart = ProgramSteps.CreateChart("9202");
            var form = ManagementSteps.Show(chart.Bank);
            var page = ManagementSteps.Page<ControlAccount>(form, "Konto");

            Ui.Run(() => page.TermOfPaymentTemplate = "10+30-2,5");
            ManagementSteps.Apply(form);

            var read = Ui.Run(() => string.Join(" ", chart.Bank.GetAvailableTerms().OrderBy(t => t.Days).Select(t => t.Days + "/" + t.Percent.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture))));
            Assert.AreEqual("10/0.0 30/2.5", read);
        }
    }
}
