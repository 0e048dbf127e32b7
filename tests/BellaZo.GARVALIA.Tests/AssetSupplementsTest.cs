/*
 * Drives the fixed-asset windows of the program against its database. Each test first builds a
 * client of its own number through AssetSteps, makes assets, supplements, cards or an invoice
 * through the kernel plugins, and then works a window: a context function in the management
 * window, a tab of that window, or the preferences. Controls are looked up by name and touched
 * inside Ui.Run, with the form passed where the control belongs to it. Dialogs and message boxes
 * are caught by DialogAnswerer handlers that are set up before the action that opens them. Results
 * that land after a save are polled with Ui.WaitUntil, not read at once.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.CreateAccountConfiguration;
using BellaZo.GARVALIA.CreateAssessmentItemSubordinate;
using BellaZo.GARVALIA.CreateProceeding;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ManagementAccountMonitoring;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The further jobs on assets: supplements of an asset (165, 177), the inventory cards'
    /// tab (185), the account monitoring window (189), the creation of a proceeding in the
    /// preferences (163) and the change logs of the fixed assets (183, 184).
    /// </summary>
    [TestClass]
    public class AssetSupplementsTest
    {
        /// <summary>
        /// The plugin id handed to CreateAsset. That method reuses the depreciation configuration's
        /// function configuration with this id, or else builds one from the single working function
        /// plugin that carries it; Single throws if no plugin, or more than one, has the id.
        /// </summary>
        private const string LINEAR = "d75016eb-7cef-4000-a6ac-aad558c9ef2c";

        /// <summary>
        /// 165: the context function of an asset whose proceeding holds supplements creates a
        /// supplement under it (its number suggested after the asset's).
        /// </summary>
        [TestMethod]
        public void CreateAssessmentItemSubordinate_CreatesASupplementOfTheAsset()
        {
            // Every test takes a distinct client number (2630 to 2638), so each one builds its own
            // chart, assessment, depreciation account and proceeding.
            var steps = AssetSteps.Create("2630");
            // The basis is 1200 over 12 periods at rate 0 from 1 January 2024, and the acquisition
            // is booked because booked defaults to true.
            var asset = steps.CreateAsset("U1", 1200m, new DateTime(2024, 1, 1), LINEAR, 12, 0);
            // Turns on the proceeding's parallel-closing container in the preferences before the
            // context function is used, since the function creates supplements only for a
            // proceeding that holds them.
            WithParallelClosing(steps);

            // The answerer exists before the click, so it catches the dialog the click opens. Its
            // handler searches the form's controls recursively for the name field; First throws if
            // none is found.
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormCreateAssessmentItemSubordinate>(form =>
                form.Controls.Find("_controlNumberNameDescription", true).OfType<Lib.ControlNumberNameDescription>().First().ValueName = "Nachtrag U1")))
            {
                ManagementSteps.ClickInManagement(steps, asset, "ерійний підрозділ...");
                // Waiting inside the using block keeps the answerer alive until it has handled the
                // dialog; leaving the block sooner would dispose it first.
                Ui.WaitUntil(() => answerer.Done, "Dialog");
            }

            // Only the "U1-" prefix is checked, because the dialog suggests the rest of the
            // number. The check is polled, since the supplement appears only after the dialog's
            // save.
            Ui.WaitUntil(() => Ui.Run(() => asset.GetAssessmentItemsSubordinate().Any(s => s.Name == "Nachtrag U1" && s.Number.StartsWith("U1-"))), "Nachtrag U1");
        }

        /// <summary>
        /// 177: the supplement's closing tab of the management window turns on its automatic
        /// closing from a begin within the asset's depreciation.
        /// </summary>
        [TestMethod]
        public void EditAssessmentItemSubordinate_TurnsOnTheAutomaticClosing()
        {
            var steps = AssetSteps.Create("2631");
            var asset = steps.CreateAsset("A1", 1200m, new DateTime(2024, 1, 1), LINEAR, 12, 0);
            WithParallelClosing(steps);
            // Makes the supplement directly with the plugin, without the dialog: number A1-1, the
            // asset's account class, in the parallel-closing container.
            var supplement = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItemSubordinate(steps.Proceeding, asset, "A1-1", "Nachtrag A1", "",
                asset.MainAccount.Class, ContainerType.ParallelClosing));

            var form = ManagementSteps.ShowManagement(supplement, steps.Assessment);
            Ui.Run(() =>
            {
                // All control changes happen in one Ui.Run on the form's thread, before the save
                // button is read.
                var tab = SelectTab(form, "Automatischer Abschluss");
                Ui.Find<RadioButton>(tab, "_radioButtonAutomatic").Checked = true;
                // 1 April 2024 lies within the twelve periods that start in January 2024, which is
                // the begin range the test summary calls for.
                Ui.Find<ControlDatePicker>(tab, "_controlDatePickerBegin").Date = new DateTime(2024, 4, 1);
            }, form);
            var save = Ui.Run(() => Ui.Find<Button>(form, "_buttonSave"), form);
            // form.Status serves as the failure message, so a refusal of the input shows the
            // form's own reason.
            Assert.IsTrue(Ui.Run(() => save.Enabled, form), Ui.Run(() => form.Status, form));
            Ui.Run(save.PerformClick, form);

            // Polled, because the closing flag is only set once the save has gone through; the
            // database failure text is added to the timeout message.
            Ui.WaitUntil(() => Ui.Run(() => supplement.IsAutomaticClosing(steps.Assessment)), "Automatischer Abschluss:\n" + ProgramWithDatabase.Failure);
            Assert.AreEqual(new DateTime(2024, 4, 1), Ui.Run(() => supplement.GetChangeInValueBegin(steps.Assessment)));
        }

        /// <summary>
        /// 185: the inventory cards' tab of an exclusive asset renames the card chosen.
        /// </summary>
        [TestMethod]
        public void InventoryCards_RenamesTheCardChosen()
        {
            var steps = AssetSteps.Create("2632");
            // The last argument, true, makes the asset exclusive, which is what gives it the
            // inventory cards' tab.
            var asset = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItem(steps.Proceeding, null, "E1", "Anlage E1", "",
                steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First(), ContainerType.Main, true));
            var card = ProgramSteps.Save(() =>
            {
                // A card is built by hand as an item under the asset with no container, then given
                // its number, name and data.
                var item = new AssessmentItem(steps.Proceeding, asset, null, ContainerType.None, false);
                var data = new AssessmentItemData(item, "K1", "Karte K1", "", null, true, true);
                item.Add(data);
                // The item is saved before its data, and the cast picks the IAssessmentItemBase
                // overload of Save.
                Ui.Facade.Save((IAssessmentItemBase)item);
                Ui.Facade.Save(data);
                return item;
            });

            var form = ManagementSteps.ShowManagement(asset, steps.Assessment);
            Ui.Run(() =>
            {
                var tab = SelectTab(form, "Inventarkarten");
                // Choosing the card loads it into the number and name fields below the list; only
                // then is the name edited and saved.
                Ui.Find<ControlListNumberNameDescriptionObject>(tab, "_controlInventoryCards").Selected = card;
                Ui.Find<Lib.ControlNumberNameDescription>(tab, "_controlNumberNameDescription").ValueName = "Karte K1 Halle 2";
                Ui.Find<Button>(form, "_buttonSave").PerformClick();
            }, form);

            Ui.WaitUntil(() => Ui.Run(() => card.Name == "Karte K1 Halle 2"), "Karte umbenannt");
        }

        /// <summary>
        /// 185: a card left without a name, another card chosen and the changes discarded: the
        /// tab shows the card chosen.
        /// </summary>
        [TestMethod]
        public void InventoryCards_AfterDiscardingChanges_ShowsTheCardChosen()
        {
            var steps = AssetSteps.Create("2638");
            var asset = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItem(steps.Proceeding, null, "E1", "Anlage E1", "",
                steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First(), ContainerType.Main, true));
            // ToArray runs the saves at once. Without it the lazy Select would create the cards
            // again on each later access to cards.
            var cards = new[] { "K1", "K2" }.Select(number => ProgramSteps.Save(() =>
            {
                var item = new AssessmentItem(steps.Proceeding, asset, null, ContainerType.None, false);
                var data = new AssessmentItemData(item, number, "Karte " + number, "", null, true, true);
                item.Add(data);
                Ui.Facade.Save((IAssessmentItemBase)item);
                Ui.Facade.Save(data);
                return item;
            })).ToArray();
            var form = ManagementSteps.ShowManagement(asset, steps.Assessment);
            var tab = Ui.Run(() => SelectTab(form, "Inventarkarten"), form);
            var list = Ui.Run(() => Ui.Find<ControlListNumberNameDescriptionObject>(tab, "_controlInventoryCards"), form);
            var fields = Ui.Run(() => Ui.Find<Lib.ControlNumberNameDescription>(tab, "_controlNumberNameDescription"), form);
            // Leaving K1 without a name makes the next change of selection ask about the unsaved
            // change.
            Ui.Run(() => { list.Selected = cards[0]; fields.ValueName = string.Empty; }, form);

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Inventarkarte", DialogResult.OK)))
            {
                // The selection is posted instead of run, because the change blocks on the modal
                // message box. A Ui.Run would wait for a box that only the answerer closes.
                Ui.Post(() => list.Selected = cards[1]);
                Ui.WaitUntil(() => answerer.Done, "Frage");
            }

            // After OK discards the changes, the fields must hold K2's number and name ("K2 Karte
            // K2"), not K1's emptied values.
            Assert.AreEqual("K2 Karte K2", Ui.Run(() => fields.ValueNumber + " " + fields.ValueName, form));
            Ui.Run(form.Close, form);
        }

        /// <summary>
        /// 189: the context function of an asset shows the open items of its proceeding's
        /// monitoring account with their balances.
        /// </summary>
        [TestMethod]
        public void AccountMonitoring_ShowsTheOpenInvoicesOfTheProceeding()
        {
            var steps = AssetSteps.Create("2633");
            var asset = steps.CreateAsset("O1", 100m, new DateTime(2024, 1, 1), LINEAR, 10, 0);
            // Books an open item of 750 on the acquisitions' monitoring account on 1 February
            // 2024, on top of the asset's own acquisition of 100.
            steps.BookInvoice("R2633", 750m, new DateTime(2024, 2, 1));
            // The snapshot of open forms lets WaitForForm pick out the window opened by the click,
            // ignoring any monitoring window that was already open.
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

            ManagementSteps.ClickInManagement(steps, asset, "Bewirtschaftungskonto nac&hhalten...");

            var form = (FormAccountMonitoring)Ui.WaitForForm(f => f is FormAccountMonitoring && !open.Contains(f), () => ProgramWithDatabase.Failure);
            try
            {
                var monitoring = Ui.Run(() => steps.Configuration(AccountConfigurationType.Acquisition).AccountContra);
                // The window lists open items only after an account is chosen, so the monitoring
                // account is selected before the grid is waited on.
                Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAccounts").Selected = monitoring, form);
                var grid = Ui.Run(() => Ui.Find<ControlSubtotalGrid>(form, "_grid"), form);
                Ui.WaitUntil(() => Ui.Run(() => grid.HasData, form), "Offene Posten:\n" + ProgramWithDatabase.Failure);
                var rows = Ui.Run(() => grid.GetDisplayed().Where(r => !r.IsSumRow)
                    .Select(r => r.Number + " " + string.Join(" ", r.Values.Values.Select(v => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)))).ToArray(), form);
                Assert.IsTrue(rows.Any(r => r.StartsWith("R2633 750.00")), string.Join("; ", rows));
            }
            finally
            {
                // The window is closed in finally so a failed assertion does not leave it open for
                // later tests.
                Ui.Run(form.Close, form);
            }
        }

        /// <summary>
        /// 163: the context function of a proceeding in the preferences creates an account
        /// configuration under the name entered, with its internal and monitoring accounts.
        /// </summary>
        [TestMethod]
        public void CreateAccountConfiguration_CreatesTheConfigurationWithItsAccounts()
        {
            var steps = AssetSteps.Create("2636");
            var status = string.Empty;

            PreferencesSteps.Click(steps.Proceeding, "Kontenkonfiguration anlegen...", DialogAnswerer.Dialog<FormCreateAccountConfiguration>(form =>
            {
                Ui.Find<TextBox>(form, "_textBoxName").Text = "Umbuchungen";
                // The status is captured inside the handler, because the form is gone once the
                // dialog is answered.
                status = form.CanAcceptDialog + " " + form.Status;
            }));

            StringAssert.StartsWith(status, "True");
            Func<IAccountConfiguration> created = () => Ui.Run(() => steps.Proceeding.GetAvailableAccountConfigurations().SingleOrDefault(c => c.Name == "Umbuchungen"));
            Ui.WaitUntil(() => created() != null, "Kontenkonfiguration");
            // The expected text says both the internal and the contra account come out as number
            // 501, the internal one named after the configuration, with monitoring on.
            Assert.AreEqual("501 Umbuchungen; 501 True", Ui.Run(() => created().AccountDegreeInternal.Number + " " + created().AccountDegreeInternal.Name + "; "
                + created().AccountContra.Number + " " + created().HasAccountMonitoring));
        }

        /// <summary>
        /// 163 with 386's navigator: with "periodische Wertänderungen" ticked the contra account
        /// is of a type without monitoring, so the monitoring type (which the dialog refuses) is no
        /// longer offered; the configuration is created with the contra account chosen and shows
        /// under its proceeding.
        /// </summary>
        [TestMethod]
        public void CreateAccountConfiguration_WithPeriodicalChanges_TakesAContraAccountOfAnOfferedType()
        {
            var steps = AssetSteps.Create("2637");
            var offered = string.Empty;
            var status = string.Empty;

            PreferencesSteps.Click(steps.Proceeding, "Kontenkonfiguration anlegen...", form =>
            {
                // Returning false lets the handler pass over other forms until the create dialog
                // appears; true marks it as handled.
                if (!(form is FormCreateAccountConfiguration dialog))
                {
                    return false;
                }
                Ui.Find<TextBox>(dialog, "_textBoxName").Text = "Wertänderungen";
                Ui.Find<CheckBox>(dialog, "_checkBoxPeriodicalCommitment").Checked = true;
                Ui.Find<RadioButton>(dialog, "_radioButtonDebit").PerformClick();
                var types = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxAccountType");
                offered = string.Join(", ", types.GetValues().Select(t => t.Name));
                types.Selected = types.GetValues().FirstOrDefault(t => t.Name == "Sachkonten");
                var accounts = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxAccount");
                accounts.Selected = accounts.GetValues().FirstOrDefault(a => a.Number == "1200");
                status = dialog.CanAcceptDialog + " " + dialog.Status;
                // A dialog that refuses is cancelled, not left open, so the test goes on to the
                // assertion on status, which then shows the dialog's reason.
                if (dialog.CanAcceptDialog)
                {
                    dialog.AcceptButton.PerformClick();
                }
                else
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
                return true;
            });

            StringAssert.Contains(offered, "Sachkonten");
            // With periodic changes ticked, the type that carries monitoring must not be offered
            // at all.
            Assert.IsFalse(offered.Contains("Erfassungskonten"), offered);
            StringAssert.StartsWith(status, "True", status);
            // Reopens the preferences and selects the new configuration. Its node must hang under
            // proceeding "01", which is the creator's own number when Create gets none, with
            // contra account 1200 and periodic changes on.
            PreferencesSteps.Edit((dialog, tree) => Assert.AreEqual("Wertänderungen under 01; 1200 True", Ui.Run(() =>
            {
                var created = steps.Proceeding.GetAvailableAccountConfigurations().Single(c => c.Name == "Wertänderungen");
                tree.Select(created);
                var node = Ui.Find<TreeView>(tree, "_treeView").SelectedNode;
                return node.Text + " under " + ((IProceeding)node.Parent.Tag).Number + "; " + created.AccountContra.Number + " " + created.HasPeriodicalCommitment;
            }, dialog)));
        }

        /// <summary>
        /// 183, 184: the change logs of the fixed assets list the creation of an asset, its
        /// depreciation basis, the account and function configurations and the proceeding.
        /// </summary>
        [TestMethod]
        public void History_ListsTheCreationsOfTheAssetsAndTheirConfiguration()
        {
            var steps = AssetSteps.Create("2635");
            var asset = steps.CreateAsset("V1", 300m, new DateTime(2024, 1, 1), LINEAR, 3, 0);
            var configuration = steps.Configuration(AccountConfigurationType.Depreciation);
            var asked = Ui.Run(() => new object[]
            {
                asset, asset.GetChangeInValueBase(steps.Assessment), configuration, configuration.GetAvailableFunctionConfigurations().First(), steps.Proceeding,
            });

            // Only history plugins in the GARVALIA.History namespace count, ordered by caption
            // with ordinal comparison so the order does not depend on culture. Each plugin
            // searches every object with no further filters, and the distinct message types it
            // finds are joined.
            var found = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Where(p => p.GetType().Namespace.StartsWith("BellaZo.GARVALIA.History"))
                .OrderBy(p => p.Caption, StringComparer.Ordinal)
                .Select(p => p.Caption + ": " + string.Join(" ", asked.SelectMany(o => p.Search(null, null, null, o)).Select(m => m.Type).Distinct())).ToArray());

            // The comparison is exact and ordered, so a plugin of that namespace that finds
            // nothing yields "Caption: " and fails the test, as does any extra type.
            CollectionAssert.AreEqual(new[]
            {
                "Abschreibungsgrundlagen: Create", "Anlagen: Create", "Funktionskonfigurationen: Create", "Kontenkonfigurationen: Create", "Verfahren: Create",
            }, found, string.Join("\n", found));
        }

        /// <summary>
        /// The proceeding holds supplements closed in parallel: its page in the preferences
        /// (System > Einstellungen, "Anlagenbuchhaltung", the proceeding's node), confirmed with OK.
        /// </summary>
        private static void WithParallelClosing(AssetSteps steps) => PreferencesSteps.Edit((dialog, tree) => Ui.Run(() =>
        {
            // Selecting the proceeding in the tree shows its page as the selected tab of the
            // dialog's tab control.
            tree.Select(steps.Proceeding);
            var page = Ui.Find<TabControl>(dialog, "_tabControl").SelectedTab;
            Ui.Find<CheckBox>(page, "_checkBoxHasContainerParallelClosing").Checked = true;
            Ui.Find<TextBox>(page, "_textBoxNameContainerParallelClosing").Text = "Parallelabschluss";
        }, dialog));

        /// <summary>
        /// Must be called on the form's thread, which is why callers wrap it in Ui.Run. Single
        /// throws if no tab, or more than one, has the text.
        /// </summary>
        private static TabPage SelectTab(Form form, string text)
        {
            var tabs = Ui.Find<TabControl>(form, "_tabControl");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == text);
            return tabs.SelectedTab;
        }
    }
}
