/*
 * Maps Billing rows to objects and back, with its configuration taken from ConfigBilling.
 * RowToObject reads column 1 as a payroll id, column 2 as an internal account id and column 3 as
 * the decimal weighting, and resolves the ids through Lookup. ObjectToInsertParams writes the same
 * three values in the same order. After a select or an insert, each billing is added to its
 * payroll.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelBilling : PluginModelDeletable<Billing>
	{
		#region Construction
		public PluginModelBilling () :base()
		{
			Config = Properties.Resources.ConfigBilling;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (Billing billing)
		{
			AssureParency (billing);
		}

		protected override void AfterSelect (Billing billing)
		{
			AssureParency (billing);
		}

		protected override object[] ObjectToInsertParams (Billing billing)
		{
			// This order must match the columns read in RowToObject.
			return new object[] { billing.Payroll, billing.Project, billing.Weighting };
		}

		protected override Billing RowToObject ()
		{
			Lib.Payroll		payroll		= Lookup<Lib.Payroll>	(ReadInt (1));
			Base.Lib.IInternalAccount	project		= Lookup<Base.Lib.IInternalAccount>(ReadInt (2));
			decimal			weighting	= ReadDecimal (3);

			return new Billing (payroll, project, weighting);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Links the billing into its payroll by calling Add on the payroll, so code that starts
		/// from the payroll reaches it.
		/// </summary>
		static void AssureParency (Billing billing)
		{
			billing.Payroll.Add (billing);
		}

		#endregion
	}
}
