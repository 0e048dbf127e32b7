/*
 * Holds the payroll chart-of-accounts setup: two main account types, four internal account types
 * and three main accounts. The constructor rejects any null argument before it assigns anything,
 * stores the values, and then runs AssureAccountSystemIsValid, so a returned instance has already
 * passed the consistency checks. The wage-expense and wage-liability types must have the same
 * MandatoryClient. The four internal account types and the imputed-result account must belong to
 * the wage-expense type, and the wage-clearing account must belong to the wage-liability type. Any
 * mismatch throws ApplicationException with a German message that names both objects.
 */
using System;
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.Model
{
	public class AccountSystemDefinition : BellaZo.MelnoFen.Lib.UserCreatedObject
	{
		#region Construction
		public AccountSystemDefinition (
			IMainAccountType		accountTypeWageExpenses,
			IMainAccountType		accountTypeWageLiablilites,
			IInternalAccountType	accountTypeEmployees,
			IInternalAccountType	accountTypePersonnelGroups,
			IInternalAccountType	accountTypeBillings,
			IInternalAccountType	accountTypeCausations,
			IMainAccount			accountWageClearing,
			IMainAccount			accountImputedResult,
			IMainAccount			accountOvertimeClearing)
		{
			// All nine null checks run before any property is set, so a rejected call leaves
			// nothing half-assigned; each exception carries the parameter name.
			if (accountTypeWageExpenses == null) { throw new ArgumentNullException ("accountTypeWageExpenses"); }
			if (accountTypeWageLiablilites == null) { throw new ArgumentNullException ("accountTypeWageLiablilites"); }
			if (accountTypeEmployees == null) { throw new ArgumentNullException ("accountTypeEmployees"); }
			if (accountTypePersonnelGroups == null) { throw new ArgumentNullException ("accountTypePersonnelGroups"); }
			if (accountTypeBillings == null) { throw new ArgumentNullException ("accountTypeBillings"); }
			if (accountTypeCausations == null) { throw new ArgumentNullException ("accountTypeCausations"); }
			if (accountImputedResult == null) { throw new ArgumentNullException ("accountImputedResult"); }
			if (accountOvertimeClearing == null) { throw new ArgumentNullException ("accountOvertimeClearing"); }
			if (accountWageClearing == null) { throw new ArgumentNullException ("accountWageClearing"); }

			AccountTypeWageExpenses		= accountTypeWageExpenses;
			AccountTypeWageLiabilites	= accountTypeWageLiablilites;
			AccountTypeEmployees		= accountTypeEmployees;
			AccountTypePersonnelGroups	= accountTypePersonnelGroups;
			AccountTypeBillings			= accountTypeBillings;
			AccountTypeCausations		= accountTypeCausations;
			AccountImputedResult		= accountImputedResult;
			AccountWageClearing			= accountWageClearing;
			AccountOvertimeClearing		= accountOvertimeClearing;

			AccountWageClearing			= accountWageClearing;

			// Validation comes last because it reads the properties assigned above; when it
			// throws, the constructor throws and no instance is returned.
			AssureAccountSystemIsValid ();
		}

		#endregion

		#region Properties
		public IMainAccount				AccountImputedResult { get; private set; }
		public IMainAccount				AccountOvertimeClearing { get; private set; }

		public IInternalAccountType		AccountTypeBillings { get; private set; }
		public IInternalAccountType		AccountTypeCausations { get; private set; }
		public IInternalAccountType		AccountTypeEmployees { get; private set; }
		public IInternalAccountType		AccountTypePersonnelGroups { get; private set; }
		public IMainAccountType			AccountTypeWageExpenses { get; private set; }
		public IMainAccountType			AccountTypeWageLiabilites { get; set; }

		public IMainAccount				AccountWageClearing { get; set; }

		#endregion

		/// <summary>
		/// The checks run in this order and stop at the first failure. The overload of
		/// AssureParency is picked by the static type of the second argument, so the imputed-result
		/// and wage-clearing checks test the account's Type, while the four internal-type checks
		/// test Main.
		/// </summary>
		void AssureAccountSystemIsValid ()
		{
			AssureSameClient (AccountTypeWageExpenses, AccountTypeWageLiabilites);

			AssureParency (AccountTypeWageExpenses, AccountTypeEmployees);
			AssureParency (AccountTypeWageExpenses, AccountTypePersonnelGroups);
			AssureParency (AccountTypeWageExpenses, AccountTypeBillings);
			AssureParency (AccountTypeWageExpenses, AccountTypeCausations);
			AssureParency (AccountTypeWageExpenses, AccountImputedResult);

			AssureParency (AccountTypeWageLiabilites, AccountWageClearing);
		}

		/// <summary>
		/// Both operands are interface-typed, so != is a reference comparison: Main must be the
		/// very same object as the given main type, not just an equal one.
		/// </summary>
		static void AssureParency (IMainAccountType mainAccountType, IInternalAccountType internalAccountType)
		{
			if (internalAccountType.Main != mainAccountType)
			{
				throw new System.ApplicationException (String.Format (
					"Kontenrahmen falsch konfiguriert: {0} gehört nicht zu {1}", internalAccountType, mainAccountType)
				);
			}
		}

		/// <summary>
		/// The same reference test, made against the main account's Type instead of an internal
		/// type's Main.
		/// </summary>
		static void AssureParency (IMainAccountType mainAccountType, IMainAccount mainAccount)
		{
			if (mainAccount.Type != mainAccountType)
			{
				throw new System.ApplicationException (String.Format (
					"Kontenrahmen falsch konfiguriert: {0} gehört nicht zu {1}", mainAccount, mainAccountType)
				);
			}
		}

		/// <summary>
		/// Compares the MandatoryClient values of the two types with != and throws on the first
		/// difference.
		/// </summary>
		static void AssureSameClient (IMainAccountType accountType1, IMainAccountType accountType2)
		{
			if (accountType1.MandatoryClient != accountType2.MandatoryClient)
			{
				throw new System.ApplicationException (String.Format (
					"Kontenrahmen falsch formatiert. Die Hauptkontenart {0} muss denselben Mandanten haben wie {1}.",
					accountType1,
					accountType2
				));
			}
		}
	}
}
