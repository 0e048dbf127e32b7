/*
 * Maps Causation rows to objects and back, with its configuration taken from ConfigCausation.
 * Column 1 is a payroll id, column 2 an internal account id and column 3 the decimal amount;
 * ObjectToInsertParams writes them in the same order. After a select or an insert, each causation
 * is added to its payroll.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelCausation : PluginModelDeletable<Causation>
	{
		#region Construction
		public PluginModelCausation () :base()
		{
			Config = Properties.Resources.ConfigCausation;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (Causation causation)
		{
			AssureParency (causation);
		}

		protected override void AfterSelect (Causation causation)
		{
			AssureParency (causation);
		}

		protected override object[] ObjectToInsertParams (Causation causation)
		{
			// This order must match the columns read in RowToObject.
			return new object[] { causation.Payroll, causation.Project, causation.Amount };
		}

		protected override Causation RowToObject ()
		{
			Lib.Payroll			payroll		= Lookup<Lib.Payroll>	(ReadInt (1));
			Base.Lib.IInternalAccount		project		= Lookup<Base.Lib.IInternalAccount>	(ReadInt (2));
			decimal				amount		= ReadDecimal (3);

			return new Causation (payroll, project, amount);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Links the causation into its payroll by calling Add, so navigation from the payroll
		/// reaches it.
		/// </summary>
		static void AssureParency (Causation causation)
		{
			causation.Payroll.Add (causation);
		}

		#endregion
	}
}
