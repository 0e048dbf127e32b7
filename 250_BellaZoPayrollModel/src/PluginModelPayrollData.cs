/*
 * Persists per-payroll data: the payroll, an optional personnel group account and a decimal
 * average causation rate, with the configuration taken from ConfigPayrollData. It derives from
 * PluginModel rather than PluginModelDeletable. After an insert or a select, each data object is
 * attached to its payroll unless the payroll already contains it.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelPayrollData : PluginModel<PayrollData>
	{
		#region Construction
		public PluginModelPayrollData () :base ()
		{
			Config = Properties.Resources.ConfigPayrollData;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (PayrollData obj)
		{
			AssureParency (obj);
		}

		protected override void AfterSelect (PayrollData data)
		{
			AssureParency (data);
		}

		protected override object[] ObjectToInsertParams (PayrollData data)
		{
			return new object[] { data.Payroll, data.PersonnelGroup, data.AverageCausationRate };
		}

		protected override PayrollData RowToObject ()
		{
			Lib.Payroll payroll = Lookup <Lib.Payroll> (ReadInt (1));
			// Column 2 may be NULL; the data object then gets a null personnel group and no Lookup
			// is made.
			int? personnelGroupId = ReadNullableInt (2);
			IInternalAccount personnelGroup = personnelGroupId.HasValue ? Lookup <IInternalAccount> (personnelGroupId.Value) : null;

			decimal averageCausationRate = ReadDecimal (3);

			return new PayrollData (payroll, personnelGroup, averageCausationRate);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The Contains check means that a repeated call for the same object adds it to the payroll
		/// only once.
		/// </summary>
		void AssureParency (PayrollData data)
		{
			if (! data.Payroll.Contains (data))
			{
				data.Payroll.Add (data);
			}
		}
		#endregion
	}
}
