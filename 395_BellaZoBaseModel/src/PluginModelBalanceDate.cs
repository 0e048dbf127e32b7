/*
 * Persists balance dates per mandatory client, writing client and date in that order and reading
 * them back from columns 1 and 2. After both an insert and a select, the date is added to its
 * client with no duplicate check, and no delete predicate is configured here.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelBalanceDate : PluginModelDeletable<BalanceDate>
	{
		public PluginModelBalanceDate()
		{
			Config = Resources.ConfigBalanceDate;
			AutoLoad = false;
		}

		protected override void AfterInsert(BalanceDate balanceDate)
		{ balanceDate.MandatoryClient.Add(balanceDate); }

		protected override void AfterSelect(BalanceDate balanceDate)
		{ balanceDate.MandatoryClient.Add(balanceDate); }

		protected override object[] ObjectToInsertParams(BalanceDate balanceDate)
		{
			return new object[]
				{
					balanceDate.MandatoryClient,
					balanceDate.Date
				};
		}

		protected override BalanceDate RowToObject()
		{
			return new BalanceDate(Read<IMandatoryClient>(1), ReadDateTime(2));
		}
	}
}
