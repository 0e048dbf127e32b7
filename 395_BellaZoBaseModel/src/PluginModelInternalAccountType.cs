/*
 * Exposes internal account types as a plugin model backed by the general account type model.
 * Inserts, deletes, delete checks and loads pass through after the arrays are widened to
 * IAccountType. Reads and created notifications are narrowed by type alone with OfType, with no
 * degree check. Start subscribes only to the base model's Created event, and Stop removes that
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelInternalAccountType: Plugin, IPluginModel<IInternalAccountType>
	{
		[Requirement]
		public IPluginModel<IAccountType> BaseModel { get; set; }

		public override void Start()
		{
			BaseModel.Created += BaseModel_Created;
		}

		public override void Stop()
		{
			BaseModel.Created -= BaseModel_Created;
		}

		private void OnCreated(IEnumerable<IInternalAccountType> accounts)
		{
			if(Created != null)
			{
				Created(this, new TypedEnumerableEventArgs<IInternalAccountType>(accounts));
			}
		}

		private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccountType> e)
		{
			// OfType both filters and casts, so types that do not implement IInternalAccountType
			// are skipped rather than causing a throw, and an empty result raises nothing.
			var createdInternalAccounts = e.Enumerable.OfType<IInternalAccountType>().ToList();

			if(createdInternalAccounts.Any())
			{
				OnCreated(createdInternalAccounts);
			}
		}

		public bool Delete(params IInternalAccountType[] internalAccountTypes)
		{
			return BaseModel.Delete(internalAccountTypes.Cast<IAccountType>().ToArray());
		}

		public bool ExecuteAllowDeletePredicate(params IInternalAccountType[] internalAccountTypes)
		{
			return BaseModel.ExecuteAllowDeletePredicate(internalAccountTypes.Cast<IAccountType>().ToArray());
		}

        public void Insert(params IInternalAccountType[] internalAccountTypes)
        {
            BaseModel.Insert(internalAccountTypes.Cast<IAccountType>().ToArray());
        }

		public void Load()
		{
			BaseModel.Load();
		}

		public IInternalAccountType Lookup(int id)
		{
			// The base lookup can return any account type: one that is not internal throws
			// InvalidCastException, while null is returned as null.
			return (IInternalAccountType)BaseModel.Lookup(id);
		}

		public List<IInternalAccountType> Select(Predicate<IInternalAccountType> p)
		{
            return GetInternalAccountTypes().Where(a => p(a)).ToList();
		}

		public List<IInternalAccountType> Select()
		{
			return GetInternalAccountTypes().ToList();
		}

		private IEnumerable<IInternalAccountType> GetInternalAccountTypes()
		{
			// Each call re-reads the whole base selection and filters it.
			return BaseModel.Select().OfType<IInternalAccountType>();
		}

		public event EventHandler<TypedEnumerableEventArgs<IInternalAccountType>> Created;
		public event EventHandler<TypedEnumerableEventArgs<IInternalAccountType>> Deleted;
		public event EventHandler InitialLoadComplete;
	}
}
