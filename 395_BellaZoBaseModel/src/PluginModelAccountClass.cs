/*
 * Maps account classes to and from storage rows for the plugin model base class. Each class holds
 * one account type, which is written as its only insert parameter and read back from column 1.
 * After an insert or a select, the class is registered in its type's collection, and a change
 * reloads account class data and accounts.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountClass : PluginModelDeletable<AccountClass>
	{
		public PluginModelAccountClass()
		{
			Config = Resources.ConfigAccountClass;
			AutoLoad = false;
			// The predicate's argument is unboxed as long, so it must be a boxed long, and
			// deletion is allowed only when it equals 0.
			AllowDeletePredicate = obj => (long)obj == 0;
		}

		protected override void AfterInsert(AccountClass accountClass)
		{
			if(!accountClass.Type.Contains(accountClass))
			{
				accountClass.Type.Add(accountClass);
			}
		}

		protected override void AfterSelect(AccountClass accountClass)
		{
			// This adds on every select, without the Contains check that AfterInsert makes.
			accountClass.Type.Add(accountClass);
		}

		protected override object[] ObjectToInsertParams(AccountClass accountClass)
		{
			return new object[]
			   {
					 accountClass.Type
			   };
		}

		protected override AccountClass RowToObject()
		{
			return new AccountClass(Read<IAccountType>(1));
		}

		protected override void UpdateDependedData()
		{
			Load<AccountClassData>();
			Load<IAccount>();
		}
	}
}
