/*
 * Removes stored drafts once a matching booking passes through the pipeline. A caller can register
 * the expected draft through SetExpected. Pipe then deletes that draft silently when the numbers
 * agree, or after the user confirms in a yes/no dialog. If no draft is registered, or the user
 * declines, Pipe searches dynamic entries within thirty days of the booking date, picks the best
 * match and asks before deleting it.
 */
#region

using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.ManageDraft.Properties;
using Resources = BellaZo.MelnoFen.Lib.Properties.Resources;

#endregion

namespace BellaZo.Base.ManageDraft
{
    public sealed class PluginManageDraft : PluginBookPipe, IPluginManageDraft
    {
        /// <summary>
        /// Set by SetExpected and reset to null at the end of every Pipe call that gets past the
        /// dynamic check.
        /// </summary>
        private AccountingCircle? _expected;

        public Image Delete => Resources.Delete;
        [Requirement] public IPluginDrafts? PluginDrafts { get; set; }
        [Requirement] public IPluginModelFacade? PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataSinkDynamicData? PluginTransactionDataSinkDynamicData { get; set; }


        public override bool Handle(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle);
            // Cancellations are never piped, so they never remove a draft.
            return !accountingCircle.IsCancelation;
        }

        public override void Pipe(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle);

            // Dynamic entries return here before _expected is cleared, so a registered draft stays
            // until the next non-dynamic booking.
            if (accountingCircle.IsDynamic) return;

            if (IsExpected(accountingCircle))
                PluginTransactionDataSinkDynamicData!.Delete(_expected!);
            else
            {
                var match = GetMatchingDraft(accountingCircle);
                if (match is not null && AskResolveDraft(accountingCircle, match))
                    PluginTransactionDataSinkDynamicData!.Delete(match);
            }

            _expected = null;
        }

        public void SetExpected(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle);
            // Only drafts may be registered; the condition helper rejects anything else.
            Condition.ArgumentIs(accountingCircle, dr => dr.IsDraft());
            _expected = accountingCircle;
        }

        private bool AskResolveDraft(AccountingCircle accountingCircle, AccountingCircle match)
        {
            var accountingUnit = PluginModelFacade!.Default<IAccountingUnit>();

            var accountingCircleAmount = accountingUnit.ToString(accountingCircle.Amount);
            var matchAmount = accountingUnit.ToString(match.Amount);

            var question = string.Format(
                Properties.Resources.QuestionTextReplace,
                accountingCircle.AccountingDate,
                accountingCircle.DocumentNumber,
                accountingCircle.Text.LeftMax(35, "..."),
                accountingCircleAmount,
                match.AccountingDate,
                match.DocumentNumber,
                match.Text.LeftMax(35, "..."),
                matchAmount);


            var caption = Properties.Resources.QuestionCaptionReplace;
            return MessageBoxEx.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private AccountingCircle? GetMatchingDraft(AccountingCircle accountingCircle)
        {
            // The window reaches 30 days on each side; a booking dated day 100 searches days 70 to
            // 130.
            var begin = accountingCircle.AccountingDate.AddDays(-30);
            var end = accountingCircle.AccountingDate.AddDays(30);

            var queryParameter = new QueryByDateFieldParameter(accountingCircle.MandatoryClient, accountingCircle.Assessment,
                TransactionDataEnum.Dynamic, begin, end);
            var accountingCircleList = PluginDrafts!.GetAccountingCircles(queryParameter).ToList();
            return accountingCircleList.GetBestMatching(accountingCircle);
        }

        /// <summary>
        /// Any one of three checks is enough: the same document number, the expected draft's number
        /// equal to the booking's draft order number, or the expected draft's last entry being
        /// dynamic with a fixed literal document number.
        /// </summary>
        private bool IsEqualEnoughForSilentDeletion(AccountingCircle accountingCircle)
        {
            if (accountingCircle.DocumentNumber == _expected!.DocumentNumber)
                return true;
            if (_expected.DocumentNumber == accountingCircle.OrderNumberDraft)
                return true;
            return _expected.GetLast().IsDynamic && _expected.DocumentNumber == "#&#";
        }

        private bool IsExpected(AccountingCircle accountingCircle)
        {
            // Short-circuiting shows the dialog only when no silent match applies; a No answer
            // sends Pipe to the date-window search instead.
            return _expected is not null && (IsEqualEnoughForSilentDeletion(accountingCircle) || AskResolveDraft(accountingCircle, _expected));
        }
    }
}
