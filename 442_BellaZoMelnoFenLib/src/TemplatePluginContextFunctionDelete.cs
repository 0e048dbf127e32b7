using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A context function that deletes an object through the models: offered for objects not
    /// deleted yet; an object that its model does not allow to delete, or that a deletion
    /// confirmer (<see cref="IPluginDeletionConfirmer"/>) vetoes, gets a message, any other is
    /// deleted after the question (QuestionText with the object as {0}) inside the transaction
    /// repeater, which asks ErrorText before a retry.
    /// </summary>
    public abstract class TemplatePluginContextFunctionDelete<T> : TemplatePluginContextFunctionAccess<T>
        where T : class
    {
        private const string _MESSAGE_TEXT_NOT_DELETABLE = "{0} kann nicht gelöscht werden, da es noch verwendet wird.";

        protected TemplatePluginContextFunctionDelete()
        {
            Category = ContextFunctionCategory.Delete;
            Shortcut = Keys.Delete;
        }

        public string ErrorCaption { get; protected set; }

        public string ErrorText { get; protected set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public string QuestionCaption { get; protected set; }

        public string QuestionText { get; protected set; }

        protected override void Call(T t)
        {
            var veto = GetDeletionVeto(t);
            if (veto != null)
            {
                MessageBox.Show(veto.Message, ErrorCaption ?? CaptionSingular, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (PluginModelFacade.ExecuteAllowDeletePredicate(t))
            {
                if (ConfirmDeletion(t))
                {
                    Delete(t);
                }
            }
            else
            {
                MessageBox.Show(GetMessageTextNotDeletable(t), ErrorCaption ?? CaptionSingular, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Whether no deletion confirmer vetoes deleting the object.
        /// </summary>
        protected bool CheckExtendedDeletionConfirmations(T t) => GetDeletionVeto(t) == null;

        private DeletionConfirmationResult GetDeletionVeto(T t) => Kernel.GetPlugins<IPluginDeletionConfirmer>()
            .Where(c => c.Handle(typeof(T)))
            .Select(c => c.CanDelete(t))
            .FirstOrDefault(r => !r.CanDelete);

        /// <summary>
        /// Asks whether to delete; No is the default button.
        /// </summary>
        protected virtual bool ConfirmDeletion(T t)
        {
            return MessageBox.Show(string.Format(QuestionText, t), QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        protected virtual void Delete(T t)
        {
            var repeater = PluginTransactionRepeater.Clone(CaptionSingular);
            if (ErrorText != null)
            {
                repeater.QuestionRetryText = ErrorText;
            }
            if (ErrorCaption != null)
            {
                repeater.QuestionRetryCaption = ErrorCaption;
            }
            repeater.Start(() => PluginModelFacade.Delete(t));
        }

        protected virtual string GetMessageTextNotDeletable(T t) => string.Format(_MESSAGE_TEXT_NOT_DELETABLE, t);

        protected override bool Handle(T t) => !(t is IUserDeletableObject deletable && deletable.IsDeleted);
    }
}
