/*
 * Exposes the open-item accounts inside the general account model as a typed model of their own.
 * Every read and write goes through the required PluginModelAccount. Writes widen the arguments to
 * IAccount, and reads select accounts that pass IsOpenItem and cast them. Insert first checks that
 * every item has a main account and that items sharing a main account share one account class.
 * Start subscribes to the account model's Created and Deleted events and raises again only the
 * open-item part of each batch, so PluginModelAccount must be set before Start, and Stop pairs
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelOpenItemAccount : Plugin, IPluginModel<IOpenItemAccount>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        public event EventHandler<TypedEnumerableEventArgs<IOpenItemAccount>> Created;
        public event EventHandler<TypedEnumerableEventArgs<IOpenItemAccount>> Deleted;
        public event EventHandler InitialLoadComplete;

        //#############################################################################################################

        [Requirement]
        public IPluginModel<IAccount> PluginModelAccount { get; set; }

        public bool Delete(params IOpenItemAccount[] openItems)
        {
            IAccount[] accounts = openItems.Cast<IAccount>().ToArray();
            return this.PluginModelAccount.Delete(accounts);
        }

        public bool ExecuteAllowDeletePredicate(params IOpenItemAccount[] openItems)
        {
            return this.PluginModelAccount.ExecuteAllowDeletePredicate(openItems.Cast<IAccount>().ToArray());
        }

        public void Insert(params IOpenItemAccount[] openItems)
        {
            // Every item must have a MainAccount. This check runs before the class test and before
            // anything reaches the account model.
            Condition.ArgumentsAre(openItems, oi => oi.MainAccount != null, "openItems", "");

            // Throws with the resource message when two items under the same main account have
            // different classes. In that case nothing is inserted.
            Condition.IsValidOperationIf(PluginModelOpenItemAccount.AreUniqueAccountClasses(openItems), Base.Model.Properties.Resources.ExceptionTextOpenItemsAccountClassNotUnique);


            IAccount[] accounts = openItems.Cast<IAccount>().ToArray();
                // Reached only after both checks above have passed.
                this.PluginModelAccount.Insert(accounts);
        }

        public void Load()
        {
            this.PluginModelAccount.Load();
        }

        public IOpenItemAccount Lookup(int id)
        {
            // Throws InvalidCastException if the id refers to an account that is not an
            // IOpenItemAccount. Unlike Select, Lookup does not check Degree.
            return (IOpenItemAccount)this.PluginModelAccount.Lookup(id);
        }

        public List<IOpenItemAccount> Select(Predicate<IOpenItemAccount> p)
        {
            return this.GetOpenItemAccounts().Where(a => p(a)).ToList();
        }

        public List<IOpenItemAccount> Select()
        {
            return this.GetOpenItemAccounts().ToList();
        }

        public override void Start()
        {
            this.PluginModelAccount.Created += this.BaseModel_Created;
            this.PluginModelAccount.Deleted += this.BaseModel_Deleted;
        }

        public override void Stop()
        {
            this.PluginModelAccount.Created -= this.BaseModel_Created;
            this.PluginModelAccount.Deleted -= this.BaseModel_Deleted;
        }
        //#############################################################################################################
        #endregion
        //#############################################################################################################

        private static bool AreUniqueAccountClasses(IEnumerable<IOpenItemAccount> openItems)
        {
            // Groups the items by main account and requires IsSingle to hold for each group's
            // distinct classes. For example, items under main M with classes 1 and 2 give that
            // group two distinct classes. An empty batch has no groups, so All returns true.
            return openItems.GroupBy(oi => oi.MainAccount).All(gr => gr.Select(oi => ((IAccount)oi).Class).Distinct().IsSingle());
        }

        //#############################################################################################################

        private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccount> e)
        {
            // The Where filter applies IsOpenItem, which includes the interface test, so Cast
            // cannot fail. ToList fixes the filtered batch before handlers run.
            var types = e.Enumerable.Where(PluginModelOpenItemAccount.IsOpenItem).Cast<IOpenItemAccount>().ToList();
            if (types.Any())
            {
                this.OnCreated(types);
            }
        }

        private void BaseModel_Deleted(object sender, TypedEnumerableEventArgs<IAccount> e)
        {
            // Only non-empty open-item subsets are raised again. The null-conditional call skips
            // raising when no handler is attached.
            var types = e.Enumerable.Where(PluginModelOpenItemAccount.IsOpenItem).Cast<IOpenItemAccount>().ToList();
            if (types.Any())
            {
                this.Deleted?.Invoke(this, new TypedEnumerableEventArgs<IOpenItemAccount>(types));
            }
        }

        private IEnumerable<IOpenItemAccount> GetOpenItemAccounts()
        {
            // The filter is handed to the account model's own Select, and its results are cast,
            // which IsOpenItem guarantees will succeed.
            return this.PluginModelAccount.Select(PluginModelOpenItemAccount.IsOpenItem).Cast<IOpenItemAccount>();
        }
        
        private static bool IsOpenItem(IAccount a)
        {
            // Both conditions are needed. An account with the OpenItem degree that does not
            // implement IOpenItemAccount is excluded, which keeps the later casts from throwing.
            return a.Degree == AccountDegree.OpenItem && a is IOpenItemAccount;
        }

        private void OnCreated(IEnumerable<IOpenItemAccount> accounts)
        {
            this.Created?.Invoke(this, new TypedEnumerableEventArgs<IOpenItemAccount>(accounts));
        }

        //#############################################################################################################
    }
}
