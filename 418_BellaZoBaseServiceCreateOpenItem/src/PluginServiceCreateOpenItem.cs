/*
 * Builds open-item accounts under a main account that uses open items, and persists them through
 * the model facade. CreateDynamicOpenItem works in memory only: it attaches one account data
 * version and one branch rule shared with the main account. SaveUseAmbientTransaction writes the
 * class when dynamic, then the item, its last version and its first branch rule. CreateOpenItem
 * runs that save in its own transaction scope. The Ensure methods create, save and delete a
 * placeholder item when the account's open-item class is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using ptLib = BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ServiceCreateOpenItem
{
    
    public sealed class PluginServiceCreateOpenItem : Plugin, IPluginServiceCreateOpenItem
    {

        #region Requirements

        /// <summary>
        /// All save and delete calls go through this facade, so it must be set first.
        /// </summary>
        [Requirement]
        public ptLib.IPluginModelFacade PluginModelFacade { get; set; }

        #endregion


        public IOpenItemAccount CreateOpenItem(IMainAccount account, string number, string name, string description, DateTime begin)
        {
            IOpenItemAccount openItem = this.CreateDynamicOpenItem(account, number, name, description, begin);

            // Without Complete, disposing the scope rolls back the saves.
            using (TransactionScope scope = new TransactionScope())
            {
                this.SaveUseAmbientTransaction(openItem);
                scope.Complete();
            }

            return openItem;
        }

        public IOpenItemAccount CreateDynamicOpenItem(IMainAccount account, string number, string name, string description, DateTime begin)
        {
            ptLib.Condition.ArgumentIsNotNull(account, "account");
            ptLib.Condition.ArgumentIs(account, a => a.UseOpenItems, "account", "");

            // With no existing class, a new one is built from the account's open-item type.
            AccountClass oiClass = account.OpenItemClass ?? new AccountClass(account.OpenItemAccountType);

            OpenItemAccount openItem = new OpenItemAccount(oiClass);
            AccountData version = new AccountData(openItem, number, name, description, begin, AccountCategory.Asset, SubtotalCondition.Normal);
            openItem.Add(version);

            // The same rule object is added to both accounts, linking them.
            Rule rule = new Rule(RuleType.Branch, account, openItem);
            account.Add(rule);
            openItem.Add(rule);

            return openItem;
        }

        public IEnumerable<IOpenItemAccount> CreateDynamicOpenItems(IMainAccount[] accounts)
        {
            // Because this method is an iterator, these checks run only once enumeration starts,
            // not at the call.
            ptLib.Condition.ArgumentIsNotNull(accounts, "accounts");
            ptLib.Condition.ArgumentsAre(accounts, a => a.UseOpenItems, "accounts", "");

            foreach (IMainAccount account in accounts)
                yield return this.CreateDynamicOpenItem(account, "0", "tmp", string.Empty, DateTime.Today);
        }

        public void EnsureOpenItemAccountClass(IMainAccount account)
        {
            ptLib.Condition.ArgumentIsNotNull(account, "account");
            ptLib.Condition.ArgumentIs(account, a => a.UseOpenItems, "account", "");

            if (account.OpenItemClass != null)
                return;

            // CreateOpenItem commits its own scope before this delete runs.
            IOpenItemAccount temporaryOpenItem = this.CreateOpenItem(account, "0", "tmp", string.Empty, DateTime.Today);
            this.PluginModelFacade.Delete<IAccount>(temporaryOpenItem);   
        }

        public void EnsureOpenItemAccountClassUseAmbientTransaction(IMainAccount account)
        {
            ptLib.Condition.ArgumentIsNotNull(account, "account");
            ptLib.Condition.ArgumentIs(account, a => a.UseOpenItems, "account", "");

            if (account.OpenItemClass != null)
                return;

            IOpenItemAccount temporaryOpenItem = this.CreateDynamicOpenItem(account, "0", "tmp", string.Empty, DateTime.Today);
            // No scope is opened here, so save and delete run in the caller's transaction.
            this.SaveUseAmbientTransaction(temporaryOpenItem);
            this.PluginModelFacade.Delete<IAccount>(temporaryOpenItem);
        }

        public void SaveUseAmbientTransaction(IOpenItemAccount openItem)
        {
            ptLib.Condition.ArgumentIsNotNull(openItem, "openItem");
            ptLib.Condition.ArgumentIs(openItem, oi => oi.IsDynamic, "openItem", "");

            // The class is saved before the item that refers to it.
            if (openItem.Class.IsDynamic)
                this.PluginModelFacade.Save(openItem.Class);
            this.PluginModelFacade.Save(openItem);
            this.PluginModelFacade.Save(openItem.GetLast());
            // First throws if the item has no available branch rule.
            this.PluginModelFacade.Save(openItem.GetAvailableBranchRules().First());
        }

    }

}
