/*
 * Configures a generic delete function for Assessment objects: the constructor sets access, menu,
 * confirmation and error texts from resources plus a fixed access path, and an override builds the
 * message shown when an assessment cannot be deleted.
 */
using System;
using System.Reflection.Emit;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.DeleteAssessment
{
    public sealed class PluginDeleteAssessment : TemplatePluginContextFunctionDelete<Assessment>
    {
        public PluginDeleteAssessment() : base()
        {
            this.AccessCaption = Properties.Resources.AccessCaption;
            this.AccessDescription = Properties.Resources.AccessDescription;
            // Unlike the other texts, the access path is a fixed literal rather than a resource.
            this.AccessPath = "preferences/assessment/delete";

            this.CaptionSingular = Properties.Resources.MenuCaption;
            this.QuestionCaption = Properties.Resources.QuestionCaption;
            this.QuestionText = Properties.Resources.QuestionText;
            this.ErrorCaption = Properties.Resources.ErrorCaption;
            this.ErrorText = Properties.Resources.ErrorText;
        }

        protected override string GetMessageTextNotDeletable(Assessment assessment)
        {
            // The assessment object is the single format argument, so its string form fills the
            // resource text's placeholder.
            return String.Format(Properties.Resources.MessageTextAccountingUnitNotDeletable, assessment);
        }
    }
}
