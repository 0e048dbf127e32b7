/*
 * Shows the current plan's periods in a ControlPeriods control, saves the user's edits to them,
 * and runs three commands that rebuild them: compress, expand and adjust. FillControl loads the
 * plan's periods into the control, and IsModified and the override Save compare the control's list
 * with the plan's to find what to create and delete. Each command asks for confirmation, gets a
 * PeriodsChangerResult from PeriodsChanger, checks the result's shape, and saves it in one
 * repeater run. After a successful save it reloads the control through Update. PrepareControl
 * attaches the control's event handlers and UnPrepareControl detaches the same four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Budget.EditPeriods.Properties;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.EditPeriods
{
    public sealed class PluginEditPeriods : TemplatePluginControlContext<IPlan, ControlPeriods>, BellaZo.Budget.Lib.IPluginControl
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Set only while Update refills the control, so that IsModified reports no change for the
        /// reload.
        /// </summary>
        private bool _supressModified;

        public PluginEditPeriods()
        {
            Caption = Resources.Caption;
            Rank = 2;
            HelpTopic = "330.html#c1276";
        }

        protected override void DefineAccess()
        {
            // These keys are the ones PrepareControl checks when it sets the control's rights.
            DefineAccess("accounting/budget/edit_periods", Resources.AccessCaption, Resources.AccessDescription);
            DefineAccess("accounting/budget/adjust_periods", Resources.AccessCaptionAdjustPeriods, Resources.AccessDescriptionAdjustPeriods);
        }

        protected override void FillControl()
        {
            BaseControl.Clear();
            BaseControl.AddPeriods(CurrentPeriods());
        }

        protected override void PrepareControl()
        {
            // The first flag is the edit right and the second is the adjust right.
            BaseControl.SetRights(PluginAuth.Access("accounting/budget/edit_periods"), PluginAuth.Access("accounting/budget/adjust_periods"));
            BaseControl.Changed += BaseControl_Changed;
            BaseControl.DemandAdjustPeriods += BaseControl_DemandAdjustPeriods;
            BaseControl.DeamndExpandPeriod += BaseControl_DemandExpandPeriod;
            BaseControl.DeamndCompressPeriods += BaseControl_DemandCompressPeriods;
        }

        private void BaseControl_DemandCompressPeriods(object sender, TypedEventArgs<DatePeriod[]> e)
        {
            if (MessageBox.Show(GetQuestionTextCompressPeriods(e.Argument), Resources.MessageCaptionAdjustPeriods, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Save runs only if both shape checks pass, because && short-circuits: more than one
            // period deleted and exactly one created.
            var result = new PeriodsChanger(Current).Compress(e.Argument);

            if (result.PeriodsToDelete.AreMultiple() && result.PeriodsToCreate.IsSingle() && Save(result))
            {
                Update();
                    MessageBox.Show(GetMessageTextCompressPeriods(e.Argument), Resources.MessageCaptionAdjustPeriods);
            }
        }

        private static string GetMessageTextCompressPeriods(DatePeriod[] periods)
        {
            return string.Format(
                Resources.MessageTextCompressPeriods,
                periods.Length,
                periods.First().Begin.ToShortDateString(),
                periods.Last().End.ToShortDateString());
        }

        private void BaseControl_DemandExpandPeriod(object sender, TypedEventArgs<DatePeriod> e)
        {
            if (MessageBox.Show(GetQuestionTextExpandPeriod(e.Argument), Resources.MessageCaptionAdjustPeriods, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            var expandedPeriod = e.Argument;

            var result = new PeriodsChanger(Current).Expand(expandedPeriod);

            // The reverse of compress: the result must delete one period and create several,
            // otherwise nothing is saved and no message appears.
            if (result.PeriodsToDelete.IsSingle() && result.PeriodsToCreate.AreMultiple() && Save(result))
            {
                Update();
                MessageBox.Show(GetMessageTextExpandPeriod(expandedPeriod, result), Resources.MessageCaptionAdjustPeriods);
            }
        }

        private static string GetQuestionTextCompressPeriods(DatePeriod[] periods)
        {
            return string.Format(
                Resources.QuestionTextCompressPeriods,
                periods.Length,
                periods.First().Begin.Date.ToShortDateString(),
                periods.Last().End.Date.ToShortDateString(),
                Resources.SaveActionName
                );
        }

        private static string GetQuestionTextExpandPeriod(DatePeriod toExpand)
        {
            return string.Format(
                Resources.QuestionTextExpandPeriod,
                toExpand,
                toExpand.Begin.NumberOfMonth(toExpand.End)
                );
        }

        private static string GetMessageTextExpandPeriod(DatePeriod toExpand, PeriodsChangerResult result)
        {
            return string.Format(
                Resources.MessageTextExpandPeriod,
                toExpand.Begin.NumberOfMonth(toExpand.End),
                toExpand,
                result.PeriodsToCreate.Length,
                result.LimitsToCreate.Length,
                result.PeriodsToCreate.First().Begin
                );
        }

        private void BaseControl_Changed(object sender, System.EventArgs e)
        {
            // Passes !Modified, so the action buttons are enabled only when the control matches
            // the stored periods.
            BaseControl.SetEnabledActionButtons(!Modified);
        }

        protected override void UnPrepareControl()
        {
            BaseControl.DeamndCompressPeriods -= BaseControl_DemandCompressPeriods;
            BaseControl.DeamndExpandPeriod -= BaseControl_DemandExpandPeriod;
            BaseControl.DemandAdjustPeriods -= BaseControl_DemandAdjustPeriods;
            BaseControl.Changed -= BaseControl_Changed;
        }

        private void BaseControl_DemandAdjustPeriods(object sender, EventArgs e)
        {
            // With a single open period the command does nothing and no dialog opens.
            if (Current.HasSingleOpenPeriod)
                return;

            var dialog = new FromDialogAdjustPeriods();
            // The dialog starts at the Begin of the earliest available closed period.
            dialog.Initialize(Current.GetAvailableClosedPeriodsAscending().First().Begin);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var result = new PeriodsChanger(Current).Adjust(dialog.FirstClosedPeriodBegin);

                // A result that deletes no period is not saved and shows no message.
                if (result.PeriodsToDelete.Any() && Save(result))
                {
                    Update();
                    MessageBox.Show(GetMessageTextAdjustPeriods(result), Resources.MessageCaptionAdjustPeriods);
                }
            }
        }

        private static string GetMessageTextAdjustPeriods(PeriodsChangerResult result)
        {
            return string.Format(
                Resources.MessageTextAdjustPeriods,
                result.PeriodsToCreate.Length,
                result.LimitsToCreate.Length
                );
        }

        private void Update()
        {
            // try/finally resets the flag even if FillControl throws, so later edits are still
            // detected.
            try
            {
                _supressModified = true;
                FillControl();
            }
            finally
            {
                _supressModified = false;
            }
        }

        protected override bool IsModified()
        {
            // Returns false while the flag is set. Otherwise it compares the plan's periods with
            // the control's periods using SetEquals and reports a change when they differ.
            return !_supressModified && !
                CurrentPeriods().SetEquals(BaseControl.GetPeriods());
        }

        private bool Save(PeriodsChangerResult periodsChangerResult)
        {
            // New periods and their limits are saved before the replaced periods are deleted, all
            // inside one Start call. Its boolean result decides whether the caller refreshes and
            // reports.
            return GetTransactionRepeater().Start(() =>
            {
                PluginModelFacade.Save(periodsChangerResult.PeriodsToCreate);
                PluginModelFacade.Save(periodsChangerResult.LimitsToCreate);
                PluginModelFacade.Delete(periodsChangerResult.PeriodsToDelete);
            });
        }

        private IPluginTransactionRepeater GetTransactionRepeater()
        {
            // Every save uses a clone of the repeater, named with SaveActionName.
            return PluginTransactionRepeater.Clone(Resources.SaveActionName);
        }

        protected override void Save()
        {
            // Both lists are built before Start, so the lambda works on these copies and not on
            // live queries. For example, if the plan holds January and February and the control
            // holds February and March, March is saved and January is deleted.
            var toSave = GetNewPeriods().ToList();
            var toDelete = GetRemovedPeriods().ToList();

            GetTransactionRepeater().Start(() => PluginModelFacade.SaveAndDelete(toSave, toDelete));
        }

        private static DatePeriod AsDatePeriod(IPeriod period)
        {
            return new DatePeriod(period.Begin, period.End);
        }

        private IPeriod AsPlanPeriod(DatePeriod datePeriod)
        {
            // New periods are bound to Current, the plan being edited.
            return new Period(Current, datePeriod.Begin, datePeriod.End);
        }

        private IEnumerable<DatePeriod> CurrentPeriods()
        {
            return Current.GetAvailablePeriods().Select(AsDatePeriod).ToList();
        }

        private IEnumerable<IPeriod> GetNewPeriods()
        {
            // Except finds periods in the control but not in the plan, using DatePeriod equality,
            // then turns them into plan periods.
            return BaseControl.GetPeriods().ToList().Except(CurrentPeriods()).Select(AsPlanPeriod);
        }

        private IEnumerable<IPeriod> GetRemovedPeriods()
        {
            var periods = Current.GetAvailablePeriods().ToList();
            var datePeriods = BaseControl.GetPeriods().ToList();

            // Plan periods are turned into DatePeriods so they can be matched against the
            // control's list, and any plan period not found there is returned for deletion.
            return periods.Where(p => !datePeriods.Contains(AsDatePeriod(p)));
        }
    }
}
