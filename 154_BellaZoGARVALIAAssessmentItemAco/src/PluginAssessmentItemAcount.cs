/*
 * Opens the account report for an assessment item's main account. Handle offers the function only
 * for a non-null item while an Assessment is in the context. Call then queries real transaction
 * data for that account, takes the first returned record's date as the report start, and shows the
 * report up to the last day of the current year.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.AssessmentItemAcount.Properties;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AssessmentItemAcount
{
    public sealed class PluginAssessmentItemAcount : TemplatePluginContextFunctionAccess<IAssessmentItemBase>
    {
        public PluginAssessmentItemAcount()
        {
            CaptionSingular = Resources.Caption;
            CaptionPlural = CaptionSingular;
            Category = ContextFunctionCategory.Read;
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            AccessPath = "accounting/garvalia/b-management/b-assessment_item/e-show_main_account";
            Rank = "base-10_report_10_account";
            Shortcut = Resources.Shortcut.Parse<Keys>();
        }

        [Requirement]
        public IPluginReportAccount PluginReportAccount { get; set; }
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override void Call(IAssessmentItemBase assessmentItem)
        {
            var client = assessmentItem.MandatoryClient;
            var assessment = Context.Get<Assessment>();
            // The range runs from DateTime.MinValue to today, so no earlier booking of the account
            // is excluded.
            var queryByDateFieldParameter = new QueryByDateFieldParameter(client, assessment, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.Today);
            queryByDateFieldParameter.Add(new AccountFilter(assessmentItem.MainAccount));
            var result = PluginTransactionDataFacade.GetAccountingCircles(queryByDateFieldParameter);
            // With no matching records the start date stays null and is passed on as such;
            // otherwise the first record in the returned order supplies it.
            DateTime? beginningCircleDate = result.Any() ? result.First().AccountingDate : (DateTime?) null;
            PluginReportAccount.Show(assessmentItem.MainAccount, assessmentItem.AccountingUnit, assessment, TransactionDataEnum.RealData, beginningCircleDate, DateTime.Today.LastDayOfYear());
        }

        protected override bool Handle(IAssessmentItemBase assessmentItem)
        {
            // Call reads the Assessment from the context, so it must be present here.
            return assessmentItem != null && Context.Contains<Assessment>();
        }

    }

}
