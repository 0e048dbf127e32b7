/*
 * Persists account types, each belonging to a mandatory client and stored with its degree, main
 * type and managed flag. RowToObject rebuilds the type through the client's factory method chosen
 * by degree, and ObjectToInsertParams writes the same four values in column order. Types register
 * with their client after an insert or a select, and a change reloads account classes.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountType : PluginModelDeletable<IAccountType>
	{
		public PluginModelAccountType()
		{
			Config = Resources.ConfigAccountType;
			AutoLoad = false;
			AllowDeletePredicate = obj => (long)obj == 0;
		}

		protected override void AfterInsert(IAccountType accountType)
		{
			if(!accountType.MandatoryClient.Contains(accountType))
			{
				accountType.MandatoryClient.Add(accountType);
			}
		}

		protected override void AfterSelect(IAccountType accountType)
		{
			accountType.MandatoryClient.Add(accountType);
		}

		protected override object[] ObjectToInsertParams(IAccountType accountType)
		{
			return new object[]
				{
					accountType.MandatoryClient,
					accountType.ToAccountDegree(),
					GetMain(accountType),
					accountType.IsManaged
				};
		}

		protected override IAccountType RowToObject()
		{
			var client = Read<IMandatoryClient>(1);
			var accountDegree = ReadEnum<AccountDegree>(2);
			var main = Read<IMainAccountType>(3);
			var isManged = ReadBool(4);

			// Double builds a main type and does not use the main read from column 3, which
			// matches GetMain writing null for main types.
			if(accountDegree == AccountDegree.Double)
			{
				return client.CreateMainAccountType(isManged);
			}

			if(accountDegree == AccountDegree.Internal)
			{
				return client.CreateInternalAccountType(main, isManged);
			}

			if(accountDegree == AccountDegree.OpenItem)
			{
				// OpenItem types require the managed flag, so a row with false throws instead of
				// building a type.
				if(!isManged)
				{
					throw new ApplicationException("isManged");
				}

				return client.CreateOpenItemAccountType(main);
			}

			// Any degree other than Double, Internal or OpenItem ends here.
			throw new ApplicationException("Unzulässige/Unbekannte Kontenstufe");
		}

		protected override void UpdateDependedData()
		{
			Load<AccountClass>();
		}

		/// <summary>
		/// Main types store null as their main, and every other type stores its Main reference.
		/// </summary>
		private static IMainAccountType GetMain(IAccountType accountType)
		{
			return !(accountType is IMainAccountType) ? accountType.Main : null;
		}
	}
}
