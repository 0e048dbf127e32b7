/*
 * Edits the change-in-value base of an assessment item under one assessment schema. Handle admits
 * only links whose item is an assessment item that already has such a base. FillControl loads that
 * base and the next period start into the control. Save packs the control's values into
 * ChangeInValueBaseData and saves them through the model facade inside the transaction repeater.
 * While the control is prepared, its demand for a starting amount is answered by summing the
 * item's balances and pushing the sum back into the control.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.GARVALIA.EditChangeInValueBase {
    public sealed class PluginEditChangeInValueBase : TemplatePluginControlContext<AssessmentItemAssessmentSchemaLink, ControlChangeInValueBase>, IAssessmentItemControlExtension {
        public PluginEditChangeInValueBase() {
            Caption = Properties.Resources.Caption;
            Rank = 6;
        }
        [Requirement]
        public IPluginBalancesSupplier PluginBalancesSupplier { get; set; }
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }
        protected override void ClearControl() {
            BaseControl.Clear();
        }
        protected override void DefineAccess() {
            DefineAccess(@"accounting/garvalia/b-management/b-assessment_item",
                Properties.Resources.AccessCaptionBase);
            DefineAccess(@"accounting/garvalia/b-management/b-assessment_item/b-edit",
                Properties.Resources.AccessCaption,
                Properties.Resources.AccessDescription);
        }
        protected override void FillControl() {
            BaseControl.ChangeInValueBase = Current.AssessmentItem.GetChangeInValueBase(Current.AssessmentSchema);
            // The next period start is left at DateTime.MinValue unless a last change-in-value
            // date later than MinValue exists.
            var date = DateTime.MinValue;
            if (Current.AssessmentItem.GetChangeInValueLastDate(Current.AssessmentSchema) > DateTime.MinValue) {
                date = Current.AssessmentItem.GetChangeInValueBeginNextDateBegin(Current.AssessmentSchema);
            }
            BaseControl.SetChangeInValueNextPeriod(date);
        }
        protected override bool Handle(AssessmentItemAssessmentSchemaLink assessmentItemSchemaLink) {
            return assessmentItemSchemaLink.AssessmentItem.IsAssessmentItem && assessmentItemSchemaLink.AssessmentItem.HasChangeInValueBase(assessmentItemSchemaLink.AssessmentSchema);
        }
        protected override bool IsModified() {
            return BaseControl.Modified;
        }
        protected override bool IsSavable() {
            return BaseControl.Savable;
        }
        protected override void PrepareControl() {
            // Subscribing here and unsubscribing in UnPrepareControl keeps one subscription;
            // without the removal, a repeated prepare would add a second handler and the amount
            // would be computed and set twice.
            BaseControl.DemandChangeInValueStartingAmount += BaseControl_DemandChangeInValueStartingAmount;
        }
        protected override void Save() {
            // The data is read from the control once, before the repeated action, so every retry
            // saves these same values.
            var changeInValueBaseData = new ChangeInValueBaseData(
                BaseControl.ChangeInValueBase,
                BaseControl.ValueFunctionConfiguration,
                BaseControl.ValueStartingDate,
                BaseControl.ValuePeriods,
                BaseControl.ValueStartingAmount,
                BaseControl.ValueRatePercentage,
                BaseControl.ValueNotice);
            PluginTransactionRepeater.Clone(Properties.Resources.QuestionTextSaveErrorRetry)
                .Start(() => PluginModelFacade.Save(changeInValueBaseData));
        }
        protected override void UnPrepareControl() {
            BaseControl.DemandChangeInValueStartingAmount -= BaseControl_DemandChangeInValueStartingAmount;
        }
        protected override void UpdateAccess() {
            OnChanged();
        }
        private void BaseControl_DemandChangeInValueStartingAmount(object sender, EventArgs e) {
            #region 起始金額
            // With a start of DateTime.MinValue, the balances are read from the earliest date.
            var date = DateTime.MinValue;
            var assessmentItem = (IAssessmentItem)BaseControl.ChangeInValueBase.AssessmentItem;
            var assessmentSchema = BaseControl.AssessmentSchema;
            var end = BaseControl.ValueStartingDate;
            // If a last change-in-value date exists, the end widens to DateTime.MaxValue and all
            // balances count. Otherwise they stop at the control's starting date.
            if (PluginBalancesSupplier.SetChangeInValueLastDate(assessmentItem, assessmentSchema) > DateTime.MinValue) {
                end = DateTime.MaxValue;
            }
            var balances = PluginBalancesSupplier.GetFullBalances(assessmentItem, assessmentSchema, date, end);
            // With no balances, the amount stays 0.
            var amount = 0m;
            if (balances.Any()) {
                var accountsToSkip = assessmentItem.Proceeding.GetInternalAccountsPeriodicalCommitment();
                // A balance is dropped if any of its accounts is in the skip list. For example,
                // with aggregates 100 and 40 where the second touches a skipped account, the
                // amount is 100.
                amount = balances.Where(b => !b.Accounts.Any(a => accountsToSkip.Any(toSkip => toSkip == a))).Sum(b => b.Aggregate);
            }
            #endregion
            BaseControl.Set(amount);
        }
    }
}
