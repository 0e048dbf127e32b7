/*
 * Presents the accounts that can carry payment terms as a typed model over the required account
 * model BaseModel. Writes widen the arguments to IAccount and delegate. Reads ask BaseModel.Select
 * for accounts that pass IsTermOfPayment and cast them, and Lookup casts the shared result. Start
 * subscribes to BaseModel's Created and Deleted events and raises again only the term-of-payment
 * accounts in each batch. Stop unsubscribes, so BaseModel has to be set before Start.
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
	public sealed class PluginModelTermOfPaymentAccount : Plugin, IPluginModel<ITermOfPaymentAccount>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        public event EventHandler<TypedEnumerableEventArgs<ITermOfPaymentAccount>> Created;
        public event EventHandler<TypedEnumerableEventArgs<ITermOfPaymentAccount>> Deleted;
        public event EventHandler InitialLoadComplete;

        //#############################################################################################################

        [Requirement]
        public IPluginModel<IAccount> BaseModel { get; set; }

        public bool Delete(params ITermOfPaymentAccount[] termOfPaymentAccounts)
        {
            // Cast throws InvalidCastException if an element is not an IAccount, before anything
            // is deleted.
            IAccount[] accounts = termOfPaymentAccounts.Cast<IAccount>().ToArray();
            return this.BaseModel.Delete(accounts);
        }

        public bool ExecuteAllowDeletePredicate(params ITermOfPaymentAccount[] termOfPaymentAccounts)
        {
            return this.BaseModel.ExecuteAllowDeletePredicate(termOfPaymentAccounts.Cast<IAccount>().ToArray());
        }

        public void Insert(params ITermOfPaymentAccount[] termOfPaymentAccounts)
        {
            IAccount[] accounts = termOfPaymentAccounts.Cast<IAccount>().ToArray();
            this.BaseModel.Insert(accounts);
        }

        public void Load()
        {
            this.BaseModel.Load();
        }

        public ITermOfPaymentAccount Lookup(int id)
        {
            // Throws InvalidCastException for ids of accounts that do not implement
            // ITermOfPaymentAccount. The Degree test in IsTermOfPayment is not applied here.
            return (ITermOfPaymentAccount)this.BaseModel.Lookup(id);
        }

        public List<ITermOfPaymentAccount> Select(Predicate<ITermOfPaymentAccount> p)
        {
            // p sees only accounts that already pass IsTermOfPayment.
            return this.GetTermOfPaymentAccounts().Where(a => p(a)).ToList();
        }

        public List<ITermOfPaymentAccount> Select()
        {
            return this.GetTermOfPaymentAccounts().ToList();
        }

        public override void Start()
        {
            // Both handlers attach here and detach in Stop. Attaching them twice would double each
            // event raised again from this model.
            this.BaseModel.Created += this.BaseModel_Created;
            this.BaseModel.Deleted += this.BaseModel_Deleted;
        }

        public override void Stop()
        {
            this.BaseModel.Created -= this.BaseModel_Created;
            this.BaseModel.Deleted -= this.BaseModel_Deleted;
        }
        //#############################################################################################################
        #endregion
        //#############################################################################################################

        private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccount> e)
        {
            // Filters each creation batch with IsTermOfPayment. For example, a batch with one
            // Double-degree term account and one account that fails the test raises Created with
            // one element.
            var types = e.Enumerable.Where(PluginModelTermOfPaymentAccount.IsTermOfPayment).Cast<ITermOfPaymentAccount>().ToList();
            if (types.Any())
            {
                this.OnCreated(types);
            }
        }

        private void BaseModel_Deleted(object sender, TypedEnumerableEventArgs<IAccount> e)
        {
            var types = e.Enumerable.Where(PluginModelTermOfPaymentAccount.IsTermOfPayment).Cast<ITermOfPaymentAccount>().ToList();
            // Raises Deleted only when the filtered subset is non-empty and a handler is attached.
            if (types.Any() && this.Deleted != null)
            {
                this.Deleted(this, new TypedEnumerableEventArgs<ITermOfPaymentAccount>(types));
            }
        }

        private IEnumerable<ITermOfPaymentAccount> GetTermOfPaymentAccounts()
        {
            return this.BaseModel.Select(PluginModelTermOfPaymentAccount.IsTermOfPayment).Cast<ITermOfPaymentAccount>();
        }

        private static bool IsTermOfPayment(IAccount a)
        {
            // Both the Double and OpenItem degrees qualify, so an account implementing both
            // interfaces can appear in this model and in the open-item model. The interface test
            // keeps the later casts from throwing.
            return (a.Degree == AccountDegree.Double || a.Degree == AccountDegree.OpenItem) && a is ITermOfPaymentAccount;
        }

        private void OnCreated(IEnumerable<ITermOfPaymentAccount> accounts)
        {
            // The null check skips raising the event when there are no subscribers.
            if (this.Created != null)
            {
                this.Created(this, new TypedEnumerableEventArgs<ITermOfPaymentAccount>(accounts));
            }
        }
        //#############################################################################################################
    }
}
