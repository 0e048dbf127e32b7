/*
 * Creates an assessment item or a subordinate item, together with its own main account and one
 * data record, and persists all four objects as one transaction. Both methods follow the same
 * steps: build the account through Lib.Util, take the account's last data record, construct the
 * item around that account, attach an item data record carrying the same number, name and
 * description, then save. Nothing is written to the model facade until every object has been built
 * in memory.
 */
using System.Transactions;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AssessmentItemCreation
{
    public sealed class PluginAssessmentItemCreation :
        Plugin, IPluginAssessmentItemCreation
    {

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public IAssessmentItem CreateAssessmentItem(
            IProceeding proceeding,
            IAssessmentItem parent,
            string number,
            string name,
            string description,
            AccountClass accountClass,
            ContainerType containerType,
            bool isExclusiveAssessmentItem
            )
        {



            var mainAccount = Lib.Util.CreateMainAccountForAssessmentItem(
                number,
                name,
                description,
                accountClass);
            // Taken right after creation so the account's current data record is saved together
            // with the account itself.
            var accountData = mainAccount.GetLast();



            // Only this method passes the exclusive flag; subordinate items are constructed
            // without it.
            var assessmentItem = new AssessmentItem(
                proceeding,
                parent,
                mainAccount,
                containerType, isExclusiveAssessmentItem
            );
            var assessmentItemData = new AssessmentItemData(
                assessmentItem,
                number,
                name,
                description, 
                null
                ,true
                ,true
            );
            assessmentItem.Add(assessmentItemData);

            using (var scope = new TransactionScope())
            {
                PluginModelFacade.Save(new IAccount[] { mainAccount });
                PluginModelFacade.Save(new AccountData[] { accountData });
                // Each object is saved after the one it references: the account data after the
                // account, the item after its main account, and the item data after the item.
                PluginModelFacade.Save(new IAssessmentItemBase[] { assessmentItem });
                PluginModelFacade.Save(new AssessmentItemData[] { assessmentItemData });
                // If any Save throws, Complete is skipped and disposing the scope aborts the
                // ambient transaction, so no partial set is committed.
                scope.Complete();
            }
            return assessmentItem;
        }


        /// <summary>
        /// Mirrors CreateAssessmentItem step for step, but builds an AssessmentItemSubordinate and
        /// takes no exclusive flag.
        /// </summary>
        public IAssessmentItemSubordinate CreateAssessmentItemSubordinate(
            IProceeding proceeding,
            IAssessmentItem parent,
            string number,
            string name,
            string description,
            AccountClass accountClass,
            ContainerType containerType
        )
        {
            var mainAccount = Lib.Util.CreateMainAccountForAssessmentItem(
                number,
                name,
                description,
                accountClass);
            var accountData = mainAccount.GetLast();

            var assessmentItem = new AssessmentItemSubordinate(
                proceeding,
                parent,
                mainAccount,
                containerType
            );

            var assessmentItemData = new AssessmentItemData(
                assessmentItem,
                number,
                name,
                description,
                null 
                    ,true
                    ,true
                );
            assessmentItem.Add(assessmentItemData);

            using (var scope = new TransactionScope())
            {
                PluginModelFacade.Save(new IAccount[] { mainAccount });
                PluginModelFacade.Save(new AccountData[] { accountData });
                PluginModelFacade.Save(new IAssessmentItemBase[] { assessmentItem });
                PluginModelFacade.Save(new AssessmentItemData[] { assessmentItemData });
                scope.Complete();
            }
            return assessmentItem;
        }
    }
}
