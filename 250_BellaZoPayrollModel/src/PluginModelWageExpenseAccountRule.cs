/*
 * Persists rules that map a wage element and a personnel group account to a wage-expense main
 * account, with the configuration taken from ConfigWageExpenseAccountRule. The kernel injects the
 * account system, which must be set before any select or insert. Each rule is validated before
 * insert and after select, so a stored rule that fails the checks throws ArgumentException while
 * it is being loaded.
 */
using System;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageExpenseAccountRule : PluginModelDeletable<WageExpenseAccountRule>
	{
		#region Construction
		public PluginModelWageExpenseAccountRule () :base ()
		{
			Config = Properties.Resources.ConfigWageExpenseAccountRule;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (WageExpenseAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override void BeforeInsert (WageExpenseAccountRule rule)
		{
			AssureValidity (rule);
		}

		protected override object[] ObjectToInsertParams (WageExpenseAccountRule rule)
		{
			return new object [] { rule.Element, rule.PersonnelGroup, rule.ExpenseAccount };
		}

		protected override WageExpenseAccountRule RowToObject ()
		{
			// Column 1 is a wage element id, column 2 an internal account id and column 3 a main
			// account id, in the order that ObjectToInsertParams writes them.
			WageElement			element				= Lookup <WageElement>		(ReadInt (1));
			IInternalAccount	personnelGroup		= Lookup <IInternalAccount>	(ReadInt (2));
			IMainAccount		expenseAccount		= Lookup <IMainAccount>		(ReadInt (3));

			return new WageExpenseAccountRule (element, personnelGroup, expenseAccount);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The personnel group must pass IsPersonalGroup, and the expense account must pass
		/// IsWageExpense; the element itself is not checked here. The first failing check
		/// determines the message.
		/// </summary>
		void AssureValidity (WageExpenseAccountRule rule)
		{
			if (! AccountSystem.IsPersonalGroup (rule.PersonnelGroup))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Konto für die Personalgruppe");
			}

			if (! AccountSystem.IsWageExpense (rule.ExpenseAccount))
			{
				throw new ArgumentException ("Ungültige Regel - unzulässiges Aufwandskonto.");
			}
		}

		#endregion
	}
}
