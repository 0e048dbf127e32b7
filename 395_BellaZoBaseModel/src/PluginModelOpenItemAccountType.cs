/*
 * Narrows the account-type model to open-item account types. Writes widen the arguments to
 * IAccountType and hand them to the required BaseModel. Reads take BaseModel.Select() and keep the
 * IOpenItemAccountType entries, and Lookup casts the shared result. Start attaches a handler to
 * BaseModel.Created that raises the open-item types from each creation batch again as this model's
 * Created event. Stop detaches that handler, so BaseModel has to be assigned before Start.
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
	public sealed class PluginModelOpenItemAccountType : Plugin, IPluginModel<IOpenItemAccountType>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        public event EventHandler<TypedEnumerableEventArgs<IOpenItemAccountType>> Created;
        public event EventHandler<TypedEnumerableEventArgs<IOpenItemAccountType>> Deleted;
        public event EventHandler InitialLoadComplete;

        //#############################################################################################################

        public override void Start()
        {
            // Only Created is forwarded from BaseModel. Subscribing needs BaseModel to be
            // non-null.
            this.BaseModel.Created += this.BaseModel_Created;
        }

        public override void Stop()
        {
            this.BaseModel.Created -= this.BaseModel_Created;
        }

        //#############################################################################################################

        [Requirement]
        public IPluginModel<IAccountType> BaseModel { get; set; }

        //#############################################################################################################
        private void OnCreated(IEnumerable<IOpenItemAccountType> accounts)
        {
            // The null check skips raising the event when nobody has subscribed.
            if (this.Created != null)
            {
                this.Created(this, new TypedEnumerableEventArgs<IOpenItemAccountType>(accounts));
            }
        }
        
        private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccountType> e)
        {
            // OfType drops other account types, so a batch of two main types and one open-item
            // type raises Created with one element.
            var types = e.Enumerable.OfType<IOpenItemAccountType>().ToList();
            // Subsets with no open-item types raise nothing.
            if (types.Any())
            {
                this.OnCreated(types);
            }
        }
        //#############################################################################################################

        public bool Delete(params IOpenItemAccountType[] openItemAccountTypes)
        {
            // Cast throws InvalidCastException for an element that does not implement
            // IAccountType, before BaseModel is called.
            IAccountType[] types = openItemAccountTypes.Cast<IAccountType>().ToArray();
            return this.BaseModel.Delete(types);
        }

        public bool ExecuteAllowDeletePredicate(params IOpenItemAccountType[] mainAccountTypes)
        {
            IAccountType[] types = mainAccountTypes.Cast<IAccountType>().ToArray();
            return this.BaseModel.ExecuteAllowDeletePredicate(types);
        }

        public void Insert(params IOpenItemAccountType[] mainAccountTypes)
        {
            IAccountType[] types = mainAccountTypes.Cast<IAccountType>().ToArray();
            this.BaseModel.Insert(types);
        }

        public void Load()
        {
            this.BaseModel.Load();
        }

        public IOpenItemAccountType Lookup(int id)
        {
            // Throws InvalidCastException when the id belongs to another kind of account type. A
            // null result passes through as null.
            return (IOpenItemAccountType)this.BaseModel.Lookup(id);
        }

        public List<IOpenItemAccountType> Select(Predicate<IOpenItemAccountType> p)
        {
            // p runs only on open-item types, because the filter is applied after narrowing.
            return this.GetOpenItemAccountTypes().Where(a => p(a)).ToList();
        }

        public List<IOpenItemAccountType> Select()
        {
            return this.GetOpenItemAccountTypes().ToList();
        }

        private IEnumerable<IOpenItemAccountType> GetOpenItemAccountTypes()
        {
			// Narrowing runs on each call against BaseModel's current Select result; nothing is
			// cached here.
			return this.BaseModel.Select().OfType<IOpenItemAccountType>();
        }
        //#############################################################################################################
        #endregion
    }
}
