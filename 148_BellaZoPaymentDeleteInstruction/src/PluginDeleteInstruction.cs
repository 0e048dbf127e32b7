/*
 * Offers a delete action on an accounting circle that targets the payment instruction referenced
 * by the circle's source. CanExecute and Execute both resolve that instruction through
 * PluginModelFacade.Lookup, using the source reference. Execute passes the instruction to the
 * inherited Call method. The overridden Handle accepts only instructions that are persisted and
 * deletable.
 */
using BellaZo.Base.Lib;

using BellaZo.Payment.Lib;

using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Payment.DeleteInstruction
{
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources),
                      Caption = "Caption", Rank = "payment-instruction-i2_delete")]
    public sealed class PluginDeleteInstruction : TemplatePluginContextFunctionDelete<Instruction>
    {
        #region ctor

        public PluginDeleteInstruction()
        {
            // Singular and plural captions share one resource string.
            CaptionSingular = Properties.Resources.Caption;
            CaptionPlural = Properties.Resources.Caption;

            RestrictToSingleObject = true;

            QuestionCaption = Properties.Resources.QuestionCaption;
            QuestionText = Properties.Resources.QuestionText;
        }

        #endregion

        #region eigenschaften

        public string Caption
        {
            get { return Properties.Resources.Caption; }
        }

        #endregion

        #region CanExecute

        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // Because && short-circuits, the instruction is looked up only when the source id
            // matches the fixed id.
            return accountingCircle.Source.Id == "78BB0F46-13EE-4A15-A598-6C14585EC7C7"
                && GetInstruction(accountingCircle).IsDeletable;
        }

        #endregion

        #region Execute

        public void Execute(AccountingCircle accountingCircle)
        {
            Call(GetInstruction(accountingCircle));
        }

        #endregion

        #region Handle

        protected override bool Handle(Instruction instruction)
        {
            // An instruction that has not been persisted is rejected, even when it is marked
            // deletable.
            return instruction.IsPersisted && instruction.IsDeletable;
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Both CanExecute and Execute call this, so each call repeats the lookup instead of
        /// reusing an earlier result.
        /// </summary>
        Instruction GetInstruction(AccountingCircle accountingCircle)
        {
            return PluginModelFacade.Lookup<Instruction>(accountingCircle.Source.Reference);
        }

        #endregion
    }
}
