using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps in the account management window (394): showing an object in it as its context
    /// command does, the pages shown for the object, and applying their edits.
    /// </summary>
    internal static class ManagementSteps
    {
        /// <summary>
        /// Shows the object in the (open or new) management window, as the context command "In
        /// Kontenverwaltung anzeigen" does.
        /// </summary>
        public static FormManagement Show(object obj)
        {
            Ui.Run(() => ((IPluginFunction)ProgramSteps.Get<IPluginManagement>()).Call(new ArrayList { obj }));
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// The tree of the management window, shown with the object ("In Kontenverwaltung
        /// anzeigen"), with the object's node selected as a right-click on it selects it.
        /// </summary>
        public static TreeView Tree(object obj)
        {
            var form = Show(obj);
            return Ui.Run(() =>
            {
                var tabs = Ui.Find<TabControl>(Ui.Find<ControlAccountTabs>(form, "_controlAccountTabs"), "_tabControl");
                var tree = tabs.SelectedTab.Controls.Find("_treeView", true).OfType<TreeView>().First();
                tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Tag == obj);
                return tree;
            });
        }


        /// <summary>
        /// The captions of the pages shown for the selected object, in their order.
        /// </summary>
        public static string[] Pages(FormManagement form) => Ui.Run(() => Tabs(form).TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());

        /// <summary>
        /// Brings the page with the caption to the front and returns its control.
        /// </summary>
        public static T Page<T>(FormManagement form, string caption) where T : Control => Ui.Run(() =>
        {
            var page = Tabs(form).TabPages.Cast<TabPage>().Single(p => p.Text == caption);
            Tabs(form).SelectedTab = page;
            return (T)page.Controls[0];
        });

        /// <summary>
        /// Clicks "Übernehmen", which must be enabled by the edits.
        /// </summary>
        public static void Apply(FormManagement form)
        {
            var button = Ui.Find<Button>(form, "_buttonSave");
            Ui.Run(() =>
            {
                Assert.IsTrue(button.Enabled, "Übernehmen ist nicht freigegeben.");
                button.PerformClick();
            });
            Assert.IsFalse(Ui.Run(() => button.Enabled), "Die Änderungen sind nach dem Übernehmen noch offen.");
        }

        /// <summary>
        /// Shows all accounts on a rules page ("alle") and ticks (or unticks) the object's box in
        /// its tree, as the user does.
        /// </summary>
        public static void Tick(Control page, object obj, bool check = true) => Ui.Run(() =>
        {
            foreach (var selection in page.Controls.Find("_controlVisibleSelection", true).OfType<ControlVisibleSelection>())
            {
                selection.ShowAll = true;
            }
            Nodes(Ui.Find<TreeView>(page, "_treeView").Nodes).Single(n => n.Tag == obj).Checked = check;
        });

        /// <summary>
        /// An internal account 100 "Kostenstelle" in the internal type 2 "Kostenstellen" of the
        /// chart's main type, joined to it by a type rule if asked.
        /// </summary>
        public static IAccount CreateInternalAccount(Chart chart, bool joined) => ProgramSteps.Save(() =>
        {
            var type = chart.Client.CreateInternalAccountType(chart.Type, false);
            Ui.Facade.Save(type);
            Ui.Facade.Save(new InternalAccountTypeData(type, "2", "Kostenstellen", "", chart.Type));
            if (joined)
            {
                Ui.Facade.Save(new AccountTypeRule(chart.Type, type));
            }
            var accountClass = new AccountClass(type);
            Ui.Facade.Save(accountClass);
            Ui.Facade.Save(new AccountClassData(accountClass, "2", "Stellen", ""));
            var account = new InternalAccount(accountClass);
            Ui.Facade.Save(account);
            Ui.Facade.Save(new AccountData(account, "100", "Kostenstelle", "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
            return (IAccount)account;
        });

        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        private static TabControl Tabs(FormManagement form) =>
            Ui.Find<TabControl>(Ui.Find<ControlExtensionContextContainer>(form, "_controlExtensionContextContainer"), "_tabControl");
    }
}
