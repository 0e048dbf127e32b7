/*
 * Adds a context action on accounting circles that deletes draft circles after a yes/no prompt
 * and, for a single deleted draft, offers to recall it. On recall, a new circle is built from the
 * deleted one, checked by a booking validator and reopened in the book plugin in draft mode. The
 * attribute names GetCaptionDelete, ExecuteDelete and CanExecuteDelete as the caption, execute and
 * can-execute handlers. ExecuteDelete runs ConfirmDeletion, the delete, AskRecall and Validate in
 * that order, and uses the requirement properties, so those must be set before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.DeleteDraft
{
    [ContextFunction(typeof(AccountingCircle),
        Resources = typeof(Properties.Resources),
        Caption = "GetCaptionDelete",
        Execute = "ExecuteDelete",
        CanExecute = "CanExecuteDelete",
        Category = ContextFunctionCategory.Delete,
        Image = "Delete",
        Shortcut = Keys.Delete,
        Rank = "base-45_draft_20_delete")]
    public class PluginDeleteDraft : Plugin
    {
        public Image Delete
        {
            get { return BellaZo.MelnoFen.Lib.Properties.Resources.Delete; }
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBook PluginBook { get; set; }

        [Requirement]
        public IPluginTransactionDataSinkDynamicData PluginTransactionDataSinkDynamicData { get; set; }

        /// <summary>
        /// Enabled only when every selected circle is a draft; for an empty selection All returns
        /// true.
        /// </summary>
        public bool CanExecuteDelete(IEnumerable<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            return accountingCircles.All(c => c.IsDraft());
        }

        public void ExecuteDelete(IEnumerable<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            // The sequence is turned into an array once, so the prompt, the delete call and the
            // single check all see the same items without enumerating the sequence again.
            var circles = accountingCircles.ToArray();
            if (!ConfirmDeletion(circles))
                return;

            PluginTransactionDataSinkDynamicData.Delete(circles);

            // The flow reaches the recall prompt only when IsSingle holds, so deleting several
            // circles ends here.
            if (!circles.IsSingle())
                return;

            var circle = circles.Single();
            if (!AskRecall())
                return;

            // The new options keep the deleted circle's UserCreation and set the two open-item
            // flags that AccountingCircleCreator.CreateFrom receives.
            var options = new AccountingCircleCreationOptions(circle.UserCreation)
            {
                EnforceCreateDynamicOpenItem = true,
                ExcludeExistingOpenItems = true
            };
            circle = AccountingCircleCreator.CreateFrom(circle, options);

            // If booking is not allowed, a warning is shown and nothing is reopened, but the
            // deletion above has already happened.
            if (!Validate(circle))
            {
                MessageBox.Show(Properties.Resources.MessageTextRecallNotPossible, Properties.Resources.QuestionCaptionRecall, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The pending draft is cleared and draft mode is set before Call receives the
            // recreated circle as a one-element ArrayList.
            PluginBook.SetPendingDraftToResolve(null);
            PluginBook.SetDraftMode();
            PluginBook.Call(new ArrayList { circle });
        }

        /// <summary>
        /// Uses the same singular/plural choice as GetCaptionDeletion, which labels the
        /// confirmation dialog.
        /// </summary>
        public string GetCaptionDelete(IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles.AreMultiple()
                ? Properties.Resources.CaptionDeletePlural
                : Properties.Resources.CaptionDeleteSingular;
        }

        private bool AskRecall()
        {
            return MessageBox.Show(Properties.Resources.QuestionTextRecall, Properties.Resources.QuestionCaptionRecall, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private static bool ConfirmDeletion(AccountingCircle[] accountingCircles)
        {
            return MessageBoxEx.Show(GetQuestionTextDelete(accountingCircles), GetCaptionDeletion(accountingCircles), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private static string GetCaptionDeletion(IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles.AreMultiple()
                ? Properties.Resources.CaptionDeletePlural
                : Properties.Resources.CaptionDeleteSingular;
        }

        private static string GetQuestionTextDelete(AccountingCircle[] accountingCircles)
        {
            // When AreMultiple is false the singular text is used; for three circles, Length 3 is
            // formatted into the plural text.
            if (!accountingCircles.AreMultiple())
                return Properties.Resources.QuestionTextDeleteSingular;

            return string.Format(Properties.Resources.QuestionTextDeletePlural, accountingCircles.Length);
        }

        private bool Validate(AccountingCircle accountingCircle)
        {
            // The second argument is the result of checking the "accounting/book_locked" access
            // right, and only AllowAllToBook of the validation result is used.
            var validator = new AccountingCircleBookingValidator(true, PluginAuth.Access("accounting/book_locked"));
            return validator.Validate(new[] { accountingCircle }.ToList()).AllowAllToBook;
        }
    }
}
