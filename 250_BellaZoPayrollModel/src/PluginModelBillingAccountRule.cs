/*
 * Persists billing account rules, each linking an employee account to a project account with a
 * decimal weighting; the configuration comes from ConfigBillingAccountRule. The kernel injects the
 * account system through the Requirement attribute, and it must be set before any select or insert
 * because AssureValidity dereferences it. Each rule is validated before insert and after select,
 * so a stored row that fails the checks throws while it is being loaded.
 */
using System;
using System.Linq;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelBillingAccountRule : PluginModelDeletable<BillingAccountRule>
	{
		#region Construction
		public PluginModelBillingAccountRule () : base ()
		{
			Config = Properties.Resources.ConfigBillingAccountRule;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (BillingAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override void BeforeInsert (BillingAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override object[] ObjectToInsertParams (BillingAccountRule rule)
		{
			return new object [] { rule.Employee, rule.Project, rule.Weighting };
		}

		protected override BillingAccountRule RowToObject ()
		{
			// Columns 1 and 2 are account ids resolved through Lookup, and column 3 is the
			// weighting, the same order that ObjectToInsertParams writes.
			IInternalAccount	employee		= Lookup<Base.Lib.IInternalAccount>(ReadInt (1));
			IInternalAccount	project			= Lookup<Base.Lib.IInternalAccount>(ReadInt (2));
			decimal				weighting		= ReadDecimal (3);

			return new BillingAccountRule (employee, project, weighting);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The employee must pass IsEmployee, and the project must be one of the accounts of the
		/// billings account type; otherwise ArgumentException is thrown.
		/// </summary>
		void AssureValidity (BillingAccountRule rule)
		{
			if (! AccountSystem.IsEmployee (rule.Employee))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Mitarbeiterkonto");
			}

			// The System.Linq Contains call scans the accounts returned by GetAccounts on every
			// validation.
			if (! AccountSystem.AccountTypeBillings.GetAccounts ().Contains (rule.Project))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Abrechnungskonto");
			}
		}

		#endregion
	}
}
