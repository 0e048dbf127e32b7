/*
 * Persists rules that assign an employee account to a personnel group account, with the
 * configuration taken from ConfigPersonnelGroupAccountRule. It derives from PluginModel rather
 * than PluginModelDeletable. The kernel injects the account system, which must be set before any
 * select or insert because each rule is validated before insert and after select.
 */
using System;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelPersonnelGroupAccountRule : PluginModel<PersonnelGroupAccountRule>
	{
		#region Construction
		public PluginModelPersonnelGroupAccountRule () : base ()
		{
			Config = Properties.Resources.ConfigPersonnelGroupAccountRule;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (PersonnelGroupAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override void BeforeInsert (PersonnelGroupAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override object[] ObjectToInsertParams (PersonnelGroupAccountRule rule)
		{
			return new object [] { rule.Employee, rule.PersonnelGroup };
		}

		protected override PersonnelGroupAccountRule RowToObject ()
		{
			// Both columns are account ids, read in the order that ObjectToInsertParams writes
			// them.
			IInternalAccount	employee		= Lookup<Base.Lib.IInternalAccount>(ReadInt (1));
			IInternalAccount	personnelGroup	= Lookup<Base.Lib.IInternalAccount>(ReadInt (2));

			return new PersonnelGroupAccountRule (employee, personnelGroup);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The employee must pass IsEmployee, and the personnel group must pass IsPersonalGroup.
		/// The checks run in that order, so a rule that is wrong in both ways reports the employee
		/// error.
		/// </summary>
		void AssureValidity (PersonnelGroupAccountRule rule)
		{
			if (! AccountSystem.IsEmployee (rule.Employee))
			{
				throw new ArgumentException ("Unzulässige Regel - unzulässiges Mitarbeiterkonto");
			}

			if (! AccountSystem.IsPersonalGroup (rule.PersonnelGroup))
			{
				throw new ArgumentException ("Unzulässige Regel - unzulässiges Personalgruppenkonto");
			}
		}

		#endregion
	}
}
