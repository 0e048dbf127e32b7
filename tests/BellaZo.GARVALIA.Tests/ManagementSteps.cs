using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.AccountMonitoringBooking;
using BellaZo.GARVALIA.AssetHistorySheet;
using BellaZo.GARVALIA.ChangeInValueBaseAssignment;
using BellaZo.GARVALIA.ChangeInValuePersistence;
using BellaZo.GARVALIA.CreateAssessmentItem;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.Management;
using BellaZo.GARVALIA.ManagementAccountMonitoring;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The steps of the asset management tests as the user takes them: context functions clicked in a
    /// context menu of objects, the dialogs of the jobs filled and accepted, the management
    /// window and the asset history sheet shown and read.
    /// </summary>
    internal static class ManagementSteps
    {
        /// <summary>
        /// The management window on the proceeding and assessment of the steps, the item's node
        /// selected (as a right-click selects it) and the entry of its own context menu clicked;
        /// the click is posted, since the entry may open a dialog.
        /// </summary>
        internal static void ClickInManagement(AssetSteps steps, IAssessmentItemBase item, string caption)
        {
            var form = OpenManagement(steps);
            var tree = Ui.Run(() => Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTreeViewAssessmentItems"), form);
            Ui.WaitUntil(() => Ui.Run(() => tree.Contains(item), form), item + " im Baum");
            Ui.Run(() => tree.Select(item), form);
            Base.Tests.ContextMenu.Click(tree, caption);
        }

        /// <summary>
        /// 153 on the invoice's row in the account monitoring window (Verwaltung >
        /// Bewirtschaftungskonto nachhalten..., the proceeding and its monitoring account chosen):
        /// the activation; a new asset of the number takes the amount on the day.
        /// </summary>
        internal static IAssessmentItem Activate(AssetSteps steps, IOpenItemAccount openItem, string number, decimal amount, DateTime date)
        {
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            OpenManagement(steps);
            Ui.ClickMenu("Verwaltung", "Bewirtschaftungskonto nachhalten...");
            var monitoring = (FormAccountMonitoring)Ui.WaitForForm(f => f is FormAccountMonitoring && !open.Contains(f), () => ProgramWithDatabase.Failure);
            var grid = Ui.Run(() =>
            {
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(monitoring, "_comboBoxProceeding").Selected = steps.Proceeding;
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(monitoring, "_comboBoxAccounts").Selected = steps.Configuration(AccountConfigurationType.Acquisition).AccountContra;
                return Ui.Find<ControlSubtotalGrid>(monitoring, "_grid");
            }, monitoring);
            Ui.WaitUntil(() => Ui.Run(() => grid.HasData, monitoring), "Offene Posten:\n" + ProgramWithDatabase.Failure);
            var rows = Ui.Run(() => All(grid).OfType<C1FlexGrid>().First(), monitoring);
            Base.Tests.ContextMenu.Click(Base.Tests.ContextMenu.Select(rows, Ui.Run(() => openItem.Number)), "Offenen Posten aktivieren");
            var form = (FormAccountMonitoringBooking)Ui.WaitForForm(f => f is FormAccountMonitoringBooking && !open.Contains(f), () => ProgramWithDatabase.Failure);
            try
            {
                Ui.Run(() =>
                {
                    Ui.Find<RadioButton>(form, "_radioButtonNew").Checked = true;
                    var classes = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAccountClass");
                    classes.Selected = steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First();
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAssessmentSchema").Selected = steps.Assessment;
                    Ui.Find<ComboBoxMelnoFen>(form, "_comboBoxFunctionConfiguration").Selected = steps.Configuration(AccountConfigurationType.Acquisition).GetAvailableFunctionConfigurations().First();
                    Ui.Find<ControlAccountingAmount>(form, "_controlAccountingAmount").Value = amount;
                    Ui.Find<ControlDatePicker>(form, "_controlDatePickerAccountingDate").Date = date;
                    Ui.Find<TextBox>(form, "_textBoxAccountingText").Text = "Aktivierung " + number;
                    // The number and name last: choosing the assessment suggests the next number.
                    var preselection = Ui.Find<ControlAssessmentItemPreSelection>(form, "_controlAssessmentItemPreSelection");
                    foreach (var fields in preselection.Controls.Find("_controlNumberNameDescription", true).OfType<Lib.ControlNumberNameDescription>())
                    {
                        fields.ValueNumber = number;
                        fields.ValueName = "Anlage " + number;
                    }
                }, form);
                var book = Ui.Run(() => Ui.Find<Button>(form, "_buttonBookFinish"), form);
                Assert.IsTrue(Ui.Run(() => book.Enabled, form), Ui.Run(() => form.Status, form));
                // The window opens within the main window, and its own button shows whole.
                Ui.ClickShown(book);
                Func<IAssessmentItem> created = () => Ui.Run(() => Ui.Facade.GetAvailable<IAssessmentItemBase>().OfType<IAssessmentItem>().SingleOrDefault(ai => ai.Proceeding == steps.Proceeding && ai.Number == number));
                Ui.WaitUntil(() => created() != null, "Anlage " + number + ": " + Ui.Run(() => form.Status));
                return created();
            }
            finally
            {
                Ui.Run(() => { if (!form.IsDisposed) form.Close(); });
                Ui.Run(monitoring.Close, monitoring);
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// 160 from the asset's node in the management window: the proceeding's first depreciation
        /// method from the day over the months.
        /// </summary>
        internal static void AssignBasis(AssetSteps steps, IAssessmentItem asset, DateTime begin, short periods)
        {
            var form = OpenManagement(steps);
            try
            {
                AssignBasis(form, asset, begin, periods, Ui.Run(() => steps.Configuration(AccountConfigurationType.Depreciation).GetAvailableFunctionConfigurations().First().PluginId), 0);
            }
            finally
            {
                Ui.Run(form.Close, form);
            }
        }

        /// <summary>
        /// 199: the sheet of the proceeding in the assessment for the period (booked data): per
        /// asset its number, acquisition, depreciation in the period, book values at begin and end.
        /// </summary>
        internal static string[] ReadSheet(AssetSteps steps, DateTime begin, DateTime end, bool expected = false)
        {
            var form = OpenSheet(steps, begin, end, expected);
            try
            {
                return Report(form);
            }
            finally
            {
                Ui.Run(form.Close, form);
            }
        }

        /// <summary>
        /// Berichte > Bilanzverzeichnis with the proceeding, the assessment, the basis (expected:
        /// "Erwartung", the booked and the projected circles; else "Ist") and the period chosen.
        /// </summary>
        internal static FormAssetHistorySheet OpenSheet(AssetSteps steps, DateTime begin, DateTime end, bool expected)
        {
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            Ui.ClickMenu("Berichte", "Bilanzverzeichnis");
            var form = (FormAssetHistorySheet)Ui.WaitForForm(f => f is FormAssetHistorySheet && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                var selector = Ui.Find<ControlSelector>(form, "_controlSelector");
                selector.SelectProceeding = steps.Proceeding;
                selector.SelectedAssessmentSchema = steps.Assessment;
                Ui.Find<RadioButton>(selector, expected ? "_radioButtonBoth" : "_radioButtonReal").PerformClick();
                var period = Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker");
                period.Begin = begin;
                period.End = end;
            }, form);
            return form;
        }

        /// <summary>
        /// "Bestandsbewegungen": per asset of the sheet its number, acquisition, depreciation in
        /// the period, book values at begin and end, once the sheet is made.
        /// </summary>
        internal static string[] Report(FormAssetHistorySheet form)
        {
            Ui.Post(() => Ui.Find<ToolStrip>(form, "_toolStrip").Items["_toolStripButtonReport"].PerformClick());
            var grid = Ui.Run(() => Ui.Find<C1FlexGrid>(form, "_grid"), form);
            Ui.WaitUntil(() => Ui.Run(() => !form.Updating && grid.Rows.Count > grid.Rows.Fixed, form), "Anlagenspiegel");
            return Ui.Run(() => Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].UserData is IAccount)
                .Select(r => string.Join(" ", new[] { grid[r, 0].ToString() }.Concat(new[] { 3, 7, 8, 9 }.Select(c => ((decimal)grid[r, c]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)))))
                .ToArray(), form);
        }

        /// <summary>
        /// Buchhaltung > the asset management window, on the proceeding of the steps and their
        /// assessment.
        /// </summary>
        internal static FormGeneralizedAssetsAccountingManagement OpenManagement(AssetSteps steps)
        {
            var plugin = MicroKernel.Singleton.GetPlugins<PluginGeneralizedAssetsAccountingManagement>().Single();
            Ui.ClickMenu("Buchhaltung", Ui.Shown(plugin.Caption));
            var form = (FormGeneralizedAssetsAccountingManagement)Ui.WaitForForm(f => f is FormGeneralizedAssetsAccountingManagement, () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxProceeding").Selected = steps.Proceeding;
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAssessmentSchema").Selected = steps.Assessment;
            }, form);
            Ui.WaitUntil(() => Ui.Run(() => form.SelectedProceeding == steps.Proceeding, form), "Verfahren gewählt");
            return form;
        }

        /// <summary>
        /// Verwaltung > Neu > Anlage anlegen... (the window's menu merged into the main menu): an
        /// asset of the number in the first class of the proceeding, which the window shows.
        /// </summary>
        internal static IAssessmentItem CreateAsset(AssetSteps steps, FormGeneralizedAssetsAccountingManagement form, string number)
        {
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormCreateAssessmentItem>(dialog =>
            {
                foreach (var fields in dialog.Controls.Find("_controlNumberNameDescription", true).OfType<Lib.ControlNumberNameDescription>())
                {
                    fields.ValueNumber = number;
                    fields.ValueName = "Anlage " + number;
                }
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxAccountClass").Selected = steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First();
            })))
            {
                Ui.ClickMenu("Verwaltung", "Neu", "Anlage anlegen...");
                Ui.WaitUntil(() => answerer.Done, "Anlage anlegen:\n" + ProgramWithDatabase.Failure);
            }
            Ui.WaitUntil(() => Ui.Run(() => form.ValueNumber == number, form), "Anlage " + number + " im Fenster");
            return Ui.Run(() => steps.Proceeding.GetAvailableAssessmentItems().Single(ai => ai.Number == number));
        }

        /// <summary>
        /// "Änderungen im Wert festlegen..." on the asset in the window's tree: the depreciation
        /// basis from the day over the periods by the function configuration of the working
        /// function, at the rate, once the dialog has found the starting amount. The captions of
        /// the methods the dialog offered are returned.
        /// </summary>
        internal static string[] AssignBasis(FormGeneralizedAssetsAccountingManagement form, IAssessmentItem asset, DateTime begin, short periods, string pluginId, short rate)
        {
            string[] offered = null;
            Func<Form, bool> answer = dialog =>
            {
                if (!(dialog is FormChangeInValueBaseAssignment))
                {
                    return false;
                }
                if (offered == null)
                {
                    var methods = Ui.Find<ComboBoxMelnoFen>(dialog, "_comboBoxChangeInValueMethod");
                    offered = methods.GetValues<IFunctionConfiguration>().Select(f => f.WorkingFunction.PluginId).ToArray();
                    Ui.Find<ControlDatePicker>(dialog, "_controlDatePickerBegin").Date = begin;
                    Ui.Find<NumericUpDown>(dialog, "_numericUpDownPeriods").Value = periods;
                    Ui.Find<NumericUpDown>(dialog, "_numericUpDownRatePercentage").Value = rate;
                    methods.Selected = methods.GetValues<IFunctionConfiguration>().First(f => f.WorkingFunction.PluginId == pluginId);
                    return false;
                }
                var ok = Ui.Find<Button>(dialog, "_buttonOK");
                if (!ok.Enabled)
                {
                    return false;
                }
                ok.PerformClick();
                return true;
            };
            using (var answerer = new DialogAnswerer(answer))
            {
                Ui.Run(() => Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTreeViewAssessmentItems").Select(asset), form);
                Base.Tests.ContextMenu.Click(Ui.Run(() => Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTreeViewAssessmentItems"), form), "Änderungen im Wert festlegen...");
                Ui.WaitUntil(() => answerer.Done, "Abschreibungsgrundlage:\n" + ProgramWithDatabase.Failure);
            }
            Ui.WaitUntil(() => Ui.Run(() => asset.HasChangeInValueBase(form.SelectedAssessmentSchema)), "Abschreibungsgrundlage gespeichert");
            return offered;
        }

        /// <summary>
        /// Verwaltung > Abschreibungen > Abschreibungen buchen: the depreciation of the proceeding's
        /// assets in the assessment booked up to the day, the question answered with yes.
        /// </summary>
        internal static void PersistFromMenu(AssetSteps steps, DateTime until)
        {
            using (var answerer = new DialogAnswerer(
                dialog =>
                {
                    if (!(dialog is FormChangeInValuePersistence))
                    {
                        return false;
                    }
                    var navigator = Ui.Find<ControlNavigatorProceedingAssessmentSchema>(dialog, "_controlNavigator");
                    navigator.SelectProceeding = steps.Proceeding;
                    navigator.SelectedAssessmentSchema = steps.Assessment;
                    var list = Ui.Find<ControlList>(dialog, "_controlListAssessmentItems");
                    list.SetChecked(list.GetValues<object>());
                    Ui.Find<ControlDatePicker>(dialog, "_controlDatePickerAccountingDate").Date = until;
                    Ui.Find<ControlDatePicker>(dialog, "_controlDatePickerDocumentDate").Date = until;
                    dialog.BeginInvoke(new MethodInvoker(Ui.Find<Button>(dialog, "_buttonOK").PerformClick));
                    return true;
                },
                question =>
                {
                    if (question is FormChangeInValuePersistence || question.Text != Ui.Shown(MicroKernel.Singleton.GetPlugins<PluginChangeInValuePersistence>().Single().Caption))
                    {
                        return false;
                    }
                    question.DialogResult = DialogResult.Yes;
                    return true;
                }))
            {
                Ui.ClickMenu("Verwaltung", "Abschreibungen", "Abschreibungen buchen");
                Ui.WaitUntil(() => answerer.Done, "Abschreibungen buchen:\n" + ProgramWithDatabase.Failure);
            }
        }

        /// <summary>
        /// The management window, shown for the asset in the assessment (as 201 and the asset's
        /// functions show it), once it shows the asset.
        /// </summary>
        internal static FormGeneralizedAssetsAccountingManagement ShowManagement(IAssessmentItemBase asset, Assessment assessment)
        {
            Ui.Run(() => MicroKernel.Singleton.GetPlugins<PluginGeneralizedAssetsAccountingManagement>().Single().Show(asset, assessment));
            var form = (FormGeneralizedAssetsAccountingManagement)Ui.WaitForForm(f => f is FormGeneralizedAssetsAccountingManagement, () => ProgramWithDatabase.Failure);
            Ui.WaitUntil(() => Ui.Run(() => form.ValueNumber == asset.Number, form), "Anlage " + asset.Number);
            return form;
        }
    }
}
