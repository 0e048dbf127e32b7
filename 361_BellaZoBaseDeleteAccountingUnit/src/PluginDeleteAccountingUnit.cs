/*
 * Sets up a delete action for accounting units, taking captions and question and error texts from
 * resources under a fixed access path; Handle returns false only for the unit flagged as default.
 */
namespace BellaZo.Base.DeleteAccountingUnit
{
    using BellaZo.Base.DeleteAccountingUnit.Properties;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginDeleteAccountingUnit : TemplatePluginContextFunctionDelete<IAccountingUnit>
    {
        public PluginDeleteAccountingUnit()
        {
            this.AccessCaption = Resources.AccessCaption;
            this.AccessDescription = Resources.AccessDescription;
            this.AccessPath = "preferences/accounting_unit/delete";
            this.CaptionSingular = Resources.MenuCaption;
            this.QuestionCaption = Resources.MessageCaption;
            this.QuestionText = Resources.QuestionText;
            this.ErrorCaption = Resources.ErrorCaption;
            this.ErrorText = Resources.ErrorText;
        }

        /// <summary>
        /// True for every non-default unit and false for the default one.
        /// </summary>
        protected override bool Handle(IAccountingUnit accountingUnit)
        {
            return !accountingUnit.IsDefault;
        }

        protected override string GetMessageTextNotDeletable(IAccountingUnit accountingUnit)
        {
            // string.Format puts the unit's ToString text into the resource's first placeholder.
            return string.Format(Resources.MessageTextAccountingUnitNotDeletable, accountingUnit);
        }
    }
}
