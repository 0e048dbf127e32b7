/*
 * Persists rules that map a wage element to a wage-liability main account, with the configuration
 * taken from ConfigWageLiabilityAccountRule. The kernel injects the account system, which must be
 * set before any select or insert because each rule is validated at both points. Column 1 is a
 * wage element id and column 2 a main account id, in the order that ObjectToInsertParams writes
 * them.
 */
using System;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageLiabilityAccountRule : PluginModelDeletable<WageLiabilityAccountRule>
	{
		#region Construction
		public PluginModelWageLiabilityAccountRule () : base ()
		{
			Config = Properties.Resources.ConfigWageLiabilityAccountRule;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (WageLiabilityAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override void BeforeInsert (WageLiabilityAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override object[] ObjectToInsertParams (WageLiabilityAccountRule rule)
		{
			return new object [] { rule.Element, rule.LiabilityAccount };
		}

		protected override WageLiabilityAccountRule RowToObject ()
		{
			WageElement element				= Lookup <WageElement>	(ReadInt (1));
			IMainAccount liabilityAccount	= Lookup <IMainAccount>	(ReadInt (2));

			return new WageLiabilityAccountRule (element, liabilityAccount);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Only the liability account is checked, through IsWageLiability; a failure throws
		/// ArgumentException, which also aborts loading a stored rule.
		/// </summary>
		void AssureValidity (WageLiabilityAccountRule rule)
		{
			if (! AccountSystem.IsWageLiability (rule.LiabilityAccount))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Verbindlichkeitskonto.");
			}
		}

		#endregion
	}
}
