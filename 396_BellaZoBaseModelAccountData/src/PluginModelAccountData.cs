/*
 * Stores AccountData records through the PluginModel base, turning each record into eight insert
 * values and building records back from row columns. After an insert or a select, the record is
 * added to its account's Data collection; inserts also call CreateTags.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ModelAccountData {
	public sealed class PluginModelAccountData : PluginModel<AccountData> {
		public PluginModelAccountData() {
			Config = Properties.Resources.Config;
			AutoLoad = false;
		}

		protected override void AfterInsert(AccountData data) {
			// The Contains check stops an inserted record already in the account's collection from
			// being added again.
			if (!data.Account.Data.Contains(data))
				data.Account.Add(data);
			data.CreateTags();
		}

		protected override void AfterSelect(AccountData data) {
			data.Account.Add(data);
		}

		protected override object[] ObjectToInsertParams(AccountData data) {
			return new object[] {
				data.Account,
				data.Number.LeftMax(32),
				data.Name.LeftMax(100),
				data.Description.LeftMax(200),
				data.TermStart,
				data.Category,
				data.SplitSide,
				data.IsLocked,
			};
		}

		protected override AccountData RowToObject() {
			// Columns 1 to 8 are read in the same order as the insert values; column 0 is not
			// read.
			return new AccountData(
				Read<IAccount>(1),
				ReadString(2),
				ReadString(3),
				ReadString(4),
				ReadDateTime(5),
				ReadEnum<AccountCategory>(6),
				ReadEnum<SubtotalCondition>(7),
				ReadBool(8),
				true,
				true
			);
		}
	}
}
