/*
 * Persists account type data: the type, number, name and description, plus a predecessor type for
 * internal types. Both insert paths produce five parameters, so the row layout stays fixed.
 * Non-internal data writes null in the fifth slot, and RowToObject reads column 5 only when the
 * type read from column 1 is internal. An insert attaches the data once and then calls CreateTags.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountTypeData : PluginModel<AccountTypeData>
	{
		public PluginModelAccountTypeData()
		{
			Config = Resources.ConfigAccountTypeData;
			AutoLoad = true;
		}

		protected override void AfterInsert(AccountTypeData data)
		{
			if(!data.AccountType.Data.Contains(data))
			{
				data.AccountType.Add(data);
			}

			data.CreateTags();
		}

		protected override void AfterSelect(AccountTypeData data)
		{
			data.AccountType.Add(data);
		}

		protected override object[] ObjectToInsertParams(AccountTypeData data)
		{
			// The cast assumes that data of an internal type is an InternalAccountTypeData, and
			// any other instance throws InvalidCastException.
			if(data.AccountType is IInternalAccountType)
			{
				var internalData = (InternalAccountTypeData)data;
				return new object[]
					{
						data.AccountType,
						data.Number.LeftMax(22),
						data.Name.LeftMax(100),
						data.Description.LeftMax(200),
						internalData.Predecessor
					};
			}

			return new object[]
				{
					data.AccountType,
					data.Number.LeftMax(22),
					data.Name.LeftMax(100),
					data.Description.LeftMax(200),
					null
				};
		}

		protected override AccountTypeData RowToObject()
		{
			var accountType = Read<IAccountType>(1);

			if(accountType is IInternalAccountType)
			{
				return new InternalAccountTypeData(accountType, ReadString(2),
						ReadString(3), ReadString(4), Read<IAccountType>(5), true);
			}

			return new AccountTypeData(accountType, ReadString(2), ReadString(3), ReadString(4), true);
		}
	}
}
