using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.CreateFunctionConfiguration;
using BellaZo.GARVALIA.CreateProceeding;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The fixed-asset page of the settings as the user works in it: System > Einstellungen, the
    /// tab "Anlagenbuchhaltung", its tree's nodes selected and their own context menu, the pages
    /// of the selected node, OK.
    /// </summary>
    internal static class PreferencesSteps
    {
        /// <summary>
        /// "Verfahren anlegen..." on a proceeding of the tree: the proceeding of the number with
        /// the depreciation account.
        /// </summary>
        public static IProceeding CreateProceeding(string number, IMainAccount accountDepreciation)
        {
            Edit((dialog, tree) =>
            {
                using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormCreateProceeding>(form =>
                {
                    var fields = Ui.Find<Base.Lib.ControlNumberNameDescription>(form, "_controlNumberNameDescription");
                    fields.DisplayNumber = number;
                    fields.DisplayName = "Anlagen " + number;
                    Ui.Find<ControlNavigator>(form, "_controlNavigatorAccountDepreciation").Account = accountDepreciation;
                })))
                {
                    Ui.Run(() => tree.Select(tree.GetValues<IProceeding>().First()), dialog);
                    Base.Tests.ContextMenu.Click(tree, "Verfahren anlegen...");
                    Ui.WaitUntil(() => answerer.Done, "Verfahren anlegen:\n" + ProgramWithDatabase.Failure);
                }
                Ui.WaitUntil(() => Ui.Run(() => tree.GetValues<IProceeding>().Any(p => p.Number == number)), "Verfahren " + number + " im Baum");
            });
            return Ui.Run(() => Ui.Facade.GetAvailable<IProceeding>().Single(p => p.Number == number));
        }

        /// <summary>
        /// The depreciation configuration of the proceeding books the asset on the credit side
        /// ("Haben" on its page), and it gets a function configuration of each working function
        /// ("Funktionskonfiguration anlegen..." on its node).
        /// </summary>
        public static void ConfigureDepreciation(IProceeding proceeding, params string[] pluginIds)
        {
            var configuration = Ui.Run(() => proceeding.GetAvailableAccountConfigurations().Single(c => c.ConfigurationType == AccountConfigurationType.Depreciation));
            Edit((dialog, tree) =>
            {
                Ui.Run(() =>
                {
                    tree.Select(configuration);
                    var page = All(tree.Parent.Parent).OfType<ControlAccountConfiguration>().First(c => c.Visible);
                    Ui.Find<RadioButton>(page, "_radioButtonCredit").PerformClick();
                }, dialog);
                foreach (var pluginId in pluginIds)
                {
                    var function = MicroKernel.Singleton.GetPlugins<IPluginWorkingFunction>().Single(w => w.PluginId == pluginId);
                    using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormCreateFunctionConfiguration>(form =>
                        Ui.Find<ComboBoxMelnoFen>(form, "_comboBoxMelnoFenWorkingFunction").Selected = function)))
                    {
                        Ui.Run(() => tree.Select(configuration), dialog);
                        Base.Tests.ContextMenu.Click(tree, "Funktionskonfiguration anlegen...");
                        Ui.WaitUntil(() => answerer.Done, "Funktionskonfiguration anlegen");
                    }
                    Ui.WaitUntil(() => Ui.Run(() => configuration.GetAvailableFunctionConfigurations().Any(f => f.WorkingFunction == function)), "Funktionskonfiguration");
                }
            });
            Assert.AreEqual(AccountingSide.Credit, Ui.Run(() => configuration.AccountingSideAssessmentItem));
        }

        /// <summary>
        /// The side of the assets that the configuration's page shows checked ("Soll", "Haben" or
        /// "nicht festgelegt").
        /// </summary>
        public static string ShownSide(IAccountConfiguration configuration)
        {
            string shown = null;
            Edit((dialog, tree) => shown = Ui.Run(() =>
            {
                tree.Select(configuration);
                var page = All(tree.Parent.Parent).OfType<ControlAccountConfiguration>().First(c => c.Visible);
                return All(page).OfType<RadioButton>().Single(r => r.Checked && r.Parent.Parent is ControlAccountingSide).Text;
            }, dialog));
            return shown;
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// The entry of the context menu of the object's node clicked, the dialogs that follow
        /// answered.
        /// </summary>
        public static void Click(IUserDeletableObject node, string caption, params Func<Form, bool>[] answers) => Edit((dialog, tree) =>
        {
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Run(() => tree.Select(node), dialog);
                Base.Tests.ContextMenu.Click(tree, caption);
                Ui.WaitUntil(() => answerer.Done, caption + ":\n" + ProgramWithDatabase.Failure);
            }
        });

        /// <summary>
        /// Opens the settings on the fixed-asset page, acts in it and confirms them (or closes
        /// them where nothing is left to save).
        /// </summary>
        public static void Edit(Action<Form, ControlUserDeletableObjectTree> act)
        {
            Ui.ClickMenu("System", "Einstellungen");
            var dialog = Ui.WaitForForm<FormEditProperties>();
            var tree = Ui.Run(() =>
            {
                var tabs = Ui.Find<TabControl>(dialog, "_tabControl");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Anlagenbuchhaltung");
                return Ui.Find<ControlUserDeletableObjectTree>(tabs.SelectedTab, "_controlUserDeletableObjectTree");
            }, dialog);
            try
            {
                act(dialog, tree);
            }
            finally
            {
                Ui.Run(() => ((Button)(((Button)dialog.AcceptButton).Enabled ? dialog.AcceptButton : dialog.CancelButton)).PerformClick(), dialog);
                Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");
            }
        }
    }
}
