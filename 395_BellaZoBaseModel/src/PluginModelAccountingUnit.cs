/*
 * Persists accounting units by their exponent alone and reloads accounting unit data whenever
 * units change.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelAccountingUnit : PluginModelDeletable<IAccountingUnit>
	{
		public PluginModelAccountingUnit()
		{
			Config = Resources.ConfigAccountingUnit;
			AutoLoad = true;
			AllowDeletePredicate = obj => (long)obj == 0;
		}

		protected override object[] ObjectToInsertParams(IAccountingUnit accountingUnit)
		{
			return new object[]
				{
					accountingUnit.Exponent
				};
		}

		protected override IAccountingUnit RowToObject()
		{
			// The value is unboxed as sbyte and then converted to byte, so in an unchecked context
			// -1 becomes 255 while 3 stays 3.
			return new AccountingUnit((byte)(sbyte)ReadValue(1));
		}

		protected override void UpdateDependedData()
		{
			Load<AccountingUnitData>();
		}
    }
}
