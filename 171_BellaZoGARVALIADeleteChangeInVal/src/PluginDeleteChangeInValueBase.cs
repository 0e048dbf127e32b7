/*
 * Deletes the change-in-value base that an assessment item holds for the assessment in the plugin
 * context. Handle makes the function apply only when the context contains an assessment and the
 * item has such a base for it. ConfirmDeletion asks the user with an OK/Cancel box. Delete
 * resolves the base for the current assessment, deletes it through a transaction repeater, then
 * calls OnDemand with the item.
 */
using System;
using System.Windows.Forms;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
namespace BellaZo.GARVALIA.DeleteChangeInValueBase
{
    public sealed class PluginDeleteChangeInValueBase :
                      TemplatePluginContextFunctionDelete<IAssessmentItemBase>
    {
        #region Private Contants

        private const string _ACCESS = "accounting/garvalia/b-management/b-assessment_item/x-delete_ChangeInValueBase";

        #endregion Private Contants

        #region Construction

        public PluginDeleteChangeInValueBase()
        {
            AccessPath = _ACCESS;
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            CaptionSingular = Properties.Resources.Caption;
            QuestionCaption = Properties.Resources.QuestionCaption;
            ErrorText = Properties.Resources.QuestionTextErrorRetry;
            Rank = "garvalia-2delete-1change_in_value_base";
        }

        #endregion Construction

        #region Protected Methods

        protected override bool ConfirmDeletion(IAssessmentItemBase assessmentItem)
        {
            Base.Lib.Assessment assessment = Context.Get<Base.Lib.Assessment>();
            string questionText = string.Format(Properties.Resources.QuestionText, assessmentItem, assessment);
            // Button2 makes Cancel the default button, so pressing Enter declines; only an
            // explicit OK returns true.
            if (DialogResult.OK == MessageBox.Show(questionText, QuestionCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                return true;
            return false;
        }

        protected override void Delete(IAssessmentItemBase assessmentItem)
        {
            Base.Lib.Assessment assessment = Context.Get<Base.Lib.Assessment>();

            // The base is looked up for this specific assessment, not taken from the item alone.
            IChangeInValueBase changeInValueBase = assessmentItem.GetChangeInValueBase(assessment);

            // The repeater is cloned with the retry error text, and the model deletion runs inside
            // its Start callback.
            PluginTransactionRepeater
                .Clone(Properties.Resources.QuestionTextErrorRetry, string.Empty)
                .Start(() => PluginModelFacade.Delete(changeInValueBase));

            OnDemand(assessmentItem);
        }
        protected override bool Handle(IAssessmentItemBase assessmentItem)
        {
            Assessment assessment = null;
            // Contains is checked before Get, so a context without an assessment leaves null and
            // Handle returns false without calling HasChangeInValueBase.
            if (Context.Contains<Assessment>())
            {
                assessment = Context.Get<Assessment>();
            }
            return null != assessment && assessmentItem.HasChangeInValueBase(assessment);
        }

        #endregion Protected Methods
    }
}
