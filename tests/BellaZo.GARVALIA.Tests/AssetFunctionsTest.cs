using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalanceList;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.CreateFunctionConfiguration;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.Management;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The asset management window and the context functions on assets, their
    /// depreciation bases, accounts and proceedings, as the user reaches them.
    /// </summary>
    [TestClass]
    public class AssetFunctionsTest
    {
        private const string LINEAR = "d75016eb-7cef-4000-a6ac-aad558c9ef2c";

        /// <summary>
        /// 188 with its tabs (156, 178, 181): the window shows the asset of the
        /// proceeding selected, its tabs in the assessment and on the balances tab its value.
        /// </summary>
        [TestMethod]
        public void Management_ShowsTheAssetWithItsTabs()
        {
            var steps = AssetSteps.Create("2620");
            var asset = steps.CreateAsset("M1", 700m, new DateTime(2024, 2, 1), LINEAR, 10, 0);

            var form = ManagementSteps.ShowManagement(asset, steps.Assessment);

            Assert.AreSame(steps.Proceeding, Ui.Run(() => form.SelectedProceeding, form));
            Assert.AreEqual("M1", Ui.Run(() => form.ValueNumber, form));
            var tabs = Ui.Run(() => Ui.Find<TabControl>(form, "_tabControl").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray(), form);
            CollectionAssert.IsSubsetOf(new[] { "Salden", "Abschreibungsgrundlage", "Buchhaltungsgrad-Bildschirm bearbeiten" }, tabs, string.Join(", ", tabs));
        }

        /// <summary>
        /// 190: an asset taken over by a migration shows the data it carried over on a tab of its
        /// own.
        /// </summary>
        [TestMethod]
        public void MigrationAdditionalData_ShowsTheMigratedDataOfTheAsset()
        {
            var steps = AssetSteps.Create("2629");
            var asset = steps.CreateAsset("G1", 300m, new DateTime(2024, 1, 1), LINEAR, 3, 0);
            ProgramSteps.Save(() => Ui.Facade.Save(new AssessmentItemData(asset, "G1", "Anlage G1", "", "{\"Location\":\"Halle 3\"}")));

            var form = ManagementSteps.ShowManagement(asset, steps.Assessment);

            var items = Ui.Run(() =>
            {
                var tabs = Ui.Find<TabControl>(form, "_tabControl");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Migrationsdaten");
                return Ui.Find<ListView>(tabs.SelectedTab, "_listViewData").Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(i => i.Text).ToArray();
            }, form);
            CollectionAssert.Contains(items, "Halle 3", string.Join(", ", items));
        }

        /// <summary>
        /// 172: a proceeding without assets is deleted from its node in the preferences after the
        /// question.
        /// </summary>
        [TestMethod]
        public void DeleteProceeding_DeletesAProceedingWithoutAssets()
        {
            var steps = AssetSteps.Create("2621", "P2621");

            PreferencesSteps.Click(steps.Proceeding, "Verfahren löschen", DialogAnswerer.MessageBox("Verfahren löschen", DialogResult.Yes));

            Ui.WaitUntil(() => Ui.Run(() => steps.Proceeding.IsDeleted), "Verfahren gelöscht");
        }

        /// <summary>
        /// 170: an asset without bookings is deleted with its account after the question.
        /// </summary>
        [TestMethod]
        public void DeleteAssessmentItem_DeletesAnAssetWithoutBookings()
        {
            var steps = AssetSteps.Create("2622");
            var asset = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItem(steps.Proceeding, null, "D1", "Anlage D1", "",
                steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First(), ContainerType.Main, false));

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Anlage löschen", DialogResult.Yes)))
            {
                ManagementSteps.ClickInManagement(steps, asset, "Anlage löschen");
                Ui.WaitUntil(() => answerer.Done, "Frage");
            }

            Ui.WaitUntil(() => Ui.Run(() => asset.IsDeleted), "Anlage gelöscht");
            Assert.IsFalse(Ui.Run(() => steps.Proceeding.GetAvailableAssessmentItems().Any(ai => ai.Number == "D1")));
        }

        /// <summary>
        /// 171: the depreciation basis of an asset in the assessment is deleted after the question.
        /// </summary>
        [TestMethod]
        public void DeleteChangeInValueBase_DeletesTheBasisInTheAssessment()
        {
            var steps = AssetSteps.Create("2623");
            var asset = steps.CreateAsset("B1", 600m, new DateTime(2024, 1, 1), LINEAR, 6, 0);

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Abschreibungsgrundlage löschen", DialogResult.OK)))
            {
                ManagementSteps.ClickInManagement(steps, asset, "Abschreibungsgrundlage löschen");
                Ui.WaitUntil(() => answerer.Done, "Frage");
            }

            Ui.WaitUntil(() => !Ui.Run(() => asset.HasChangeInValueBase(steps.Assessment)), "Grundlage gelöscht");
        }

        /// <summary>
        /// 201: "Anlage anzeigen" on the row of an asset's account in Berichte > Saldenliste shows
        /// the asset in the management window.
        /// </summary>
        [TestMethod]
        public void ShowAssessmentItem_ShowsTheAssetOfTheAccount()
        {
            var steps = AssetSteps.Create("2624");
            var asset = steps.CreateAsset("S1", 500m, new DateTime(2024, 3, 1), LINEAR, 5, 0);
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

            // Kontenverwaltung leaves the proceedings' (managed) account types out; the trial
            // balance's rows of accounts offer the function.
            Ui.ClickMenu("Berichte", "Saldenliste...");
            var list = (FormBalanceList)Ui.WaitForForm(f => f is FormBalanceList && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                list.MandatoryClient = steps.Chart.Client;
                list.Begin = new DateTime(2024, 3, 1);
                list.End = new DateTime(2024, 3, 31);
                Ui.Find<Button>(list, "_buttonExecute").PerformClick();
            }, list);
            Base.Tests.ContextMenu.Click(Base.Tests.ContextMenu.Select(Ui.Run(() => Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(list, "_grid"), list), "S1"), "Anlage anzeigen");

            Ui.WaitUntil(() => Ui.Run(() => Application.OpenForms.OfType<FormGeneralizedAssetsAccountingManagement>().Any(f => f.ValueNumber == "S1")), "Anlage S1 im Fenster");
            Ui.Run(list.Close, list);
        }

        /// <summary>
        /// 197 with its editors (176, 179, 180): the preferences page (System > Einstellungen,
        /// "Anlagenbuchhaltung") lists the proceedings with their account and function
        /// configurations; a proceeding chosen shows its editor.
        /// </summary>
        [TestMethod]
        public void Preferences_ListTheProceedingsWithTheirEditors()
        {
            var steps = AssetSteps.Create("2627", "P2627");
            string[] tabs = null;

            PreferencesSteps.Edit((dialog, tree) => tabs = Ui.Run(() =>
            {
                Assert.IsTrue(tree.Contains(steps.Proceeding) && tree.Contains(steps.Configuration(AccountConfigurationType.Depreciation)));
                tree.Select(steps.Proceeding);
                return Ui.Find<TabControl>(Ui.Find<TabControl>(dialog, "_tabControl").SelectedTab, "_tabControl").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
            }, dialog));

            CollectionAssert.Contains(tabs, "Verfahren", string.Join(", ", tabs));
        }

        /// <summary>
        /// 164: Verwaltung > Neu > Anlage anlegen... (the management window's menu) creates an
        /// asset of the proceeding the window shows, with its account.
        /// </summary>
        [TestMethod]
        public void CreateAssessmentItem_CreatesAnAssetOfTheWindowsProceeding()
        {
            var steps = AssetSteps.Create("2628");
            var form = ManagementSteps.ShowManagement(steps.CreateAsset("N0", 100m, new DateTime(2024, 1, 1), LINEAR, 10, 0), steps.Assessment);
            try
            {
                ManagementSteps.CreateAsset(steps, form, "N1");
            }
            finally
            {
                Ui.Run(form.Close, form);
            }

            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IAssessmentItemBase>().Any(ai => ai.Proceeding == steps.Proceeding && ai.Number == "N1" && ai.MainAccount != null)), "Anlage N1");
        }

        /// <summary>
        /// 167: Verwaltung > Neu > Inventarkarte anlegen... (the management window's menu) creates
        /// an inventory card (no account of its own) under an exclusive asset of the window's
        /// proceeding.
        /// </summary>
        [TestMethod]
        public void CreateInventoryCard_CreatesACardUnderTheExclusiveAsset()
        {
            var steps = AssetSteps.Create("2629");
            var asset = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItem(steps.Proceeding, null, "E0", "Anlage E0", "",
                steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First(), ContainerType.Main, true));
            var window = ManagementSteps.ShowManagement(asset, steps.Assessment);

            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<CreateInventoryCard.FormCreateInventoryCard>(form =>
            {
                var fields = form.Controls.Find("_controlNumberNameDescription", true).OfType<Lib.ControlNumberNameDescription>().First();
                fields.ValueNumber = "K1";
                fields.ValueName = "Karte K1";
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAssessmentItems").Selected = (INumberNameDescriptionObject)asset;
            })))
            {
                Ui.ClickMenu("Verwaltung", "Neu", "Inventarkarte anlegen...");
                Ui.WaitUntil(() => answerer.Done, "Dialog");
            }
            Ui.Run(window.Close, window);

            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IAssessmentItemBase>().Any(ai => ai.Number == "K1" && ai.IsExclusiveInventoryCard && ai.ParentAssessmentItem == asset)), "Karte K1");
        }

        /// <summary>
        /// 154: the context function of an asset in the assessment opens the account report of
        /// its account.
        /// </summary>
        [TestMethod]
        public void AssessmentItemAccount_OpensTheReportOfTheAssetsAccount()
        {
            var steps = AssetSteps.Create("2625");
            var asset = steps.CreateAsset("K1", 400m, new DateTime(2024, 4, 1), LINEAR, 4, 0);
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

            ManagementSteps.ClickInManagement(steps, asset, "Konto anzeigen");

            var form = Ui.WaitForForm(f => !open.Contains(f) && f.GetType().Name == "FormAccount", () => ProgramWithDatabase.Failure);
            Ui.Run(form.Close, form);
        }
    }
}
