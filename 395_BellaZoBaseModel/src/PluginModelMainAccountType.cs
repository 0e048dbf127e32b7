/*
 * Presents the main-account-type subset of the account-type model as a model of its own, with the
 * required BaseModel holding all the data. Writes widen their typed arguments to IAccountType
 * before passing them on. Reads take BaseModel.Select() and keep only the IMainAccountType
 * entries, and Lookup casts the shared result. Start subscribes to BaseModel.Created so that newly
 * created main account types are raised again here as Created, and Stop removes that handler, so
 * BaseModel must be assigned before Start runs.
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
	public sealed class PluginModelMainAccountType : Plugin, IPluginModel<IMainAccountType>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        public event EventHandler<TypedEnumerableEventArgs<IMainAccountType>> Created;
        public event EventHandler<TypedEnumerableEventArgs<IMainAccountType>> Deleted;
        public event EventHandler InitialLoadComplete;

        //#############################################################################################################

        public override void Start()
        {
            // Subscribing needs BaseModel to be non-null. Calling Start twice would attach the
            // handler twice, so each batch would be raised again twice.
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
        
        private void OnCreated(IEnumerable<IMainAccountType> accounts)
        {
            if (this.Created != null)
            {
                this.Created(this, new TypedEnumerableEventArgs<IMainAccountType>(accounts));
            }
        }
        
        private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccountType> e)
        {
            // OfType keeps only entries that implement IMainAccountType, so a batch of three
            // account types with one main type yields a one-element list. ToList fixes the subset
            // before handlers see it.
            var types = e.Enumerable.OfType<IMainAccountType>().ToList();
            // Batches with no main types raise nothing, so subscribers never receive an empty list
            // from this handler.
            if (types.Any())
            {
                this.OnCreated(types);
            }
        }
        //#############################################################################################################

        public bool Delete(params IMainAccountType[] mainAccountTypes)
        {
            // Cast throws InvalidCastException for an element that is not an IAccountType before
            // BaseModel is called. The boolean result is whatever BaseModel reports.
            return this.BaseModel.Delete(mainAccountTypes.Cast<IAccountType>().ToArray());
        }

        public bool ExecuteAllowDeletePredicate(params IMainAccountType[] mainAccountTypes)
        {
            return this.BaseModel.ExecuteAllowDeletePredicate(mainAccountTypes.Cast<IAccountType>().ToArray());
        }

        public void Insert(params IMainAccountType[] mainAccountTypes)
        {
            this.BaseModel.Insert(mainAccountTypes.Cast<IAccountType>().ToArray());
        }

        public void Load()
        {
            this.BaseModel.Load();
        }

        public IMainAccountType Lookup(int id)
        {
            // The direct cast throws InvalidCastException when the id belongs to an account type
            // that is not an IMainAccountType. A null result passes through as null.
            return (IMainAccountType)this.BaseModel.Lookup(id);
        }

        public List<IMainAccountType> Select(Predicate<IMainAccountType> p)
        {
            // The predicate is applied after narrowing, so p only ever sees main account types.
            return this.GetMainAccountTypes().Where(a => p(a)).ToList();
        }

        public List<IMainAccountType> Select()
        {
            return this.GetMainAccountTypes().ToList();
        }

        private IEnumerable<IMainAccountType> GetMainAccountTypes()
        {
            return this.BaseModel.Select().OfType<IMainAccountType>();
        }

        //#############################################################################################################
        #endregion
    }
}
