/*
 * Maps account class data rows (owning account class, number, name and description) to objects and
 * back, with the insert parameter order matching read columns 1 to 4. Inserted or selected data is
 * attached to its account class, and an insert first checks the class's Data collection so the
 * entry is added once.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountClassData : PluginModel<AccountClassData>
	{
		public PluginModelAccountClassData()
		{
			Config = Resources.ConfigAccountClassData;
			AutoLoad = false;
		}

		protected override void AfterInsert(AccountClassData data)
		{
			if(!data.AccountClass.Data.Contains(data))
			{
				data.AccountClass.Add(data);
			}
		}

		protected override void AfterSelect(AccountClassData data)
		{
			data.AccountClass.Add(data);
		}

		protected override object[] ObjectToInsertParams(AccountClassData data)
		{
			return new object[]
				{
					data.AccountClass,
					data.Number.LeftMax(22),
					data.Name.LeftMax(100),
					data.Description.LeftMax(200)
				};
		}

		protected override AccountClassData RowToObject()
		{
			return new AccountClassData(Read<AccountClass>(1), ReadString(2), ReadString(3), ReadString(4));
		}
	}
}
