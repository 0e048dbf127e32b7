/*
 * Presents internal accounts as their own plugin model by filtering and casting a shared account
 * model rather than storing anything itself. Writes and loads go to BaseModel after the arrays are
 * widened to IAccount. Reads select from BaseModel and keep only accounts whose degree is Internal
 * and that implement IInternalAccount. Start hooks the base model's Created and Deleted events so
 * that matching subsets are raised again as typed events, and Stop detaches them.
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
	public sealed class PluginModelInternalAccount: Plugin, IPluginModel<IInternalAccount>
	{
		[Requirement]
		public IPluginModel<IAccount> BaseModel { get; set; }

		/// <summary>
		/// BaseModel has to be assigned before Start, since it is dereferenced immediately.
		/// </summary>
		public override void Start()
		{
			BaseModel.Created += BaseModel_Created;
			BaseModel.Deleted += BaseModel_Deleted;
		}

		public override void Stop()
		{
			BaseModel.Created -= BaseModel_Created;
			BaseModel.Deleted -= BaseModel_Deleted;
		}

		private void OnCreated(IEnumerable<IInternalAccount> accounts)
		{
			if(Created != null)
			{
				Created(this, new TypedEnumerableEventArgs<IInternalAccount>(accounts));
			}
		}

		private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccount> e)
		{
			// ToList takes the filtered accounts once, so Any and the raised event see the same
			// list, and an empty batch raises nothing.
			var createdInternalAccounts = e.Enumerable.Where(IsInternal).Cast<IInternalAccount>().ToList();

			if(createdInternalAccounts.Any())
			{
				OnCreated(createdInternalAccounts);
			}
		}

		private void BaseModel_Deleted(object sender, TypedEnumerableEventArgs<IAccount> e)
		{
			var deletedInternalAccounts = e.Enumerable.Where(IsInternal).Cast<IInternalAccount>().ToList();
			if(deletedInternalAccounts.Any() && Deleted != null)
			{
				Deleted(this, new TypedEnumerableEventArgs<IInternalAccount>(deletedInternalAccounts));
			}
		}

		public bool Delete(params IInternalAccount[] internalAccounts)
		{
			var accounts = internalAccounts.Cast<IAccount>().ToArray();

			return BaseModel.Delete(accounts);
		}

		public bool ExecuteAllowDeletePredicate(params IInternalAccount[] internalAccounts)
		{
			return BaseModel.ExecuteAllowDeletePredicate(internalAccounts.Cast<IAccount>().ToArray());
		}

        public void Insert(params IInternalAccount[] internalAccounts)
        {
            var accounts = internalAccounts.Cast<IAccount>().ToArray();

            BaseModel.Insert(accounts);
        }

		public void Load()
		{
			BaseModel.Load();
		}

		/// <summary>
		/// A null result passes through the cast, and a found account that is not an
		/// IInternalAccount throws InvalidCastException.
		/// </summary>
		public IInternalAccount Lookup(int id)
		{
			return (IInternalAccount)BaseModel.Lookup(id);
		}

		/// <summary>
		/// The caller's predicate sees only internal accounts, because filtering by IsInternal runs
		/// first.
		/// </summary>
		public List<IInternalAccount> Select(Predicate<IInternalAccount> p)
		{
			return GetInternalAccounts().Where(a => p(a)).ToList();
		}

		public List<IInternalAccount> Select()
		{
			return GetInternalAccounts().ToList();
		}

		private IEnumerable<IInternalAccount> GetInternalAccounts()
		{
			return BaseModel.Select(IsInternal).Cast<IInternalAccount>();
		}

		private static bool IsInternal(IAccount a)
		{
			// Both checks must hold, so an account with the Internal degree that does not
			// implement the interface is excluded and the casts after filtering cannot fail.
			return (a.Degree == AccountDegree.Internal) && (a is IInternalAccount);
		}


		/// <summary>
		/// Created and Deleted are forwarded from the base model; InitialLoadComplete is never
		/// raised here.
		/// </summary>
		public event EventHandler<TypedEnumerableEventArgs<IInternalAccount>> Created;
		public event EventHandler<TypedEnumerableEventArgs<IInternalAccount>> Deleted;
		public event EventHandler InitialLoadComplete;
	}
}
