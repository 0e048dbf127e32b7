/*
 * Persists payrolls keyed by year, month and an optional employee account, with the configuration
 * taken from ConfigPayroll. Before insert and after select, an employee that is not null must be
 * one of the employee account type's accounts; a null employee passes. After select, IsFinished is
 * derived from accounting-circle tags. UpdateDependedData loads the five types whose rows point at
 * a payroll.
 */
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelPayroll : PluginModelDeletable<Lib.Payroll>
	{
		#region Construction
		public PluginModelPayroll () :base ()
		{
			Config = Properties.Resources.ConfigPayroll;
		}

		#endregion

		#region Requirements automatically injected by MelnofenKernel
		#pragma warning disable 649

		[Requirement]
		public IPluginPayrollAccountSystem		AccountSystem { get; set; }

		[Requirement]
		public IPluginTagging<AccountingCircle>	PluginTaggingAccountingCircle { get; set; }

		#endregion

		#region Protected methods
		protected override void AfterSelect (Lib.Payroll payroll)
		{
			AssureValidity (payroll);
			SetIsFinished (payroll);
		}

		protected override void BeforeInsert (Lib.Payroll payroll)
		{
			AssureValidity (payroll);
		}

		protected override object[] ObjectToInsertParams (Lib.Payroll payroll)
		{
			return new object [] { payroll.Year, payroll.Month, payroll.Employee };
		}

		protected override Lib.Payroll RowToObject ()
		{
			int year = ReadInt (1);
			int month = ReadInt (2);
			// Column 3 may be NULL; the payroll then gets a null employee and no Lookup is made.
			int? employeeId = ReadNullableInt (3);
			IInternalAccount employee = employeeId.HasValue ? Lookup <IInternalAccount> (employeeId.Value) : null;

			return new Lib.Payroll (year, month, employee);
		}

		protected override void UpdateDependedData ()
		{
			// Each type loaded here resolves a payroll id through Lookup<Lib.Payroll> in its own
			// model and then attaches itself to that payroll.
			Load <PayrollData>		();
			Load <Billing> 			();
			Load <Causation>		();
			Load <WageEntry>		();
			Load <WageAccounting>	();
		}

		#endregion

		#region Private methods
		void AssureValidity (Lib.Payroll payroll)
		{
			// The null test comes first, so an employee-less payroll skips the account scan.
			if (payroll.Employee != null && ! AccountSystem.AccountTypeEmployees.GetAccounts ().Contains (payroll.Employee))
			{
				throw new System.ArgumentException ("Ungültiger Lohnzettel - ungültiges Mitarbeiterkonto");
			}
		}

		/// <summary>
		/// A payroll is finished when any tag fetched under "Payroll.Booking" has a Value equal to
		/// the payroll's Id as a string; for example, Id 42 matches a tag whose Value is "42". With
		/// no matching tag the flag is set to false.
		/// </summary>
		void SetIsFinished (Lib.Payroll payroll)
		{
			payroll.IsFinished = PluginTaggingAccountingCircle.Get ("Payroll.Booking", true).Any (
				tag => tag.Value == payroll.Id.ToString ()
			);
		}

		#endregion
	}
}
