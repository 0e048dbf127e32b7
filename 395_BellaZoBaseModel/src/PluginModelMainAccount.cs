/*
 * Provides a main account view over the shared account model. Every operation goes to BaseModel,
 * and reads keep only accounts with degree Double that implement IMainAccount. The base model's
 * Created and Deleted events are handled between Start and Stop, and each non-empty batch of main
 * accounts is raised again as a typed event from this plugin. Nothing is cached, so each Select
 * reflects the base model's current contents.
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
	public sealed class PluginModelMainAccount : Plugin, IPluginModel<IMainAccount>
	{
		[Requirement]
		public IPluginModel<IAccount> BaseModel { get; set; }

		public bool Delete(params IMainAccount[] mainAccounts)
		{
			// Cast only changes the static type, so the same account objects reach the base model,
			// which decides the result.
			var accounts = mainAccounts.Cast<IAccount>().ToArray();

			return BaseModel.Delete(accounts);
		}

		public bool ExecuteAllowDeletePredicate(params IMainAccount[] mainAccounts)
		{
			return BaseModel.ExecuteAllowDeletePredicate(mainAccounts.Cast<IAccount>().ToArray());
		}

        public void Insert(params IMainAccount[] mainAccounts)
        {
            var accounts = mainAccounts.Cast<IAccount>().ToArray();

            BaseModel.Insert(accounts);
        }

		public void Load()
		{
			BaseModel.Load();
		}

		public IMainAccount Lookup(int id)
		{
			// A non-main account found by id throws InvalidCastException here, while null passes
			// through.
			return (IMainAccount)BaseModel.Lookup(id);
		}

		public List<IMainAccount> Select(Predicate<IMainAccount> p)
		{
			return GetMainAccounts().Where(a => p(a)).ToList();
		}

		public List<IMainAccount> Select()
		{
			return GetMainAccounts().ToList();
		}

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

		private void BaseModel_Created(object sender, TypedEnumerableEventArgs<IAccount> e)
		{
			// ToList takes the filtered accounts once, so Any and the event see the same list.
			var createdMainAccounts = e.Enumerable.Where(IsMain).Cast<IMainAccount>().ToList();

			if(createdMainAccounts.Any())
			{
				OnCreated(createdMainAccounts);
			}
		}

		private void BaseModel_Deleted(object sender, TypedEnumerableEventArgs<IAccount> e)
		{
			var deletedMainAccounts = e.Enumerable.Where(IsMain).Cast<IMainAccount>().ToList();
			// Deleted is raised inline after the null check, and only when at least one removed
			// account is a main account.
			if(deletedMainAccounts.Any() && Deleted != null)
			{
				Deleted(this, new TypedEnumerableEventArgs<IMainAccount>(deletedMainAccounts));
			}
		}

		private IEnumerable<IMainAccount> GetMainAccounts()
		{
			return BaseModel.Select(IsMain).Cast<IMainAccount>();
		}

		private static bool IsMain(IAccount a)
		{
			// The Double degree and the interface are both required, so either alone excludes the
			// account and the later Cast cannot fail.
			return (a.Degree == AccountDegree.Double) && (a is IMainAccount);
		}

		private void OnCreated(IEnumerable<IMainAccount> accounts)
		{
			if(Created != null)
			{
				Created(this, new TypedEnumerableEventArgs<IMainAccount>(accounts));
			}
		}

		/// <summary>
		/// Created and Deleted are forwarded; InitialLoadComplete is never raised here.
		/// </summary>
		public event EventHandler<TypedEnumerableEventArgs<IMainAccount>> Created;
		public event EventHandler<TypedEnumerableEventArgs<IMainAccount>> Deleted;
		public event EventHandler InitialLoadComplete;
	}
}
