using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps on the master data as the user takes them: the context functions of an object (its
    /// context menu, filled by the kernel's plugins), the dialogs they open and the questions they
    /// ask.
    /// </summary>
    internal static class MasterDataSteps
    {
        /// <summary>
        /// Runs the context function with the caption on the object; the dialogs it opens stay open
        /// for the test.
        /// </summary>
        public static void Execute(object target, string caption)
        {
            if (InTree(target))
            {
                ContextMenu.Click(ManagementSteps.Tree(target), caption);
                return;
            }
            Ui.Post(() =>
            {
                using (var context = CreateContext(target))
                {
                    context.GetContextFunctions().First(f => f.Visible && f.Caption == caption).Execute();
                }
            });
        }

        /// <summary>
        /// The caption of a function plugin, as its menu and context menu show it.
        /// </summary>
        public static string Caption<T>() where T : class, global::MelnoFen.Kernel.Interfaces.IPlugin => ((IPluginFunction)ProgramSteps.Get<T>()).Caption;

        public static bool IsOffered(object target, string caption) => InTree(target) ? ContextMenu.Entries(ManagementSteps.Tree(target)).Contains(caption) : Ui.Run(() =>
        {
            using (var context = CreateContext(target))
            {
                return context.GetContextFunctions().Any(f => f.Visible && f.Caption == caption);
            }
        });

        /// <summary>
        /// Answers the open message box (or dialog) with the caption.
        /// </summary>
        public static void Answer(string caption, DialogResult result)
        {
            var form = Ui.WaitForForm(f => f.Text == caption, () => ProgramWithDatabase.Failure);
            Ui.Run(() => form.DialogResult = result, form);
            Ui.WaitUntil(() => form.IsDisposed || !Ui.Run(() => form.Visible), "geschlossen: " + caption);
        }

        /// <summary>
        /// Fills the open dialog of type T and confirms it with its OK button, which it enables and
        /// shows.
        /// </summary>
        public static void Confirm<T>(Action<T> fill) where T : Form => Confirm(f => f is T, f => fill((T)f));

        public static void Confirm(Func<Form, bool> match, Action<Form> fill)
        {
            var form = Ui.WaitForForm(match, () => ProgramWithDatabase.Failure);
            var status = Ui.Run(() =>
            {
                fill(form);
                return ((Button)form.AcceptButton).Enabled ? null : (form as FormDialog)?.Status ?? "OK gesperrt";
            }, form);
            if (status != null)
            {
                throw new InvalidOperationException(form.Text + ": " + status);
            }
            Ui.ClickShown(Ui.Run(() => (Button)form.AcceptButton, form));
            Ui.WaitUntil(() => form.IsDisposed || !Ui.Run(() => form.Visible), "geschlossen: " + form.Text);
        }

        public static T Find<T>(Control parent, string name) where T : Control => Ui.Find<T>(parent, name);

        /// <summary>
        /// A debtor account of the chart's client: its main type keeps open items.
        /// </summary>
        public static MainAccount CreateDebtor(Chart chart)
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
        }

        /// <summary>
        /// Clients, types, classes and accounts are offered their functions in the tree of
        /// Stammdaten > Kontenverwaltung (its context menu).
        /// </summary>
        private static bool InTree(object target) => target is IMandatoryClient || target is IAccountType || target is AccountClass || target is IAccount;

        private static Context CreateContext(object target)
        {
            // The functions join when the tool strip is set; they follow the objects added then.
            var context = new Context { ToolStrip = new ToolStrip() };
            context.Add(target);
            return context;
        }
    }
}
