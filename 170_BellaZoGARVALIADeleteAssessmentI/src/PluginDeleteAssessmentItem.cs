/*
 * Provides the delete command for assessment items on top of a generic delete template. Handle
 * swaps in the captions and texts for subordinate items or exclusive inventory cards, and says
 * whether the item can be deleted at all. ConfirmDeletion refuses items that have inventory cards
 * or subordinates. It also refuses items with balances on their main account, unless they are
 * exclusive inventory cards; otherwise it falls back to the base confirmation. Delete removes the
 * main account and the item inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.GARVALIA.DeleteAssessmentItem.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.DeleteAssessmentItem
{
    public sealed class PluginDeleteAssessmentItem : TemplatePluginContextFunctionDelete<IAssessmentItemBase>
    {
        public PluginDeleteAssessmentItem()
        {
            CaptionSingular = Resources.MenuCaptionAssessmentItem;
            AccessPath = Resources.AccessPath;
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            QuestionText = Resources.QuestionTextAssessmentItem;
            QuestionCaption = Resources.QuestionCaptionAssessmentItem;
            ErrorCaption = Resources.ErrorCaption;
            ErrorText = Resources.ErrorTextAssessmentItem;
            Rank = "garvalia-2delete-2assessment_item";
        }

        /// <summary>
        /// Marked as a requirement; GetBalances uses it to read full balances.
        /// </summary>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override bool ConfirmDeletion(IAssessmentItemBase assessmentItem)
        {
            bool hasInventoryCard = false;
            bool hasSubordinate = false;

            // Only IAssessmentItem exposes inventory cards and subordinates. For any other
            // IAssessmentItemBase both flags stay false, so only the balance check below applies.
            IAssessmentItem item = assessmentItem as IAssessmentItem;

            if (item != null)
            {
                hasInventoryCard= item.GetInventoryCards().Any();
                hasSubordinate = item.HasAssessmentItemSubordinate;
            }

            if (hasInventoryCard || hasSubordinate)
            {
                MessageBox.Show(string.Format(Resources.MessageAssessmentItemNotDeletable, assessmentItem) + " " + Resources.MessageHasInventoryCardOrAssessmentItemSubordinate, QuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // Exclusive inventory cards skip the balance lookup. For other items a single balance
            // row in any schema is enough to block deletion.
            if (!assessmentItem.IsExclusiveInventoryCard && GetBalances(assessmentItem).Any())
            {
                MessageBox.Show(string.Format(Resources.MessageAssessmentItemNotDeletable, assessmentItem) + " " + Resources.MessageBalancesFound, QuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return base.ConfirmDeletion(assessmentItem);
        }

        protected override void Delete(IAssessmentItemBase assessmentItem)
        {
            // Both deletes share this scope. If Complete is not reached, the main account deletion
            // is rolled back together with the item.
            using (var transactionScope = new TransactionScope())
            {
                try
                {
                    // The main account is deleted only for items that are not exclusive inventory
                    // cards, the same condition that guards the balance check.
                    if (!assessmentItem.IsExclusiveInventoryCard)
                    {
                        PluginModelFacade.Delete(new IMainAccount[] { assessmentItem.MainAccount });
                    }

                    PluginModelFacade.Delete(new IAssessmentItemBase[] { assessmentItem });

                    transactionScope.Complete();
                }
                catch (ArgumentException ex)
                {
                    // Only ArgumentException is caught here. The scope is left uncompleted, so
                    // nothing is committed, and the user sees ErrorText formatted with the item.
                    // Other exceptions propagate.
                    System.Diagnostics.Trace.WriteLine(ex);

                    MessageBox.Show(string.Format(base.ErrorText, assessmentItem), base.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected override bool Handle(IAssessmentItemBase assessmentItem)
        {
            if (assessmentItem.IsSubordinate)
            {
                CaptionSingular = Resources.MenuCaptionAssessmentItemSubordinate;
                QuestionCaption = Resources.QuestionCaptionAssessmentItemSubordinate;
                QuestionText = Resources.QuestionTextAssessmentItemSubordinate;
                ErrorText = Resources.ErrorTextAssessmentItemSubordinate;
            }
            else if (assessmentItem.IsExclusiveInventoryCard)
            {
                CaptionSingular = Resources.MenuCaptionInventoryCard;
                QuestionCaption = Resources.QuestionCaptionInventoryCard;
                QuestionText = Resources.QuestionTextInventoryCard;
                ErrorText = Resources.ErrorTextInventorzCard;
            }

            // The special texts above are set regardless of the result. The command applies only
            // when the item is both persisted and deletable.
            return assessmentItem.IsPersisted && assessmentItem.IsDeletable;
        }

        private IEnumerable<FullBalance> GetBalances(IAssessmentItemBase assessmentItem)
        {
            // Runs one balance query per available assessment schema, each limited to real data
            // and the item's main account, and concatenates the results. For example, three
            // schemas mean three GetFullBalances calls.
            var assessmentSchemas = Lib.Util.GetAvailableAssessmentSchemes(base.PluginModelFacade);

            var fullBalancesResults = new List<FullBalance>();

            foreach (var assessmentSchema in assessmentSchemas)
            {
                var queryParameters = new QueryByDateParameter(assessmentItem.MandatoryClient)
                {
                    TransactionData = TransactionDataEnum.RealData,
                    Assessment = assessmentSchema
                };
                queryParameters.Add(new AccountFilter(assessmentItem.MainAccount));

                fullBalancesResults.AddRange(PluginTransactionDataFacade.GetFullBalances(new[] { queryParameters }));
            }

            return fullBalancesResults;
        }
    }
}
