/*
 * Adds two edit-menu actions for an accounting circle: recall it into booking, or reopen it as a
 * draft to replace. Both actions reset the book plugin, set how it should treat drafts, and then
 * pass the circle in a one-item ArrayList through IPluginFunction.Call. Their availability rests
 * on CanExecuteCommon, which checks permissions, locked accounts and well-formedness.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using System.Collections.Generic;

using System.Linq;
using BellaZo.Base.RecallAccountingCircle.Properties;

namespace BellaZo.Base.RecallAccountingCircle {
    [ContextFunction(typeof(AccountingCircle),
        Resources = typeof(BellaZo.Base.RecallAccountingCircle.Properties.Resources),
        Caption = "CaptionRecall",
        Execute = "ExecuteRecall", CanExecute = "CanExecuteRecall",
        Category = ContextFunctionCategory.EDIT, Shortcut = Keys.Control | Keys.W,
        Rank = "base-40_book_10_recall")]
    [ContextFunction(typeof(AccountingCircle),
        Resources = typeof(BellaZo.Base.RecallAccountingCircle.Properties.Resources),
        Caption = "CaptionEditDraft",
        Execute = "ExecuteEditDraft", CanExecute = "CanExecuteEditDraft",
        Category = ContextFunctionCategory.EDIT,
        Rank = "base-45_draft_10_book")]
    public sealed class PluginRecallAccountingCircle : global::MelnoFen.Kernel.Classes.Plugin {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }
        [Requirement]
        public IPluginBook PluginBook { get; set; }

        public void ExecuteRecall(AccountingCircle accountingCircle) {
            // Reset first so that draft settings from an earlier call don't carry over into this
            // one.
            PluginBook.Clear();

            // ToArray takes one snapshot, which Any and the joined message both read before
            // ClearAnnotations may run.
            IEnumerable<string> annotations = accountingCircle.GetAnnotations().ToArray();
            if (annotations.Any()) {
                // Each annotation is followed by a newline in the question, and No is the default
                // button. Answering No drops the annotations, while Yes keeps them for booking.
                if (MessageBox.Show(
                    string.Format(Resources.QuestionTextTransferToBooking, annotations.Aggregate(string.Empty, (current, next) => current + next + Environment.NewLine)),
                    Resources.QuestionCaptionTransferToBooking,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                    == DialogResult.No) accountingCircle.ClearAnnotations();
            }

            // A user who has the draft right but not the full booking right always books in draft
            // mode. Anyone else resolves the circle if it is a draft, and passes null if it is
            // not.
            if (PluginAuth.Access("accounting/accounting/book-draft") && !PluginAuth.Access("accounting/accounting/1book"))
                PluginBook.SetDraftMode();
            else
                PluginBook.SetPendingDraftToResolve(accountingCircle.IsDraft() ? accountingCircle : null);

            ((IPluginFunction)PluginBook).Call(new ArrayList() { accountingCircle });
        }

        public void ExecuteEditDraft(AccountingCircle accountingCircle) {
            PluginBook.Clear();
            // No annotation prompt or permission branch here: the circle is simply marked as the
            // draft to replace.
            PluginBook.SetPendingDraftToReplace(accountingCircle);
            ((IPluginFunction)PluginBook).Call(new ArrayList() { accountingCircle });
        }

        public Boolean CanExecuteRecall(AccountingCircle accountingCircle) {
            return CanExecuteCommon(accountingCircle);
        }

        public Boolean CanExecuteEditDraft(AccountingCircle accountingCircle) {
            // Also requires the circle's Source.Id to equal this fixed id.
            return CanExecuteCommon(accountingCircle) && accountingCircle.Source.Id == "8A13CC12-307A-4935-BAB0-5AE676B97DE3";
        }

        private Boolean CanExecuteCommon(AccountingCircle accountingCircle) {
            if (!(PluginAuth.Access("accounting/accounting/1book") || PluginAuth.Access("accounting/accounting/book-draft")))
                return false;

            // A circle that books any locked main account is refused even when the user has
            // permission.
            if (accountingCircle.BooksAnyLockedMainAccount) return false;

            // Dynamic circles skip the well-formedness check.
            if (accountingCircle.IsDynamic) return true;

            AccountingCircleVerifier accountingCircleVerifier = new AccountingCircleVerifier();
            return accountingCircleVerifier.IsWellFormed(accountingCircle);
        }
    }
}
