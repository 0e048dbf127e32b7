using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.EditAccountTypeRules;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The rule pages of the account management (370, 372, 374, 376): ticks on a page stored with
    /// "Übernehmen".
    /// </summary>
    [TestClass]
    public class RulesTest
    {
        /// <summary>
        /// 370: ticking an internal account type on the page of its main type stores the account
        /// type rule between them.
        /// </summary>
        [TestMethod]
        public void EditAccountTypeRules_StoresTheRuleToTheTickedType()
        {
            var chart = ProgramSteps.CreateChart("8170");
            var internalType = ManagementSteps.CreateInternalAccount(chart, false).Type;
            var form = ManagementSteps.Show(chart.Type);
            var page = ManagementSteps.Page<ControlEditAccountTypeRules>(form, "Segmentvorgaben");

            Ui.Run(() => Ui.Find<ListView>(page, "_listView").Items.Cast<ListViewItem>().Single(i => i.Tag == internalType).Checked = true);
            ManagementSteps.Apply(form);

            Assert.AreEqual("Kostenstellen", Ui.Run(() => string.Join(", ", chart.Type.GetRuleAccountTypes().Select(t => t.Name))));
            Assert.IsTrue(ProgramWithDatabase.Database.Query("SELECT `account_type1`, `account_type2` FROM `account_type_rule`")
                .Any(r => Convert.ToInt32(r[0]) == chart.Type.Id && Convert.ToInt32(r[1]) == internalType.Id));
        }

        /// <summary>
        /// 372: ticking an internal account (of a type joined by a type rule) on a main account's
        /// page stores the branch rule between them.
        /// </summary>
        [TestMethod]
        public void EditBranchRules_StoresTheRuleToTheTickedAccount()
        {
            var chart = ProgramSteps.CreateChart("8171");
            var costCentre = ManagementSteps.CreateInternalAccount(chart, true);
            var form = ManagementSteps.Show(chart.Bank);

            ManagementSteps.Tick(ManagementSteps.Page<Control>(form, "Segmentregeln"), costCentre);
            ManagementSteps.Apply(form);

            Assert.AreEqual("1200-100", Ui.Run(() => string.Join(", ", chart.Bank.GetAvailableBranchRules().Select(r => r.Account1.Number + "-" + r.Account2.Number))));
        }

        /// <summary>
        /// 372: once the last branch rule between the accounts of two types is unticked, the
        /// account type rule between the types goes with it.
        /// </summary>
        [TestMethod]
        public void EditBranchRules_UntickingTheLastRuleDeletesTheTypeRule()
        {
            var chart = ProgramSteps.CreateChart("8172");
            var costCentre = ManagementSteps.CreateInternalAccount(chart, true);
            ProgramSteps.Save(() => Ui.Facade.Save(new Rule(RuleType.Branch, chart.Bank, costCentre)));
            var form = ManagementSteps.Show(chart.Bank);
            var page = ManagementSteps.Page<Control>(form, "Segmentregeln");

            ManagementSteps.Tick(page, costCentre, false);
            ManagementSteps.Apply(form);

            Assert.IsFalse(Ui.Run(() => chart.Bank.GetAvailableBranchRules().Any()));
            Assert.IsFalse(Ui.Run(() => chart.Type.GetRuleAccountTypes().Any()));
        }

        /// <summary>
        /// 374: on a main type's page, an account of another main type chosen on the left and an
        /// account of the type ticked on the right store a contra rule between the two.
        /// </summary>
        [TestMethod]
        public void EditContraRulesExtended_StoresTheRuleBetweenTheChosenAccounts()
        {
            var chart = ProgramSteps.CreateChart("8173");
            var other = CreateExpenseAccount(chart);
            var form = ManagementSteps.Show(chart.Type);
            var page = ManagementSteps.Page<ControlRulesExtended>(form, "Gegenkonten (Haben/Soll)");

            Ui.Run(() =>
            {
                var item = ChooseOnTheLeft(page, other).Single(i => i.Tag == chart.Bank);
                item.Selected = true;
                item.Checked = true;
            });
            ManagementSteps.Apply(form);

            Assert.AreEqual("1200-4000", Ui.Run(() => string.Join(", ", chart.Bank.GetAvailableContraRules().Select(r => r.Account1.Number + "-" + r.Account2.Number))));
        }

        /// <summary>
        /// 376: ticking a percent account on a main account's split page stores the split rule
        /// from the account to it.
        /// </summary>
        [TestMethod]
        public void EditSplitRules_StoresTheRuleToTheTickedPercentAccount()
        {
            var chart = ProgramSteps.CreateChart("8174");
            var split = ProgramSteps.Save(() =>
            {
                var account = MainAccount.CreateSplitAccount(chart.Class, 50m, 50m);
                Ui.Facade.Save(account);
                Ui.Facade.Save(new AccountData(account, "1300", "Anteil", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                return account;
            });
            var form = ManagementSteps.Show(chart.Bank);

            ManagementSteps.Tick(ManagementSteps.Page<Control>(form, "Edition des antécédents unilatéraux (0 et 1)"), split);
            ManagementSteps.Apply(form);

            Assert.AreEqual("1200-1300", Ui.Run(() => string.Join(", ", chart.Bank.GetAvailableRules(RuleType.Split, RuleSide.FirstOnly).Select(r => r.Account1.Number + "-" + r.Account2.Number))));
        }

        /// <summary>
        /// 374: an account with a stored contra rule unticked and ticked again, another one ticked,
        /// keeps its one rule; only the other account's rule is added.
        /// </summary>
        [TestMethod]
        public void EditContraRulesExtended_UntickAndTickAgain_KeepsTheOneRule()
        {
            var chart = ProgramSteps.CreateChart("9203");
            var other = CreateExpenseAccount(chart);
            ProgramSteps.Save(() => Ui.Facade.Save(new Rule(RuleType.Contra, chart.Bank, other)));
            var form = ManagementSteps.Show(chart.Type);
            var page = ManagementSteps.Page<ControlRulesExtended>(form, "Gegenkonten (Haben/Soll)");

            Ui.Run(() =>
            {
                var items = ChooseOnTheLeft(page, other);
                var bank = items.Single(i => i.Tag == chart.Bank);
                bank.Selected = true;
                bank.Checked = false;
                bank.Checked = true;
                var revenue = items.Single(i => i.Tag == chart.Revenue);
                revenue.Selected = true;
                revenue.Checked = true;
            });
            ManagementSteps.Apply(form);

            Assert.AreEqual("1200-4000, 8400-4000", Ui.Run(() => string.Join(", ", chart.Bank.GetAvailableContraRules().Concat(chart.Revenue.GetAvailableContraRules())
                .Select(r => r.Account1.Number + "-" + r.Account2.Number).OrderBy(r => r))));
        }

        /// <summary>
        /// A second main type "Aufwand" of the chart's client, its class "Kosten" and in it the
        /// account 4000 Wareneinkauf.
        /// </summary>
        private static MainAccount CreateExpenseAccount(Chart chart) => ProgramSteps.Save(() =>
        {
            var type = chart.Client.CreateMainAccountType(false);
            Ui.Facade.Save(type);
            Ui.Facade.Save(new AccountTypeData(type, "2", "Aufwand", ""));
            var accountClass = new AccountClass(type);
            Ui.Facade.Save(accountClass);
            Ui.Facade.Save(new AccountClassData(accountClass, "2", "Kosten", ""));
            var account = new MainAccount(accountClass);
            Ui.Facade.Save(account);
            Ui.Facade.Save(new AccountData(account, "4000", "Wareneinkauf", "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
            return account;
        });

        /// <summary>
        /// On the UI thread: 374's page shows all accounts on both sides and the account chosen in
        /// its tree on the left; the items of the accounts on the right.
        /// </summary>
        private static List<ListViewItem> ChooseOnTheLeft(Control page, IAccount account)
        {
            Ui.Find<ControlVisibleSelection>(page, "_controlVisibleSelectionLeft").ShowAll = true;
            Ui.Find<ControlVisibleSelection>(page, "_controlVisibleSelectionRight").ShowAll = true;
            var tree = Ui.Find<TreeView>(page, "_treeView");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Tag == account);
            return Ui.Find<ListView>(page, "_listView").Items.Cast<ListViewItem>().ToList();
        }
    }
}
