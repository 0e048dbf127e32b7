/*
 * Persists accounting unit data: owning unit, number, name, description, decimal factor and
 * abbreviation, written in that order and read back from columns 1 to 6. Number, name and
 * description pass through LeftMax with 22, 100 and 200, and the abbreviation does not. Inserted
 * or selected data is added to its unit.
 */
using System;

using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountingUnitData : PluginModel<AccountingUnitData>
	{
		public PluginModelAccountingUnitData()
		{
			Config = Resources.ConfigAccountingUnitData;
			AutoLoad = false;
		}

		protected override void AfterInsert(AccountingUnitData data)
		{
			// Contains is checked on the unit itself here, so a repeated insert adds the entry
			// once.
			if(!data.AccountingUnit.Contains(data))
			{
				data.AccountingUnit.Add(data);
			}
		}

		protected override void AfterSelect(AccountingUnitData data)
		{
			data.AccountingUnit.Add(data);
		}

		protected override object[] ObjectToInsertParams(AccountingUnitData data)
		{
			return new object[]
				{
					data.AccountingUnit,
					data.Number.LeftMax(22),
					data.Name.LeftMax(100),
					data.Description.LeftMax(200),
					data.Factor,
					data.Abbreviation
				};
		}

		protected override AccountingUnitData RowToObject()
		{
			return new AccountingUnitData(Read<IAccountingUnit>(1), ReadString(2), ReadString(3), ReadString(4),
					ReadDecimal(5), ReadString(6));
		}
	}
}
