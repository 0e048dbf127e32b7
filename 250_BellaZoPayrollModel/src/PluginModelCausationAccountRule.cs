/*
 * Persists causation account rules, each linking an employee account to a project account with a
 * decimal weighting; the configuration comes from ConfigCausationAccountRule. The injected account
 * system must be present before any select or insert, because every rule is validated at both
 * points. A stored rule that no longer fits the account system throws ArgumentException while it
 * is being loaded.
 */
using System;
using System.Linq;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelCausationAccountRule : PluginModelDeletable<CausationAccountRule>
	{
		#region Construction
		public PluginModelCausationAccountRule () : base ()
		{
			Config = Properties.Resources.ConfigCausationAccountRule;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (BellaZo.Payroll.Lib.CausationAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override void BeforeInsert (BellaZo.Payroll.Lib.CausationAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override object[] ObjectToInsertParams (BellaZo.Payroll.Lib.CausationAccountRule rule)
		{
			return new object [] { rule.Employee, rule.Project, rule.Weighting };
		}

		protected override BellaZo.Payroll.Lib.CausationAccountRule RowToObject ()
		{
			// Columns 1 and 2 are account ids and column 3 is the weighting, in the order that
			// ObjectToInsertParams writes them.
			IInternalAccount	employee		= Lookup<IInternalAccount>(ReadInt (1));
			IInternalAccount	project			= Lookup<IInternalAccount>(ReadInt (2));
			decimal				weighting		= ReadDecimal (3);

			return new CausationAccountRule (employee, project, weighting);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The employee must pass IsEmployee, and the project must be one of the accounts of the
		/// causations account type, not the billings type; each failure throws ArgumentException
		/// with its own message.
		/// </summary>
		void AssureValidity (BellaZo.Payroll.Lib.CausationAccountRule rule)
		{
			if (! AccountSystem.IsEmployee (rule.Employee))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Mitarbeiterkonto");
			}

			if (! AccountSystem.AccountTypeCausations.GetAccounts ().Contains (rule.Project))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Verursachungskonto");
			}
		}

		#endregion
	}
}
