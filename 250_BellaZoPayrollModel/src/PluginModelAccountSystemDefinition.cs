/*
 * Maps the account system definition to and from a database row. ObjectToInsertParams hands the
 * nine account types and accounts to the insert in a fixed order. RowToObject reads the same nine
 * values back by column index and turns each stored integer into its model object through Lookup.
 * The base PluginModel drives both calls, and Config is set from a resource.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Model
{
	/// <summary>
	/// Persists the definitions of the payroll account system; the latest one is in force.
	/// </summary>
	public class PluginModelAccountSystemDefinition : PluginModel<AccountSystemDefinition>
	{
		#region Construction
		public PluginModelAccountSystemDefinition () : base ()
		{
			Config = Properties.Resources.ConfigAccountSystemDefinition;
		}

		#endregion

		#region Protected methods
		/// <summary>
		/// Keep this order in step with RowToObject, which reads the same values back from columns
		/// 1 to 9.
		/// </summary>
		protected override object[] ObjectToInsertParams (AccountSystemDefinition definition)
		{
			return new object [] {
				definition.AccountTypeWageExpenses, definition.AccountTypeWageLiabilites,
				definition.AccountTypeEmployees, definition.AccountTypePersonnelGroups,
				definition.AccountTypeBillings, definition.AccountTypeCausations,
				definition.AccountWageClearing, definition.AccountImputedResult, definition.AccountOvertimeClearing };
		}

		/// <summary>
		/// Column 0 is not read here. The first two ids resolve to main account types, the next
		/// four to internal account types and the last three to main accounts.
		/// </summary>
		protected override AccountSystemDefinition RowToObject ()
		{
			return new AccountSystemDefinition (
				Lookup <IMainAccountType> (ReadInt (1)),
				Lookup <IMainAccountType> (ReadInt (2)),
				Lookup <IInternalAccountType> (ReadInt (3)),
				Lookup <IInternalAccountType> (ReadInt (4)),
				Lookup <IInternalAccountType> (ReadInt (5)),
				Lookup <IInternalAccountType> (ReadInt (6)),
				Lookup <IMainAccount> (ReadInt (7)),
				Lookup <IMainAccount> (ReadInt (8)),
				Lookup <IMainAccount> (ReadInt (9)));
		}

		#endregion
	}
}
